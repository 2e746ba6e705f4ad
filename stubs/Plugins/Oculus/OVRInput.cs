// Stand-in for the Oculus OVRInput API: no Oculus controller is connected, so nothing is pressed or moved; vibration requests are kept.
using System;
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

	public static float LastVibrationFrequency { get; private set; }
	public static float LastVibrationAmplitude { get; private set; }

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
		return false;
	}

	public static float Get(Axis1D virtualMask, Controller controllerMask = Controller.Active)
	{
		return 0f;
	}

	public static Vector2 Get(Axis2D virtualMask, Controller controllerMask = Controller.Active)
	{
		return Vector2.zero;
	}

	public static bool GetDown(Button virtualMask, Controller controllerMask = Controller.Active)
	{
		return false;
	}

	public static bool GetUp(Button virtualMask, Controller controllerMask = Controller.Active)
	{
		return false;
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
