// Stand-in for the Oculus OVRCameraRig: the rig's eye and hand anchors (set in its prefab); each frame the hand anchors
// take the Touch controllers' poses from OVRInput.
using UnityEngine;

public class OVRCameraRig : MonoBehaviour
{
	public Transform centerEyeAnchor;
	public Transform leftHandAnchor;
	public Transform rightHandAnchor;

	private void Update()
	{
		leftHandAnchor.localPosition = OVRInput.GetLocalControllerPosition(OVRInput.Controller.LTouch);
		leftHandAnchor.localRotation = OVRInput.GetLocalControllerRotation(OVRInput.Controller.LTouch);
		rightHandAnchor.localPosition = OVRInput.GetLocalControllerPosition(OVRInput.Controller.RTouch);
		rightHandAnchor.localRotation = OVRInput.GetLocalControllerRotation(OVRInput.Controller.RTouch);
	}
}
