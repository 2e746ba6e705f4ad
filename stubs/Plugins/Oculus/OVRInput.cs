// Stand-in for the Oculus OVRInput API: the Touch controllers report what a run sets (SetButton, SetAxis, SetPose), as
// UnityEngine.Input does for keys: at the start of each frame it takes the button edges since the last frame, so
// GetDown/GetUp hold for one frame; Headless.Reset releases everything. No controller reports itself connected; vibration
// requests are kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
	[Flags]
	public enum Button
	{
		None = 0,
		One = 0x00000001,
		Two = 0x00000002,
		Three = 0x00000004,
		Four = 0x00000008,
		Start = 0x00000100,
		Back = 0x00000200,
		PrimaryShoulder = 0x00001000,
		PrimaryIndexTrigger = 0x00002000,
		PrimaryHandTrigger = 0x00004000,
		PrimaryThumbstick = 0x00008000,
		Any = ~None
	}

	public enum Axis1D
	{
		None = 0,
		PrimaryIndexTrigger = 0x01,
		PrimaryHandTrigger = 0x04,
		SecondaryIndexTrigger = 0x02,
		SecondaryHandTrigger = 0x08
	}

	public enum Axis2D
	{
		None = 0,
		PrimaryThumbstick = 0x01,
		PrimaryTouchpad = 0x04,
		SecondaryThumbstick = 0x02
	}

	[Flags]
	public enum Controller
	{
		None = 0,
		LTouch = 0x00000001,
		RTouch = 0x00000002,
		Touch = LTouch | RTouch,
		Remote = 0x00000004,
		Gamepad = 0x00000010,
		Touchpad = 0x08000000,
		LTrackedRemote = 0x01000000,
		RTrackedRemote = 0x02000000,
		Active = unchecked((int)0x80000000),
		All = ~None
	}

	private class ControllerState
	{
		public Button Held, HeldLastFrame, Pressed, Released;
		public Dictionary<Axis1D, float> Axes = new Dictionary<Axis1D, float>();
		public Dictionary<Axis2D, Vector2> Sticks = new Dictionary<Axis2D, Vector2>();
		public Vector3 Position;
		public Quaternion Rotation = Quaternion.identity;
	}

	private static readonly Dictionary<Controller, ControllerState> controllers = new Dictionary<Controller, ControllerState>();

	static OVRInput()
	{
		Headless.FrameStarting += BeginFrame;
		Headless.Resetting += controllers.Clear;
	}

	public static float LastVibrationFrequency { get; private set; }
	public static float LastVibrationAmplitude { get; private set; }

	/// <summary>Presses (down = true) or releases a button of one controller (LTouch, RTouch).</summary>
	public static void SetButton(Button button, Controller controller, bool down)
	{
		ControllerState state = State(controller);
		state.Held = down ? state.Held | button : state.Held & ~button;
	}

	/// <summary>Sets a trigger of one controller, 0 (released) to 1 (pulled).</summary>
	public static void SetAxis(Axis1D axis, Controller controller, float value)
	{
		State(controller).Axes[axis] = value;
	}

	/// <summary>Pushes a stick of one controller, each axis -1 to 1.</summary>
	public static void SetAxis(Axis2D axis, Controller controller, Vector2 value)
	{
		State(controller).Sticks[axis] = value;
	}

	/// <summary>Places one controller in the rig's tracking space; the rig's hand anchor follows it.</summary>
	public static void SetPose(Controller controller, Vector3 localPosition, Quaternion localRotation)
	{
		ControllerState state = State(controller);
		state.Position = localPosition;
		state.Rotation = localRotation;
	}

	private static ControllerState State(Controller controller)
	{
		ControllerState state;
		if (!controllers.TryGetValue(controller, out state))
		{
			state = new ControllerState();
			controllers[controller] = state;
		}
		return state;
	}

	private static void BeginFrame()
	{
		foreach (ControllerState state in controllers.Values)
		{
			state.Pressed = state.Held & ~state.HeldLastFrame;
			state.Released = state.HeldLastFrame & ~state.Held;
			state.HeldLastFrame = state.Held;
		}
	}

	/// <summary>The states of the controllers the mask names (Active names any).</summary>
	private static IEnumerable<ControllerState> Matching(Controller controllerMask)
	{
		foreach (KeyValuePair<Controller, ControllerState> pair in controllers)
		{
			if (controllerMask == Controller.Active || (pair.Key & controllerMask) != 0)
			{
				yield return pair.Value;
			}
		}
	}

	public static Controller GetConnectedControllers()
	{
		return Controller.None;
	}

	public static Controller GetActiveController()
	{
		return Controller.None;
	}

	public static bool Get(Button virtualMask, Controller controllerMask = Controller.Active)
	{
		foreach (ControllerState state in Matching(controllerMask))
		{
			if ((state.Held & virtualMask) != 0)
			{
				return true;
			}
		}
		return false;
	}

	public static float Get(Axis1D virtualMask, Controller controllerMask = Controller.Active)
	{
		float value = 0f;
		foreach (ControllerState state in Matching(controllerMask))
		{
			float axis;
			if (state.Axes.TryGetValue(virtualMask, out axis))
			{
				value = Math.Max(value, axis);
			}
		}
		return value;
	}

	public static Vector2 Get(Axis2D virtualMask, Controller controllerMask = Controller.Active)
	{
		foreach (ControllerState state in Matching(controllerMask))
		{
			Vector2 stick;
			if (state.Sticks.TryGetValue(virtualMask, out stick))
			{
				return stick;
			}
		}
		return Vector2.zero;
	}

	public static bool GetDown(Button virtualMask, Controller controllerMask = Controller.Active)
	{
		foreach (ControllerState state in Matching(controllerMask))
		{
			if ((state.Pressed & virtualMask) != 0)
			{
				return true;
			}
		}
		return false;
	}

	public static bool GetUp(Button virtualMask, Controller controllerMask = Controller.Active)
	{
		foreach (ControllerState state in Matching(controllerMask))
		{
			if ((state.Released & virtualMask) != 0)
			{
				return true;
			}
		}
		return false;
	}

	public static Vector3 GetLocalControllerPosition(Controller controllerType)
	{
		return State(controllerType).Position;
	}

	public static Quaternion GetLocalControllerRotation(Controller controllerType)
	{
		return State(controllerType).Rotation;
	}

	public static Vector3 GetLocalControllerVelocity(Controller controllerType)
	{
		return Vector3.zero;
	}

	public static void SetControllerVibration(float frequency, float amplitude, Controller controllerMask = Controller.Active)
	{
		LastVibrationFrequency = frequency;
		LastVibrationAmplitude = amplitude;
	}
}
