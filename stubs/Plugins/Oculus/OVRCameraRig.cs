// Stand-in for the Oculus OVRCameraRig: the rig's eye and hand anchors (set in its prefab).
using UnityEngine;

public class OVRCameraRig : MonoBehaviour
{
	public Transform centerEyeAnchor;
	public Transform leftHandAnchor;
	public Transform rightHandAnchor;
}
