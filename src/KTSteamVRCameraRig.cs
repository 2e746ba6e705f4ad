using UnityEngine;

/// <summary>
/// The PC headset rig driven through SteamVR: the head camera is the view.
/// </summary>
public class KTSteamVRCameraRig : AbstractCameraRig
{
	public Camera HeadCamera;
	public MirroredDisplayOverlay MirroredDisplayOverlay;

	public override Vector3 GetForward()
	{
		return HeadCamera.transform.rotation * Vector3.forward;
	}

	public override Transform GetActiveCenterTransform()
	{
		return HeadCamera.transform;
	}

	public override Camera GetMainCamera()
	{
		return HeadCamera;
	}

	public override MirroredDisplayOverlay GetMirroredDisplayOverlay()
	{
		return MirroredDisplayOverlay;
	}
}
