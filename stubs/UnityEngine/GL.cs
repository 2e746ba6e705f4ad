// Stand-in for UnityEngine.GL: immediate-mode drawing calls, accepted and dropped (nothing is drawn).
namespace UnityEngine
{
	public sealed class GL
	{
		public const int QUADS = 7;

		public static void Begin(int mode)
		{
		}

		public static void End()
		{
		}

		public static void Vertex3(float x, float y, float z)
		{
		}

		public static void Color(Color c)
		{
		}

		public static void LoadOrtho()
		{
		}

		public static void PushMatrix()
		{
		}

		public static void PopMatrix()
		{
		}

		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
		}
	}
}
