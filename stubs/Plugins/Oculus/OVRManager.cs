// Stand-in for the Oculus OVRManager and OVRDisplay: the headset is the one the engine's XR stand-in reports (none unless a test
// connects one); recentring raises the recentred event.
using System;
using UnityEngine;

public class OVRManager : MonoBehaviour
{
	public enum TrackingOrigin
	{
		EyeLevel,
		FloorLevel
	}

	public static OVRManager instance { get; private set; }
	public static OVRDisplay display { get; private set; }

	public TrackingOrigin trackingOriginType = TrackingOrigin.EyeLevel;

	static OVRManager()
	{
		display = new OVRDisplay();
	}

	public static bool isHmdPresent
	{
		get { return UnityEngine.XR.XRDevice.isPresent; }
	}

	public static float volumeLevel
	{
		get { return 1f; }
	}

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}

public class OVRDisplay
{
	public event Action RecenteredPose;

	public void RecenterPose()
	{
		if (RecenteredPose != null)
		{
			RecenteredPose();
		}
	}
}
