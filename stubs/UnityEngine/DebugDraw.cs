// Stands in for the coloured overloads of UnityEngine.Debug.DrawRay/DrawLine: nothing is drawn headless.
namespace UnityEngine
{
	public static partial class Debug
	{
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}
	}
}
