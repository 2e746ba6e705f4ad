// Stand-in for UnityEngine.MeshRenderer: the renderer of a MeshFilter's mesh.
namespace UnityEngine
{
	public sealed class MeshRenderer : Renderer
	{
	}
}
