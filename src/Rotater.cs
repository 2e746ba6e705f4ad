using BombGame;
using UnityEngine;

/// <summary>
/// Turns its object about the up axis to face a direction (None is unturned).
/// </summary>
public class Rotater : MonoBehaviour
{
	protected Direction targetRotation = Direction.Up;

	public Direction TargetRotation
	{
		get { return targetRotation; }
		set
		{
			targetRotation = value;
			transform.localRotation = Quaternion.Euler(0f, Constants.EulerAngleFromRotation(value), 0f);
		}
	}
}
