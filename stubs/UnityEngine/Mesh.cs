// Stand-in for UnityEngine.Mesh: vertex data kept as set, with bounds following the vertices.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] vertexArray = new Vector3[0];
		private Vector2[] uvArray = new Vector2[0];

		public Mesh()
		{
		}

		/// <summary>
		/// A copy of source's data (for an instance copy of a shared mesh).
		/// </summary>
		internal Mesh(Mesh source)
		{
			name = source.name;
			vertexArray = (Vector3[])source.vertexArray.Clone();
			uvArray = (Vector2[])source.uvArray.Clone();
			bounds = source.bounds;
		}

		/// <summary>
		/// A copy each time; setting recalculates the bounds.
		/// </summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])vertexArray.Clone(); }
			set
			{
				vertexArray = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		public Vector2[] uv
		{
			get { return (Vector2[])uvArray.Clone(); }
			set { uvArray = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (vertexArray.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = vertexArray[0];
			Vector3 max = vertexArray[0];
			foreach (Vector3 v in vertexArray)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}
}
