using Assets.Scripts.Input;
using UnityEngine;

/// <summary>
/// The controls tutorial as played with the hands: the steps are the gamepad tutorial's. A bomb
/// hanging on a hand by its joint is the bomb in hand, taking it counts as the interaction a step
/// waits for, and it is turned over when the hand holding it has turned a quarter turn since it
/// took it.
/// </summary>
public class MotionControlsTutorialScreen : ControlsTutorialScreen
{
	protected float RotateAngleThreshold = 90f;

	protected Quaternion heldStartRotation;

	/// <summary>
	/// The last bomb whose hit areas were switched on for the hands.
	/// </summary>
	protected Selectable reachableBomb;

	protected override void Update()
	{
		base.Update();
		// A bomb's hit areas are made on its first frame: the hands reach the first bomb once the
		// tutorial has started, and the second once it has been brought in.
		Selectable newestBomb = Bomb2.SelectableArea != null ? Bomb2 : Bomb1;
		if (hasStarted && reachableBomb != newestBomb && KTInputManager.Instance.IsMotionControlMode())
		{
			KTInputManager.Instance.SelectableManager.EnableMotionControls();
			reachableBomb = newestBomb;
		}
	}

	protected override FloatingHoldable GetHeldHoldable()
	{
		Selectable held = GetHoldingHand(Bomb1) != null ? Bomb1 : GetHoldingHand(Bomb2) != null ? Bomb2 : null;
		return held != null ? held.GetComponent<FloatingHoldable>() : null;
	}

	protected override void OnHeld(FloatingHoldable holdable)
	{
		heldStartRotation = GetHoldingHand(holdable).rotation;
		Selectable selectable = holdable.GetComponent<Selectable>();
		if (selectable.OnInteract != null)
		{
			selectable.OnInteract();
		}
	}

	protected override bool HasTurnedOver()
	{
		return Quaternion.Angle(heldStartRotation, GetHoldingHand(rotateHoldable).rotation) >= RotateAngleThreshold;
	}

	protected static Transform GetHoldingHand(Component bomb)
	{
		FixedJoint joint = bomb.GetComponent<FixedJoint>();
		return joint != null && joint.connectedBody != null ? joint.connectedBody.transform : null;
	}
}
