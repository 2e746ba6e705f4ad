// Stand-in for the Oculus OVRManager and OVRDisplay: no headset is present (isHmdPresent is false); recentring raises the recentred event.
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
		get { return false; }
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
