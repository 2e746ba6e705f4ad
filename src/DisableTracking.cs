/*
 * Turns off positional tracking on wake, and each frame offsets the main camera's parent by the
 * inverse of the center-eye pose to cancel head movement.
 */
using UnityEngine;
using UnityEngine.XR;

public class DisableTracking : MonoBehaviour {

	private void Awake () {
        InputTracking.disablePositionalTracking = true;
    }
	
	// Update is called once per frame
	void Update ()
	{
	    var p = Camera.main.transform.parent;
        p.localPosition = -InputTracking.GetLocalPosition(XRNode.CenterEye);
        p.localRotation = Quaternion.Inverse(InputTracking.GetLocalRotation(XRNode.CenterEye));
	}
}
