// Stand-in for InControl's TwoAxisInputControl: a stick or d-pad read as X/Y, with its four directions.
using UnityEngine;

namespace InControl
{
	public class TwoAxisInputControl
	{
		public float X { get; protected set; }
		public float Y { get; protected set; }
		public bool IsPressed { get; protected set; }
		public bool LastState { get; protected set; }

		public InputControl Up { get; protected set; }
		public InputControl Down { get; protected set; }
		public InputControl Left { get; protected set; }
		public InputControl Right { get; protected set; }

		public TwoAxisInputControl(InputControl up, InputControl down, InputControl left, InputControl right)
		{
			Up = up;
			Down = down;
			Left = left;
			Right = right;
		}

		public Vector2 Value
		{
			get { return new Vector2(X, Y); }
		}

		public bool WasPressed
		{
			get { return IsPressed && !LastState; }
		}

		public bool WasReleased
		{
			get { return !IsPressed && LastState; }
		}

		/// <summary>
		/// Up, Down, Left and Right stay untouched here, while InControl also updates them from
		/// these axes.
		/// </summary>
		internal void UpdateWithAxes(float x, float y)
		{
			LastState = IsPressed;
			X = x;
			Y = y;
			IsPressed = x != 0f || y != 0f;
		}

		internal void ClearInputState()
		{
			X = Y = 0f;
			IsPressed = LastState = false;
		}
	}
}
