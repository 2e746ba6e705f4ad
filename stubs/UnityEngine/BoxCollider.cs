// Stands in for UnityEngine.BoxCollider: a box (center, size) in its transform's space, turned and scaled with it.
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

		private Vector3 WorldHalfExtents()
		{
			Vector3 scale = transform.lossyScale;
			return new Vector3(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f, Math.Abs(size.z * scale.z) / 2f);
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 half = WorldHalfExtents();
				Quaternion rotation = transform.rotation;
				Vector3 ax = rotation * new Vector3(half.x, 0f, 0f);
				Vector3 ay = rotation * new Vector3(0f, half.y, 0f);
				Vector3 az = rotation * new Vector3(0f, 0f, half.z);
				Vector3 extents = new Vector3(
					Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
					Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(transform.TransformPoint(center), extents * 2f);
			}
		}

		internal override bool RaycastShape(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Quaternion rotation = transform.rotation;
			Quaternion inverse = Quaternion.Inverse(rotation);
			Vector3 o = inverse * (origin - transform.TransformPoint(center));
			Vector3 d = inverse * direction;
			Vector3 half = WorldHalfExtents();
			float[] os = { o.x, o.y, o.z };
			float[] ds = { d.x, d.y, d.z };
			float[] hs = { half.x, half.y, half.z };
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (Math.Abs(os[i]) > hs[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i];
				float t2 = (hs[i] - os[i]) / ds[i];
				float near = Math.Min(t1, t2);
				float far = Math.Max(t1, t2);
				if (near > tMin)
				{
					tMin = near;
					axis = i;
					sign = ds[i] > 0f ? -1f : 1f;
				}
				tMax = Math.Min(tMax, far);
				if (tMin > tMax)
				{
					return false;
				}
			}
			// A ray that starts inside the box does not hit it.
			if (axis < 0 || tMin < 0f)
			{
				return false;
			}
			distance = tMin;
			Vector3 localNormal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			normal = rotation * localNormal;
			return true;
		}

		internal override bool OverlapsSphere(Vector3 sphereCenter, float radius)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (sphereCenter - transform.TransformPoint(center));
			Vector3 half = WorldHalfExtents();
			float dx = p.x - Math.Clamp(p.x, -half.x, half.x);
			float dy = p.y - Math.Clamp(p.y, -half.y, half.y);
			float dz = p.z - Math.Clamp(p.z, -half.z, half.z);
			return dx * dx + dy * dy + dz * dz <= radius * radius;
		}
	}
}
