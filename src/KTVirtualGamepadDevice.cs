using System.Collections.Generic;
using InControl;

/// <summary>
/// A gamepad with no hardware behind it, for the game's own automated player (DefuseBot): an
/// action is pressed by pressing the controls the action is bound to. A tap shows as pressed for
/// one input update and released on the next, also when the same control is pressed again before
/// that update; a hold stays down until cleared.
/// </summary>
public class KTVirtualGamepadDevice : InputDevice
{
	protected static readonly InputControlType[] ControlTypes =
	{
		InputControlType.DPadUp, InputControlType.DPadDown, InputControlType.DPadLeft, InputControlType.DPadRight,
		InputControlType.LeftStickUp, InputControlType.LeftStickDown, InputControlType.LeftStickLeft, InputControlType.LeftStickRight,
		InputControlType.RightStickUp, InputControlType.RightStickDown, InputControlType.RightStickLeft, InputControlType.RightStickRight,
		InputControlType.Action1, InputControlType.Action2, InputControlType.Action3, InputControlType.Action4,
		InputControlType.LeftBumper, InputControlType.RightBumper, InputControlType.LeftTrigger, InputControlType.RightTrigger,
		InputControlType.Start, InputControlType.Menu
	};

	/// <summary>
	/// The controls down now, each with whether it is held (true) or a tap (false).
	/// </summary>
	protected Dictionary<InputControlType, bool> pressedControls = new Dictionary<InputControlType, bool>();

	/// <summary>
	/// The taps shown as pressed in the last update.
	/// </summary>
	protected List<InputControlType> shownTaps = new List<InputControlType>();

	public KTVirtualGamepadDevice() : base("Virtual Gamepad")
	{
		foreach (InputControlType controlType in ControlTypes)
		{
			AddControl(controlType, controlType.ToString());
		}
	}

	public void DoAction(PlayerAction action, bool hold)
	{
		foreach (InputControlType control in GetBoundControls(action))
		{
			pressedControls[control] = hold;
		}
	}

	public void ClearAction(PlayerAction action)
	{
		foreach (InputControlType control in GetBoundControls(action))
		{
			pressedControls.Remove(control);
		}
	}

	protected static List<InputControlType> GetBoundControls(PlayerAction action)
	{
		List<InputControlType> controls = new List<InputControlType>();
		foreach (BindingSource binding in action.Bindings)
		{
			DeviceBindingSource deviceBinding = binding as DeviceBindingSource;
			if (deviceBinding != null)
			{
				controls.Add(deviceBinding.Control);
			}
		}
		return controls;
	}

	public override void Update(ulong updateTick, float deltaTime)
	{
		List<InputControlType> taps = new List<InputControlType>();
		foreach (InputControlType controlType in ControlTypes)
		{
			bool held;
			// A press right after a tap of the same control waits one update, so the game sees
			// the release between the two presses.
			bool pressed = pressedControls.TryGetValue(controlType, out held) && !shownTaps.Contains(controlType);
			UpdateWithState(controlType, pressed, updateTick, deltaTime);
			if (pressed && !held)
			{
				taps.Add(controlType);
			}
		}

		// A tap has now been seen once; it is released on the next update.
		foreach (InputControlType tap in taps)
		{
			pressedControls.Remove(tap);
		}
		shownTaps = taps;
	}
}
