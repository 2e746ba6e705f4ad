// Stand-in for UnityEngine.RenderTexture: a render target's size and settings; nothing is rendered into it, so it stays blank.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		static RenderTexture()
		{
			Headless.Resetting += () => active = null;
		}

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			antiAliasing = 1;
		}

		/// <summary>
		/// The render texture ReadPixels reads; null means the screen.
		/// </summary>
		public static RenderTexture active { get; set; }

		public int depth { get; set; }

		public int antiAliasing { get; set; }

		/// <summary>
		/// Frees the texture's memory on the graphics card; the stand-in holds none.
		/// </summary>
		public void Release()
		{
		}
	}
}
