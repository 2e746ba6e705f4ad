// Stand-in for UnityEngine.Graphics: Blit copies nothing, as nothing was rendered (every render texture stays blank).
namespace UnityEngine
{
	public sealed class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}
	}
}
