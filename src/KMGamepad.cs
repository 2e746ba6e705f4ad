/*
 * Passes a mod's axis and button queries on to delegates assigned from outside. While a delegate
 * is unset, the query answers 0 or false, so a mod can poll before any device is wired.
 */
using UnityEngine;

/// <summary>
/// The mod kit's gamepad: the mod asks and ModGamepad answers. Controller 0 is the main device.
/// </summary>
public class KMGamepad : MonoBehaviour
{
	public enum AxisEnum
	{
		ThumbStickLeftHorizontal,
		ThumbStickLeftVertical,
		ThumbStickRightHorizontal,
		ThumbStickRightVertical,
		LeftTrigger,
		RightTrigger
	}

	public enum ButtonEnum
	{
		ButtonA,
		ButtonB,
		ButtonX,
		ButtonY,
		LeftBumper,
		RightBumper,
		Start,
		DpadUp,
		DpadDown,
		DpadLeft,
		DpadRight
	}

	public delegate float GetAxisValueHandler(AxisEnum axis, int controller);
	public delegate bool GetButtonHandler(ButtonEnum button, int controller);

	public GetAxisValueHandler OnGetAxisValue;
	public GetButtonHandler OnGetButtonDown;
	public GetButtonHandler OnGetButtonUp;

	public float GetAxisValue(AxisEnum axis, int controller)
	{
		return OnGetAxisValue != null ? OnGetAxisValue(axis, controller) : 0f;
	}

	public bool GetButtonDown(ButtonEnum button, int controller)
	{
		// The && short-circuits: with no handler the result is false and nothing is invoked.
		// GetButtonUp below follows the same rule.
		return OnGetButtonDown != null && OnGetButtonDown(button, controller);
	}

	public bool GetButtonUp(ButtonEnum button, int controller)
	{
		return OnGetButtonUp != null && OnGetButtonUp(button, controller);
	}
}
