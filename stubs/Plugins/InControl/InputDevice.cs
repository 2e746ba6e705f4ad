// Stand-in for InControl's InputDevice: a gamepad-like device with one control per InputControlType; a device the game defines reports its controls from Update, as with InControl.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public class InputDevice
	{
		/// <summary>
		/// The placeholder for "no device": never attached, so nothing on it is ever pressed.
		/// </summary>
		public static readonly InputDevice Null = new InputDevice("None");

		protected static readonly InputControlType[] BUTTONS =
		{
			InputControlType.Action1, InputControlType.Action2, InputControlType.Action3, InputControlType.Action4,
			InputControlType.LeftBumper, InputControlType.RightBumper, InputControlType.LeftTrigger, InputControlType.RightTrigger,
			InputControlType.LeftStickButton, InputControlType.RightStickButton, InputControlType.Back, InputControlType.Start,
			InputControlType.Select, InputControlType.Options, InputControlType.Menu, InputControlType.Share, InputControlType.View,
			InputControlType.Minus, InputControlType.Plus, InputControlType.Command, InputControlType.TouchPadButton
		};

		protected Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

		public string Name { get; protected set; }
		public bool IsAttached { get; internal set; }

		/// <summary>
		/// The update tick of the device's last input (a control pressed or moved).
		/// </summary>
		public ulong LastInputTick { get; protected set; }

		public float LeftVibration { get; protected set; }
		public float RightVibration { get; protected set; }

		public TwoAxisInputControl LeftStick { get; protected set; }
		public TwoAxisInputControl RightStick { get; protected set; }
		public TwoAxisInputControl DPad { get; protected set; }

		public InputDevice() : this(string.Empty)
		{
		}

		public InputDevice(string name)
		{
			Name = name;
			LeftStick = new TwoAxisInputControl(GetControl(InputControlType.LeftStickUp), GetControl(InputControlType.LeftStickDown), GetControl(InputControlType.LeftStickLeft), GetControl(InputControlType.LeftStickRight));
			RightStick = new TwoAxisInputControl(GetControl(InputControlType.RightStickUp), GetControl(InputControlType.RightStickDown), GetControl(InputControlType.RightStickLeft), GetControl(InputControlType.RightStickRight));
			DPad = new TwoAxisInputControl(GetControl(InputControlType.DPadUp), GetControl(InputControlType.DPadDown), GetControl(InputControlType.DPadLeft), GetControl(InputControlType.DPadRight));
		}

		/// <summary>
		/// The device's control of that type (made on first use).
		/// </summary>
		public InputControl GetControl(InputControlType controlType)
		{
			if (controlType == InputControlType.None)
			{
				return InputControl.Null;
			}
			InputControl control;
			// In this stub, a control type the device has not met yet gets a new control, so any
			// type reads as an unpressed control. InControl instead returns InputControl.Null for
			// a control the device does not have.
			if (!controls.TryGetValue(controlType, out control))
			{
				control = new InputControl(controlType.ToString(), controlType);
				controls.Add(controlType, control);
			}
			return control;
		}

		protected InputControl AddControl(InputControlType controlType, string handle)
		{
			// The handle argument is ignored here, and the control keeps its type's name as its
			// handle. In InControl, AddControl makes the control with the given handle.
			return GetControl(controlType);
		}

		protected void UpdateWithState(InputControlType controlType, bool state, ulong updateTick, float deltaTime)
		{
			GetControl(controlType).UpdateWithState(state, updateTick, deltaTime);
		}

		protected void UpdateWithValue(InputControlType controlType, float value, ulong updateTick, float deltaTime)
		{
			GetControl(controlType).UpdateWithValue(value, updateTick, deltaTime);
		}

		/// <summary>
		/// Called by the InputManager once a frame before the controls are committed; a device the
		/// game defines reports its controls here.
		/// </summary>
		public virtual void Update(ulong updateTick, float deltaTime)
		{
		}

		/// <summary>
		/// Joins each stick's axes and directions, then moves every control's report into this
		/// frame's state.
		/// </summary>
		internal void Commit(ulong updateTick)
		{
			CommitStick(LeftStick, InputControlType.LeftStickX, InputControlType.LeftStickY, updateTick);
			CommitStick(RightStick, InputControlType.RightStickX, InputControlType.RightStickY, updateTick);
			CommitStick(DPad, InputControlType.DPadX, InputControlType.DPadY, updateTick);
			bool hasInput = false;
			foreach (InputControl control in controls.Values)
			{
				if (control.Target == InputControlType.DPadX || control.Target == InputControlType.DPadY || control.Target == InputControlType.LeftStickX
					|| control.Target == InputControlType.LeftStickY || control.Target == InputControlType.RightStickX || control.Target == InputControlType.RightStickY)
				{
					continue;
				}
				control.Commit(updateTick);
				if (control.IsPressed)
				{
					hasInput = true;
				}
			}
			if (hasInput)
			{
				LastInputTick = updateTick;
			}
		}

		protected void CommitStick(TwoAxisInputControl stick, InputControlType xType, InputControlType yType, ulong updateTick)
		{
			InputControl xControl = GetControl(xType);
			InputControl yControl = GetControl(yType);
			float x = Mathf.Clamp(xControl.NextValue + stick.Right.NextValue - stick.Left.NextValue, -1f, 1f);
			float y = Mathf.Clamp(yControl.NextValue + stick.Up.NextValue - stick.Down.NextValue, -1f, 1f);
			xControl.SetNextValue(x);
			yControl.SetNextValue(y);
			xControl.Commit(updateTick);
			yControl.Commit(updateTick);
			stick.Left.SetNextValue(Mathf.Max(0f, -x));
			stick.Right.SetNextValue(Mathf.Max(0f, x));
			stick.Down.SetNextValue(Mathf.Max(0f, -y));
			stick.Up.SetNextValue(Mathf.Max(0f, y));
			stick.UpdateWithAxes(x, y);
		}

		public InputControl LeftStickX { get { return GetControl(InputControlType.LeftStickX); } }
		public InputControl LeftStickY { get { return GetControl(InputControlType.LeftStickY); } }
		public InputControl RightStickX { get { return GetControl(InputControlType.RightStickX); } }
		public InputControl RightStickY { get { return GetControl(InputControlType.RightStickY); } }
		public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
		public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
		public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
		public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }
		public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
		public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
		public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
		public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
		public InputControl LeftTrigger { get { return GetControl(InputControlType.LeftTrigger); } }
		public InputControl RightTrigger { get { return GetControl(InputControlType.RightTrigger); } }
		public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
		public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
		public InputControl LeftStickButton { get { return GetControl(InputControlType.LeftStickButton); } }
		public InputControl RightStickButton { get { return GetControl(InputControlType.RightStickButton); } }
		public InputControl Command { get { return GetControl(InputControlType.Command); } }

		public bool AnyButtonIsPressed
		{
			get
			{
				foreach (InputControlType type in BUTTONS)
				{
					if (GetControl(type).IsPressed)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool AnyButtonWasPressed
		{
			get
			{
				foreach (InputControlType type in BUTTONS)
				{
					if (GetControl(type).WasPressed)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The first button pressed this frame, else the null control.
		/// </summary>
		public InputControl AnyButton
		{
			get
			{
				foreach (InputControlType type in BUTTONS)
				{
					InputControl control = GetControl(type);
					if (control.IsPressed)
					{
						return control;
					}
				}
				return InputControl.Null;
			}
		}

		public void Vibrate(float intensity)
		{
			Vibrate(intensity, intensity);
		}

		public virtual void Vibrate(float leftMotor, float rightMotor)
		{
			LeftVibration = leftMotor;
			RightVibration = rightMotor;
		}

		public float LightFlashOnDuration { get; protected set; }
		public float LightFlashOffDuration { get; protected set; }

		/// <summary>
		/// Flashes the pad's light on and off for the given times; the stand-in keeps them.
		/// </summary>
		public virtual void SetLightFlash(float flashOnDuration, float flashOffDuration)
		{
			LightFlashOnDuration = flashOnDuration;
			LightFlashOffDuration = flashOffDuration;
		}

		internal void ClearInputState()
		{
			foreach (InputControl control in controls.Values)
			{
				control.ClearInputState();
			}
			LeftStick.ClearInputState();
			RightStick.ClearInputState();
			DPad.ClearInputState();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
