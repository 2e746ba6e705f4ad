/*
 * Colors the attached renderer red while the chosen input is held and green otherwise, so the
 * input state can be seen in the scene. The input is either mouse button 1 (the right button) or
 * Escape. A separate method packs each frame's Escape pressed, held and released states and the
 * mouse button state into strings and logs every stored string.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

namespace Assets.Scripts.Test
{
	using Input = UnityEngine.Input;

	public class TouchpadTester : MonoBehaviour
	{
		public enum InputTypeEnum
		{
			Mouse1,
			Escape
		}

		public InputTypeEnum InputType;

		protected int count;
		protected List<StringBuilder> history = new List<StringBuilder>();

		private void Update()
		{
			switch (InputType)
			{
				case InputTypeEnum.Mouse1:
					GetComponent<Renderer>().material.color = Input.GetMouseButton(1) ? Color.red : Color.green;
					break;
				case InputTypeEnum.Escape:
					GetComponent<Renderer>().material.color = Input.GetKey(KeyCode.Escape) ? Color.red : Color.green;
					break;
			}
		}

		private void DoVerboseLogging()
		{
			bool downEsc = Input.GetKeyDown(KeyCode.Escape);
			bool holdEsc = Input.GetKey(KeyCode.Escape);
			bool releaseEsc = Input.GetKeyUp(KeyCode.Escape);
			bool holdMouse1 = Input.GetMouseButton(1);

			// A new StringBuilder is started when the list is empty or after 150 samples, so
			// sample 151 opens entry 2 and resets count to 0.
			if (count == 150 || history.Count == 0)
			{
				count = 0;
				history.Add(new StringBuilder());
			}

			StringBuilder current = history[history.Count - 1];
			// Each sample is four digits (Escape down this frame, Escape held, Escape up this
			// frame, mouse button 1 held) followed by ", ", for example "0100, " while Escape is
			// held.
			current.Append(downEsc ? "1" : "0");
			current.Append(holdEsc ? "1" : "0");
			current.Append(releaseEsc ? "1" : "0");
			current.Append(holdMouse1 ? "1" : "0");
			current.Append(", ");
			count++;

			for (int i = 0; i < history.Count; i++)
			{
				Debug.Log(string.Format("Entry {0} of {1}: {2}", (i + 1), history.Count, history[i]));
			}
		}
	}
}
