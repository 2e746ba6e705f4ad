// Stands in for UnityEngine.XR.InputTracking and XRNode: no tracked device, every node rests at the origin.
namespace UnityEngine.XR
{
	public enum XRNode
	{
		LeftEye = 0,
		RightEye = 1,
		CenterEye = 2,
		Head = 3,
		LeftHand = 4,
		RightHand = 5,
		GameController = 6,
		TrackingReference = 7,
		HardwareTracker = 8
	}

	public static class InputTracking
	{
		public static bool disablePositionalTracking { get; set; }

		public static Vector3 GetLocalPosition(XRNode node)
		{
			return Vector3.zero;
		}

		public static Quaternion GetLocalRotation(XRNode node)
		{
			return Quaternion.identity;
		}

		public static void Recenter()
		{
		}
	}
}
