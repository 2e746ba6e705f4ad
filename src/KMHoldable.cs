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

	public Func<AxisEnum, float> OnGetAxisValue;
	public Func<ButtonEnum, bool> OnGetButton;
	public Func<Transform> OnGetAnchorTransform;
}
