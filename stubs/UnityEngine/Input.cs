// Stands in for UnityEngine.Input: keyboard, mouse and touch screen. Nothing is pressed unless a test sets it
// through the stand-in's own setters (SetKey, SetMouseButton, mousePosition, SetTouches);
// at the start of each frame it takes the edges since the last frame, so GetKeyDown/GetKeyUp hold for one frame;
// Headless.Reset releases everything.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> releasedThisFrame = new HashSet<KeyCode>();
		private static Touch[] currentTouches = new Touch[0];
		private static bool touchesSetThisFrame;

		static Input()
		{
			Headless.FrameStarting += BeginFrame;
			Headless.Resetting += ResetDevice;
		}

		public static Vector3 mousePosition { get; set; }

		/// <summary>Presses (down = true) or releases a key; mouse buttons are KeyCode.Mouse0 and up.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				held.Add(key);
			}
			else
			{
				held.Remove(key);
			}
		}

		public static void SetMouseButton(int button, bool down)
		{
			SetKey(KeyCode.Mouse0 + button, down);
		}

		/// <summary>The fingers now on the screen, as given; a frame later Began/Moved become Stationary and
		/// Ended/Canceled lift, unless the test sets them again.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			currentTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
			touchesSetThisFrame = true;
		}

		private static void BeginFrame()
		{
			pressedThisFrame.Clear();
			releasedThisFrame.Clear();
			foreach (KeyCode key in held)
			{
				if (!heldLastFrame.Contains(key))
				{
					pressedThisFrame.Add(key);
				}
			}
			foreach (KeyCode key in heldLastFrame)
			{
				if (!held.Contains(key))
				{
					releasedThisFrame.Add(key);
				}
			}
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(held);
			if (touchesSetThisFrame)
			{
				touchesSetThisFrame = false;
			}
			else
			{
				List<Touch> remaining = new List<Touch>();
				foreach (Touch touch in currentTouches)
				{
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						continue;
					}
					Touch next = touch;
					next.phase = TouchPhase.Stationary;
					next.deltaPosition = Vector2.zero;
					remaining.Add(next);
				}
				currentTouches = remaining.ToArray();
			}
		}

		private static void ResetDevice()
		{
			held.Clear();
			heldLastFrame.Clear();
			pressedThisFrame.Clear();
			releasedThisFrame.Clear();
			currentTouches = new Touch[0];
			touchesSetThisFrame = false;
			mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressedThisFrame.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return releasedThisFrame.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static bool anyKey
		{
			get { return held.Count > 0; }
		}

		public static int touchCount
		{
			get { return currentTouches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])currentTouches.Clone(); }
		}
	}
}
