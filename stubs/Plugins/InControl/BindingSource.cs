// Stand-in for InControl's binding sources: what a PlayerAction reads (a device control or a keyboard key).
using UnityEngine;

namespace InControl
{
	public abstract class BindingSource
	{
		public abstract float GetValue(InputDevice inputDevice);

		public abstract string Name { get; }
	}

	public class DeviceBindingSource : BindingSource
	{
		public InputControlType Control { get; protected set; }

		public DeviceBindingSource(InputControlType control)
		{
			Control = control;
		}

		public override float GetValue(InputDevice inputDevice)
		{
			if (inputDevice == null)
			{
				return 0f;
			}
			return inputDevice.GetControl(Control).Value;
		}

		public override string Name
		{
			get { return Control.ToString(); }
		}
	}

	public class KeyBindingSource : BindingSource
	{
		public Key Key { get; protected set; }

		public KeyBindingSource(Key key)
		{
			Key = key;
		}

		public override float GetValue(InputDevice inputDevice)
		{
			return Input.GetKey(ToKeyCode(Key)) ? 1f : 0f;
		}

		public override string Name
		{
			get { return Key.ToString(); }
		}

		public static KeyCode ToKeyCode(Key key)
		{
			switch (key)
			{
				case Key.Backspace: return KeyCode.Backspace;
				case Key.Return: return KeyCode.Return;
				case Key.Space: return KeyCode.Space;
				case Key.UpArrow: return KeyCode.UpArrow;
				case Key.DownArrow: return KeyCode.DownArrow;
				case Key.LeftArrow: return KeyCode.LeftArrow;
				case Key.RightArrow: return KeyCode.RightArrow;
				case Key.Equals: return KeyCode.Equals;
				case Key.Minus: return KeyCode.Minus;
				case Key.PadPlus: return KeyCode.KeypadPlus;
				case Key.PadMinus: return KeyCode.KeypadMinus;
				case Key.T: return KeyCode.T;
				case Key.F1: return KeyCode.F1;
				// Keys not listed here map to KeyCode.None, so this stub reads them as never
				// pressed, unlike InControl, whose key bindings cover every key.
				default: return KeyCode.None;
			}
		}
	}
}
