// Stand-in for UnityEngine.UI.VertexHelper: the vertex list a Graphic fills for its mesh; nothing is drawn, so it holds nothing.
namespace UnityEngine.UI
{
	public class VertexHelper
	{
		public void Clear()
		{
		}
	}
}
