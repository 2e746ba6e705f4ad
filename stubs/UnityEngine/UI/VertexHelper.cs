// Stand-in for UnityEngine.UI.VertexHelper: the vertex list a Graphic fills for its mesh; nothing is drawn from it.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		private readonly List<Vector3> positions = new List<Vector3>();

		public int currentVertCount
		{
			get { return positions.Count; }
		}

		public void Clear()
		{
			positions.Clear();
		}
	}
}
