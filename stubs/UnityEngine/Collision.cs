// Stands in for UnityEngine.Collision: what an OnCollisionEnter message is told (nothing is simulated, so only a
// test sends one).
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get; set; }
		public Vector3 relativeVelocity { get; set; }

		public GameObject gameObject
		{
			get { return collider == null ? null : collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}
}
