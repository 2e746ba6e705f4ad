using BombGame;
using UnityEngine;

/// <summary>
/// A knob that points up, right, down or left; each press turns it a quarter clockwise.
/// </summary>
public class PointingKnob : InteractiveObject
{
	protected static readonly Direction[] CLOCKWISE = new Direction[] { Direction.Up, Direction.Right, Direction.Down, Direction.Left };

	protected int rotationIndex;
	protected bool interactionEnabled = true;

	public Direction CurrentRotation
	{
		get { return CLOCKWISE[rotationIndex]; }
	}

	public override void Interact()
	{
		if (!interactionEnabled)
		{
			return;
		}
		base.Interact();
		RotateRight();
		InvokeOnInteractComplete();
	}

	/// <summary>
	/// With interaction off (the touch UI turns it instead) the knob is not selectable.
	/// </summary>
	public void EnableInteraction(bool enable)
	{
		interactionEnabled = enable;
		Selectable selectable = GetComponent<Selectable>();
		if (selectable != null)
		{
			selectable.enabled = enable;
		}
	}

	public void RotateLeft()
	{
		Turn(CLOCKWISE.Length - 1);
	}

	public void RotateRight()
	{
		Turn(1);
	}

	protected void Turn(int quarters)
	{
		rotationIndex = (rotationIndex + quarters) % CLOCKWISE.Length;
		transform.localRotation = Quaternion.Euler(0f, Constants.EulerAngleFromRotation(CurrentRotation), 0f);
	}
}
