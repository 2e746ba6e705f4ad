// Stand-in for UnityEngine.MeshFilter: holds a renderer's mesh; reading mesh gives this object its own copy of a shared mesh, as Unity.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		[SerializeField]
		private Mesh shared;

		/// <summary>
		/// The copy this filter made or was given; a clone of the object makes its own.
		/// </summary>
		[System.NonSerialized]
		private Mesh instance;

		public Mesh sharedMesh
		{
			get { return shared; }
			set { shared = value; }
		}

		public Mesh mesh
		{
			get
			{
				if (shared == null)
				{
					shared = new Mesh();
					instance = shared;
				}
				else if (!ReferenceEquals(shared, instance))
				{
					Mesh copy = new Mesh(shared);
					copy.name = shared.name + " Instance";
					shared = copy;
					instance = copy;
				}
				return shared;
			}
			set
			{
				shared = value;
				instance = value;
			}
		}
	}
}
