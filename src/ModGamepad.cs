/*
 * LoadBundle adds this next to a KMGamepad. In Awake it subscribes to the proxy's delegates, so
 * that mod code asking for axes and buttons is answered from InControl devices. Controller 0 is
 * the current main device, and 1 and above index the second-screen device list. A missing device
 * or unknown axis gives 0 or false.
 */
using System;
using InControl;
using UnityEngine;

public class ModGamepad : MonoBehaviour
{
	private void Awake()
	{
		// Assumes a KMGamepad on the same object, which the type map in Mod.LoadBundle guarantees.
		KMGamepad gamepad = GetComponent<KMGamepad>();
		gamepad.OnGetAxisValue += this.GetAxisValue;
		gamepad.OnGetButtonDown += this.GetButtonDown;
		gamepad.OnGetButtonUp += this.GetButtonUp;
	}
	
	private float GetAxisValue(KMGamepad.AxisEnum axis, int controller)
	{
		InputDevice device = GetDevice(controller);
		if (device == null)
		{
			return 0;
		}

		switch (axis)
		{
			case KMGamepad.AxisEnum.ThumbStickLeftHorizontal:
				return device.LeftStickX;
			case KMGamepad.AxisEnum.ThumbStickLeftVertical:
				return device.LeftStickY;
			case KMGamepad.AxisEnum.ThumbStickRightHorizontal:
				return device.RightStickX;
			case KMGamepad.AxisEnum.ThumbStickRightVertical:
				return device.RightStickY;
			case KMGamepad.AxisEnum.LeftTrigger:
				return device.LeftTrigger;
			case KMGamepad.AxisEnum.RightTrigger:
				return device.RightTrigger;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Controller numbers above 0 are shifted down by one. Example: with two second-screen devices,
	/// controllers 1 and 2 give indexes 0 and 1, and controller 3 gives null.
	/// </summary>
	private InputDevice GetDevice(int controller)
	{
		if (controller == 0)
		{
			return KTInputManager.CurrentDevice;
		}
		if (controller > KTInputManager.CurrentSecondScreenDevices.Count)
		{
			return null;
		}
		return KTInputManager.CurrentSecondScreenDevices[controller - 1];
	}

	private bool GetButtonDown(KMGamepad.ButtonEnum button, int controller)
	{
		InputDevice device = GetDevice(controller);
		if (device == null)
		{
			return false;
		}
		// WasPressed reports the press transition, not the held state; GetButtonUp does the same
		// with WasReleased.
		return device.GetControl(GetButton(button)).WasPressed;
	}

	private bool GetButtonUp(KMGamepad.ButtonEnum button, int controller)
	{
		InputDevice device = GetDevice(controller);
		if (device == null)
		{
			return false;
		}
		return device.GetControl(GetButton(button)).WasReleased;
	}

	/// <summary>
	/// Start maps to Command, and any value not listed maps to None.
	/// </summary>
	protected InputControlType GetButton(KMGamepad.ButtonEnum button)
	{
		switch (button)
		{
			case KMGamepad.ButtonEnum.ButtonA:
				return InputControlType.Action1;
			case KMGamepad.ButtonEnum.ButtonB:
				return InputControlType.Action2;
			case KMGamepad.ButtonEnum.ButtonX:
				return InputControlType.Action3;
			case KMGamepad.ButtonEnum.ButtonY:
				return InputControlType.Action4;
			case KMGamepad.ButtonEnum.LeftBumper:
				return InputControlType.LeftBumper;
			case KMGamepad.ButtonEnum.RightBumper:
				return InputControlType.RightBumper;
			case KMGamepad.ButtonEnum.Start:
				return InputControlType.Command;
			case KMGamepad.ButtonEnum.DpadUp:
				return InputControlType.DPadUp;
			case KMGamepad.ButtonEnum.DpadDown:
				return InputControlType.DPadDown;
			case KMGamepad.ButtonEnum.DpadLeft:
				return InputControlType.DPadLeft;
			case KMGamepad.ButtonEnum.DpadRight:
				return InputControlType.DPadRight;
			default:
				return InputControlType.None;
		}
	}
}
