using UnityEngine;

/// <summary>
/// The mobile headset's remote, which may be held in either hand: the controls follow the hand
/// the headset reports the remote in.
/// </summary>
public class GearVRThreeDOFControls : ThreeDOFControls
{
	public Transform LeftHandParent;
	public Transform RightHandParent;

	protected override void Update()
	{
		Transform hand = OVRInput.GetActiveController() == OVRInput.Controller.LTrackedRemote ? LeftHandParent : RightHandParent;
		if (hand != null && transform.parent != hand)
		{
			transform.parent = hand;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}

		base.Update();
	}
}
