// Stands in for UnityEngine.Joint and FixedJoint: keep the body they connect to and their break limits; nothing
// is simulated, so they never break by themselves.
namespace UnityEngine
{
	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public float breakForce { get; set; } = float.PositiveInfinity;
		public float breakTorque { get; set; } = float.PositiveInfinity;
	}

	public class FixedJoint : Joint
	{
	}
}
