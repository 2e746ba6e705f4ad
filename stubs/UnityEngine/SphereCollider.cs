// Stands in for UnityEngine.SphereCollider: a sphere (center, radius) in its transform's space, scaled by the
// largest axis of its world scale.
using System;

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		private float WorldRadius()
		{
			Vector3 scale = transform.lossyScale;
			return Math.Abs(radius) * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
		}

		public override Bounds bounds
		{
			get
			{
				float r = WorldRadius();
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
			}
		}

		internal override bool RaycastShape(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius();
			Vector3 oc = origin - c;
			float b = Vector3.Dot(oc, direction);
			float cc = Vector3.Dot(oc, oc) - r * r;
			// A ray that starts inside the sphere does not hit it.
			if (cc < 0f)
			{
				return false;
			}
			float disc = b * b - cc;
			if (b > 0f || disc < 0f)
			{
				return false;
			}
			distance = -b - (float)Math.Sqrt(disc);
			normal = (origin + direction * distance - c).normalized;
			return true;
		}

		internal override bool OverlapsSphere(Vector3 sphereCenter, float sphereRadius)
		{
			float reach = WorldRadius() + sphereRadius;
			Vector3 between = sphereCenter - transform.TransformPoint(center);
			return Vector3.Dot(between, between) <= reach * reach;
		}
	}
}
