using System;
using Assets.Scripts.Input;
using UnityEngine;

/// <summary>
/// A tracked hand controller. Its tip reaches selectables and its grab zone holdables: a pulled
/// trigger presses the selectable at the tip, or else hangs the holdable in reach on the hand by a
/// FixedJoint to its rigidbody, and any press makes the motion scheme current. Mod holdables read
/// its stick and buttons through the two callbacks the device sets.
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

	protected TrackedControllerTip tip;
	protected OverlapSphereZone tipZone;
	protected TrackedControllerTip.TipStateEnum tipState = TrackedControllerTip.TipStateEnum.Hidden;
	protected Selectable touchedSelectable;
	protected Selectable pressedSelectable;
	protected FloatingHoldable heldObject;

	protected void Awake()
	{
		tip = GetComponentInChildren<TrackedControllerTip>();
		tipZone = tip.GetComponent<OverlapSphereZone>();

		// The Touch controllers report their buttons and triggers through their device.
		KTOculusTouchDevice device = GetComponent<KTOculusTouchDevice>();
		if (device != null)
		{
			device.AnyButtonPressed += UseMotionControls;
			device.PrimaryIndexTriggerPulled += Press;
			device.PrimaryIndexTriggerReleased += Release;
			device.PrimaryHandTriggerPulled += Press;
			device.PrimaryHandTriggerReleased += Release;
			OnGetAxis = axis => axis == KMHoldable.AxisEnum.Horizontal ? device.Joystick.x : device.Joystick.y;
			OnGetButtonState = button => button == KMHoldable.ButtonEnum.Primary ? device.Button1 : device.Button2;
		}
	}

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
		if (heldObject != null)
		{
			heldObject.GetComponent<Selectable>().OnMotionReleased();
			heldObject = null;
		}
	}

	public void Vibrate(float intensity, float duration)
	{
		VibrationIntensity = intensity;
		vibrationTimeRemaining = duration;
	}

	/// <summary>
	/// A press on a tracked controller makes the motion scheme current, as a click makes the
	/// mouse's; the room's holdables and leaf selectables become reachable by hand.
	/// </summary>
	protected void UseMotionControls()
	{
		KTInputManager inputManager = KTInputManager.Instance;
		if (!inputManager.IsMotionControlMode())
		{
			inputManager.SetControlType(ControlType.Motion);
			if (inputManager.IsMotionControlMode())
			{
				inputManager.SelectableManager.EnableMotionControls();
			}
		}
	}

	protected void Press()
	{
		UseMotionControls();
		KTInputManager inputManager = KTInputManager.Instance;
		if (!inputManager.IsMotionControlMode() || !inputManager.MotionControls.IsInteractionAllowed || heldObject != null || pressedSelectable != null)
		{
			return;
		}

		pressedSelectable = tipZone.GetSelectable();
		if (pressedSelectable != null)
		{
			inputManager.Select(pressedSelectable);
			inputManager.SelectableManager.HandleInteract();
			return;
		}

		GameObject holdable = BodyGrabZone.GetComponent<OverlapSphereZone>().GetFloatingHoldableGO();
		if (holdable != null)
		{
			heldObject = holdable.GetComponent<FloatingHoldable>();
			heldObject.OnMotionHeld(GetComponent<Rigidbody>(), Mathf.Infinity, Mathf.Infinity);
			heldObject.GetComponent<Selectable>().OnMotionHeld();
		}
	}

	protected void Release()
	{
		if (heldObject != null)
		{
			ForceReleaseObject(false);
		}
		else if (pressedSelectable != null)
		{
			pressedSelectable.OnInteractEnded();
			pressedSelectable = null;
		}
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

		// In the motion scheme the tip shows, and highlights, what a pull would take: the selectable
		// at the tip, else a holdable in reach.
		Selectable touched = null;
		TrackedControllerTip.TipStateEnum state = TrackedControllerTip.TipStateEnum.Hidden;
		if (KTInputManager.Instance != null && KTInputManager.Instance.IsMotionControlMode())
		{
			touched = tipZone.GetSelectable();
			GameObject holdable = touched == null && heldObject == null ? BodyGrabZone.GetComponent<OverlapSphereZone>().GetFloatingHoldableGO() : null;
			if (touched != null)
			{
				state = touched.GetHighlightType() == Highlightable.HighlightTypeEnum.Interaction ? TrackedControllerTip.TipStateEnum.Interactive : TrackedControllerTip.TipStateEnum.Selectable;
			}
			else if (holdable != null)
			{
				touched = holdable.GetComponent<Selectable>();
				state = TrackedControllerTip.TipStateEnum.Holdable;
			}
			else
			{
				state = TrackedControllerTip.TipStateEnum.Idle;
			}
		}

		if (touched != touchedSelectable)
		{
			if (touchedSelectable != null)
			{
				touchedSelectable.RemoveHighlight();
			}
			if (touched != null)
			{
				touched.AddHighlight();
			}
			touchedSelectable = touched;
		}
		if (state != tipState)
		{
			tip.ChangeTipState(state);
			tipState = state;
		}
	}
}
