// Stand-in for InControl's Unity input device profiles (UnityInputDeviceProfile, InputControlMapping, control sources, AutoDiscover): how a joystick's inputs map to controls. No joystick is ever matched here, so a profile only holds its mappings.
using System;
using UnityEngine;

namespace InControl
{
	/// <summary>
	/// Marks a profile InControl finds by itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class AutoDiscover : Attribute
	{
	}

	/// <summary>
	/// Where a mapped control's input comes from (a key, a mouse button or a mouse axis).
	/// </summary>
	public interface InputControlSource
	{
	}

	public class UnityKeyCodeSource : InputControlSource
	{
		public KeyCode[] KeyCodeList;

		public UnityKeyCodeSource(params KeyCode[] keyCodeList)
		{
			KeyCodeList = keyCodeList;
		}
	}

	public class UnityMouseButtonSource : InputControlSource
	{
		public int ButtonId;

		public UnityMouseButtonSource(int buttonId)
		{
			ButtonId = buttonId;
		}
	}

	public class UnityMouseAxisSource : InputControlSource
	{
		public string MouseAxisQuery;

		public UnityMouseAxisSource(string axis)
		{
			MouseAxisQuery = "mouse " + axis;
		}
	}

	public class InputControlMapping
	{
		public string Handle;
		public InputControlType Target;
		public InputControlSource Source;
		public bool Raw;
	}

	public class UnityInputDeviceProfile
	{
		protected static InputControlSource MouseButton0 = new UnityMouseButtonSource(0);
		protected static InputControlSource MouseXAxis = new UnityMouseAxisSource("x");
		protected static InputControlSource MouseYAxis = new UnityMouseAxisSource("y");

		public string Name { get; protected set; }
		public string Meta { get; protected set; }
		public string[] IncludePlatforms = new string[0];
		public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
		public InputControlMapping[] AnalogMappings = new InputControlMapping[0];
		public float Sensitivity = 1f;
		public float LowerDeadZone = 0.2f;
		public float UpperDeadZone = 0.9f;

		public UnityInputDeviceProfile()
		{
			Name = string.Empty;
			Meta = string.Empty;
		}
	}
}
