// Stand-in for InControl's InputControl: one control of a device, with this frame's and last frame's value and pressed state.
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		public static readonly InputControl Null = new InputControl("None", InputControlType.None);

		public string Handle { get; protected set; }
		public InputControlType Target { get; protected set; }

		public float Value { get; protected set; }
		public float LastValue { get; protected set; }
		public bool IsPressed { get; protected set; }
		public bool LastState { get; protected set; }
		public ulong UpdateTick { get; protected set; }

		/// <summary>
		/// What the device reported since the last commit; becomes Value at the next commit.
		/// </summary>
		public float NextValue { get; protected set; }

		public InputControl(string handle, InputControlType target)
		{
			Handle = handle;
			Target = target;
		}

		public bool WasPressed
		{
			get { return IsPressed && !LastState; }
		}

		public bool WasReleased
		{
			get { return !IsPressed && LastState; }
		}

		public void UpdateWithState(bool state, ulong updateTick, float deltaTime)
		{
			UpdateWithValue(state ? 1f : 0f, updateTick, deltaTime);
		}

		/// <summary>
		/// The strongest value reported before the commit wins.
		/// </summary>
		public void UpdateWithValue(float value, ulong updateTick, float deltaTime)
		{
			if (ReferenceEquals(this, Null))
			{
				return;
			}
			if (Mathf.Abs(value) > Mathf.Abs(NextValue))
			{
				NextValue = value;
			}
		}

		internal void SetNextValue(float value)
		{
			NextValue = value;
		}

		/// <summary>
		/// Moves the reported value into this frame's state and clears the report.
		/// </summary>
		internal void Commit(ulong updateTick)
		{
			LastValue = Value;
			LastState = IsPressed;
			Value = NextValue;
			IsPressed = Value != 0f;
			NextValue = 0f;
			UpdateTick = updateTick;
		}

		internal void ClearInputState()
		{
			LastValue = Value = NextValue = 0f;
			LastState = IsPressed = false;
		}

		public static implicit operator bool(InputControl control)
		{
			return control.IsPressed;
		}

		public static implicit operator float(InputControl control)
		{
			return control.Value;
		}
	}
}
