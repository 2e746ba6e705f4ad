using System;
using UnityEngine;

/// <summary>
/// The mod kit's mark on an object the player can pick up. The game answers, through these
/// callbacks, what the hand holding it is doing.
/// </summary>
public class KMHoldable : MonoBehaviour
{
	public enum AxisEnum
	{
		Horizontal,
		Vertical
	}

	public enum ButtonEnum
	{
		Primary,
		Secondary
	}

	/// <summary>
	/// Where the object is held before the player, and its rotation there in Euler degrees.
	/// </summary>
	public Vector3 targetPosition;
	public Vector3 targetRotation;

	public Func<AxisEnum, float> OnGetAxisValue;
	public Func<ButtonEnum, bool> OnGetButton;
	public Func<Transform> OnGetAnchorTransform;
}
