using UnityEngine;

/// <summary>
/// Settings to make an Holdable target size-agnostic.
/// </summary>
[CreateAssetMenu(fileName = "HoldableTargetSettings", menuName = "Holdable Target Settings")]
public class HoldableTargetSettings : ScriptableObject 
{
	/// <summary>
	/// Added to the target's original local position when the control type is Touch.
	/// </summary>
	public Vector3 PositionOffset;
}
