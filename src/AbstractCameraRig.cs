using UnityEngine;

/// <summary>
/// The player's view: a fixed screen camera or a headset. The player controller holds one and
/// asks it for the camera, the head and what it can do (glance, zoom, camera moves for held
/// objects). The defaults here suit a headset, where the player's own head does the moving.
/// </summary>
public abstract class AbstractCameraRig : MonoBehaviour
{
	/// <summary>
	/// Height added to the rig in game (not in the menu) for a seated headset. The rooms already
	/// put the view at a seated player's eye height, so no change is needed.
	/// </summary>
	protected const float SEATED_OFFSET = 0f;

	public virtual void Initialize()
	{
	}

	/// <summary>
	/// Runs once the input manager has the player controller, for set-up that needs it.
	/// </summary>
	public virtual void LateInitialize()
	{
	}

	public abstract Vector3 GetForward();

	public abstract Transform GetActiveCenterTransform();

	public abstract Camera GetMainCamera();

	public abstract MirroredDisplayOverlay GetMirroredDisplayOverlay();

	/// <summary>
	/// Where the viewer's head sits relative to the player position.
	/// </summary>
	public virtual Vector3 GetOffset()
	{
		return Vector3.zero;
	}

	public virtual void PositionUpdated(bool isMenu)
	{
	}

	/// <summary>
	/// Gaze follows the head.
	/// </summary>
	public virtual void AddGazeControls(GazeControls gazeControls)
	{
		gazeControls.transform.parent = GetActiveCenterTransform();
		gazeControls.transform.localPosition = Vector3.zero;
		gazeControls.transform.localRotation = Quaternion.identity;
	}

	public virtual void AddThreeDOFControls(ThreeDOFControls threeDOFControls)
	{
		threeDOFControls.transform.parent = transform;
		threeDOFControls.transform.localPosition = Vector3.zero;
		threeDOFControls.transform.localRotation = Quaternion.identity;
	}

	public virtual void Reset()
	{
	}

	public virtual bool SupportsCameraGlance()
	{
		return false;
	}

	/// <summary>
	/// Glance by the given amounts, each from -1 to 1.
	/// </summary>
	public virtual void Rotate(float horizontalValue, float verticalValue)
	{
	}

	public virtual void MoveToHoldableTarget(HoldableTarget holdableTarget)
	{
	}

	public virtual void MoveToDefault()
	{
	}

	public virtual void SetZoomLevel(float zoom, bool fastZoom)
	{
	}

	public virtual float GetZoomLevel()
	{
		return 0f;
	}

	public virtual bool IsZooming()
	{
		return false;
	}

	public virtual void EnableOrthogonalCamera(bool enable)
	{
	}
}
