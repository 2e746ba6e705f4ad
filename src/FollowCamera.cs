/*
 * Keeps the camera FollowDistance away from a ground-level orbit point on the followed transform's
 * forward heading. The orbit point eases toward the target's x/z position. Position, orbit origin
 * and rotation are all blended with per-frame amounts scaled to 60 fps. Nothing moves while the
 * platform disallows title screen follow.
 */
using Assets.Scripts.Platform;
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
	public Transform TransformToFollow;
	public float FollowDistance;
	public float PositionSlerpAmount = 0.03f;
	public float RotationSlerpAmount = 0.1f;
	protected Vector3 orbitOrigin;

	public void SetTransformToFollow(Transform t)
	{
		this.TransformToFollow = t;
		if (this.TransformToFollow != null)
		{
			// The orbit point sits at y = 0, so only the target's horizontal position matters.
			this.orbitOrigin = new Vector3(this.TransformToFollow.position.x, 0f, this.TransformToFollow.position.z);
			this.ResetOrbit();
		}
	}

	public void ResetOrbit()
	{
		base.transform.position = this.orbitOrigin + new Vector3(0f, 0f, this.FollowDistance);
		base.transform.rotation = Quaternion.identity;
	}

	public void LateUpdate()
	{
		if (this.TransformToFollow != null && AbstractPlatformUtil.Instance.AllowTitleScreenFollow())
		{
			// Zeroing the x and z components leaves a rotation about the vertical axis only. The
			// quaternion is no longer unit length, which is why the rotated vector is normalized
			// below.
			Quaternion targetHeading = Quaternion.LookRotation(this.TransformToFollow.forward);
			targetHeading.x = 0f;
			targetHeading.z = 0f;
			Vector3 targetGroundPosition = new Vector3(this.TransformToFollow.position.x, 0f, this.TransformToFollow.position.z);
			// Multiplying by deltaTime*60 gives the same per-frame amount at 60 fps: 0.03 per
			// frame at 60 fps and 0.06 per frame at 30 fps.
			this.orbitOrigin = Vector3.Lerp(this.orbitOrigin, targetGroundPosition, this.PositionSlerpAmount * Time.deltaTime * 60f);
			this.orbitOrigin.y = 0f;
			Vector3 desiredPosition = this.orbitOrigin + (targetHeading * new Vector3(0f, 0f, 1f)).normalized * this.FollowDistance;
			base.transform.position = Vector3.Slerp(base.transform.position, desiredPosition, this.PositionSlerpAmount * Time.deltaTime * 60f);
			Vector3 cameraGroundPosition = new Vector3(base.transform.position.x, 0f, base.transform.position.z);
			Vector3 targetFlatPosition = new Vector3(this.TransformToFollow.position.x, 0f, this.TransformToFollow.position.z);
			// Aims the camera along the horizontal direction from the target to the camera.
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation((cameraGroundPosition - targetFlatPosition).normalized), this.RotationSlerpAmount * Time.deltaTime * 60f);
			// Removes roll after the slerp and keeps pitch and yaw.
			base.transform.rotation = Quaternion.Euler(base.transform.rotation.eulerAngles.x, base.transform.rotation.eulerAngles.y, 0f);
		}
	}
}
