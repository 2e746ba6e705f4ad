// Stands in for UnityEngine.Rigidbody and ForceMode: nothing is simulated. The body's pose is its transform's;
// velocities, mass and flags keep what is set, and forces change the velocity as one physics step would.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public class Rigidbody : Component
	{
		private bool sleeping;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float maxDepenetrationVelocity { get; set; } = 1e+32f;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + VelocityChangeFor(force, mode);
		}

		public void AddTorque(Vector3 torque)
		{
			AddTorque(torque, ForceMode.Force);
		}

		/// <summary>The body's inertia is taken as its mass about every axis.</summary>
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			angularVelocity = angularVelocity + VelocityChangeFor(torque, mode);
		}

		public void Sleep()
		{
			sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		private Vector3 VelocityChangeFor(Vector3 amount, ForceMode mode)
		{
			if (isKinematic)
			{
				return Vector3.zero;
			}
			sleeping = false;
			switch (mode)
			{
				case ForceMode.VelocityChange:
					return amount;
				case ForceMode.Impulse:
					return amount / mass;
				case ForceMode.Acceleration:
					return amount * Time.fixedDeltaTime;
				default:
					return amount * (Time.fixedDeltaTime / mass);
			}
		}
	}
}
