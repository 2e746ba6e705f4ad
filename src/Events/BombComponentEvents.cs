/*
 * Static delegate hooks for bomb-module events: strikes, passes, button releases, keypad presses
 * and snipped wires. Each field stays null until something subscribes, so it must be checked
 * before being invoked, and assigning with = replaces every existing subscriber.
 */
using UnityEngine;

namespace Assets.Scripts.Events
{
	public class BombComponentEvents
	{
		public delegate void ComponentStrikeEvent(BombComponent component, bool finalStrike);

		public static ComponentStrikeEvent OnComponentStrike;

		public delegate void ComponentPassEvent(BombComponent component, bool finalPass);

		public static ComponentPassEvent OnComponentPass;

		public delegate void ButtonComponentReleasedEvent(ButtonComponent component, bool held);

		public static ButtonComponentReleasedEvent OnButtonComponentReleased;

		public delegate void KeypadButtonPushedEvent(KeypadComponent component, KeypadButton button);

		public static KeypadButtonPushedEvent OnKeypadButtonPushed;

		public delegate void WireSnippedEvent(BombComponent component, BombGame.WireColor color);

		public static WireSnippedEvent OnWireSnipped;
	}
}
