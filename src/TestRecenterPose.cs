/*
 * On left click, asks the VR device to recenter the game camera. If StuffToMove is set, a handler
 * on the OVR display's recentered-pose event detaches that object from its parent once recentering
 * happens.
 */
using Assets.Scripts.VR;
using UnityEngine;

public class TestRecenterPose : MonoBehaviour
{
	public GameObject StuffToMove;

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			RecenterTest();
		}
	}

	protected void RecenterTest()
	{
		Debug.Log("Tap!");

		if (StuffToMove != null)
		{
			// The handler is attached before recentering is requested, so it is already subscribed
			// when the event is raised.
			OVRManager.display.RecenteredPose += display_RecenteredPose;
		}

		AbstractVRDevice.Instance.RecenterGameCamera();
	}

	private void display_RecenteredPose()
	{
		StuffToMove.transform.parent = null;
	}
}
