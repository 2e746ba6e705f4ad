using System;
using UnityEngine;

/// <summary>
/// A tracked hand controller. Held objects hang on it by a FixedJoint to its rigidbody; mod
/// holdables read its stick and buttons through the two callbacks the device sets.
/// </summary>
public class KTTrackedController : MonoBehaviour
{
	/// <summary>
	/// The zone around the hand that grabs; a held mod object is anchored to it.
	/// </summary>
	public GameObject BodyGrabZone;

	/// <summary>
	/// Whether this controller points a laser at distant selectables.
	/// </summary>
	public bool LaserController;

	public Func<KMHoldable.AxisEnum, float> OnGetAxis;
	public Func<KMHoldable.ButtonEnum, bool> OnGetButtonState;

	/// <summary>
	/// Strength the hand should currently rumble at, 0 when still.
	/// </summary>
	public float VibrationIntensity { get; protected set; }

	protected float vibrationTimeRemaining;

	public bool IsLaserController()
	{
		return LaserController;
	}

	/// <summary>
	/// Lets go of whatever hangs on this hand, also when its joint broke under force.
	/// </summary>
	public void ForceReleaseObject(bool jointBroke)
	{
		Rigidbody body = GetComponent<Rigidbody>();
		foreach (FixedJoint joint in FindObjectsOfType<FixedJoint>())
		{
			if (joint.connectedBody == body)
			{
				Destroy(joint);
			}
		}
	}

	public void Vibrate(float intensity, float duration)
	{
		VibrationIntensity = intensity;
		vibrationTimeRemaining = duration;
	}

	protected void Update()
	{
		if (vibrationTimeRemaining > 0f)
		{
			vibrationTimeRemaining -= Time.deltaTime;
			if (vibrationTimeRemaining <= 0f)
			{
				VibrationIntensity = 0f;
			}
		}
	}
}
