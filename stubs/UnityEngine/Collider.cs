// Stands in for UnityEngine.Collider: a shape the physics queries (Physics.Raycast, OverlapSphere) test against.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>The world-space box around the shape.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		/// <summary>Where the ray (normalized direction) enters the shape from outside, at distance &gt;= 0.</summary>
		internal virtual bool RaycastShape(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}

		internal virtual bool OverlapsSphere(Vector3 center, float radius)
		{
			return false;
		}
	}
}
