using UnityEngine;

/// <summary>
/// The beam from a pointing controller. Its length follows the crosshair: to the point hit, or
/// the longest the input manager allows when nothing is hit.
/// </summary>
public class LaserPointer : MonoBehaviour
{
	public Transform Beam;

	public void OnIntersectionUpdated(Vector3 intersectionPoint, bool isHit)
	{
		float length = KTInputManager.Instance.MaxLaserDistance;
		if (isHit)
		{
			length = Mathf.Min(Vector3.Distance(transform.position, intersectionPoint), length);
		}
		Vector3 scale = Beam.localScale;
		scale.z = length;
		Beam.localScale = scale;
	}
}
