using System.Collections.Generic;
using Assets.Scripts.Input;
using Assets.Scripts.VR;
using UnityEngine;

/// <summary>
/// Headset with tracked hand controllers: the hands grab, hold and press things themselves, so
/// this scheme keeps the list of controllers and sends them haptic events.
/// </summary>
public class MotionControls : AbstractControls
{
	public float HapticDuration = 0.1f;

	protected List<KTTrackedController> controllers = new List<KTTrackedController>();

	/// <summary>
	/// Reads the controllers the headset currently reports.
	/// </summary>
	public void UpdateControllerList()
	{
		controllers = AbstractVRDevice.Instance.GetTrackedControllers();
	}

	public void AddHapticEvent(AbstractHapticUtil.HapticType type, float intensity)
	{
		float duration = type == AbstractHapticUtil.HapticType.Explosion ? HapticDuration * 5f : HapticDuration;
		foreach (KTTrackedController controller in controllers)
		{
			if (controller != null)
			{
				controller.Vibrate(intensity, duration);
			}
		}
	}

	public override void ResetRotation()
	{
	}

	public override bool ShouldPushFloatingHoldablesBackFromCamera()
	{
		return false;
	}

	public override bool HighlightOnInteraction()
	{
		return true;
	}
}
