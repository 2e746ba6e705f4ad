// Stand-in for UnityEngine.GUILayout: immediate-mode GUI calls that draw nothing; no button is ever clicked.
using System;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}

	public class GUILayout
	{
		public class HorizontalScope : IDisposable
		{
			public HorizontalScope(params GUILayoutOption[] options)
			{
			}

			public void Dispose()
			{
			}
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			// The result is always false here, whereas Unity returns true on the frame the button
			// is clicked.
			return false;
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}
	}
}
