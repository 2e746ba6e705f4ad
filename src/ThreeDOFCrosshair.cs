/*
 * After the base crosshair updates, passes its position and whether it is in hit mode to the laser
 * pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Input;

public class ThreeDOFCrosshair : Crosshair
{
	public LaserPointer			LaserPointer;

	protected override void LateUpdate()
	{
		base.LateUpdate();

		LaserPointer.OnIntersectionUpdated(transform.position, currentRenderMode == CrosshairModeEnum.Hit);
	}
}
