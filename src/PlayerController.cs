using Assets.Scripts.Menu.ControlsTutorial;
using log4net;
using UnityEngine;

/// <summary>
/// The player in the room: carries the camera rig and the target that held objects float in front
/// of, and passes camera requests on to the rig.
/// </summary>
public class PlayerController : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger(typeof(PlayerController));

	/// <summary>
	/// Held objects float in front of this. It rides on the rig's head, so it follows the view.
	/// </summary>
	public HoldableTarget FloatingHoldableTargetTransform;

	/// <summary>
	/// Seconds a non-immediate SetPosition takes to move the player.
	/// </summary>
	public float MoveTime = 0.5f;

	public float RecenterFadeTime = 0.25f;

	public AbstractCameraRig CameraRig { get; protected set; }

	public TutorialController TutorialController { get; set; }

	/// <summary>
	/// The pad's orientation relative to the last reset, on pads that sense motion.
	/// </summary>
	public Quaternion InspectRotation { get; protected set; }

	public bool IsInspectRotationReady { get; protected set; }

	/// <summary>
	/// The platform creates the player once, at the start; it and its rig live through every scene.
	/// </summary>
	protected void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The rig is parented under the player and initialized; the holdable target moves onto its
	/// head, keeping its local pose.
	/// </summary>
	public void SetCameraRig(AbstractCameraRig cameraRig)
	{
		CameraRig = cameraRig;
		CameraRig.transform.SetParent(transform, false);
		CameraRig.Initialize();
		FloatingHoldableTargetTransform.transform.SetParent(CameraRig.GetActiveCenterTransform(), false);
	}

	public void SetPosition(Vector3 position, bool isImmediate)
	{
		Vector3 target = position + CameraRig.GetOffset();
		LeanTween.cancel(gameObject);
		if (isImmediate)
		{
			transform.position = target;
		}
		else
		{
			LeanTween.move(gameObject, target, MoveTime).setEase(LeanTweenType.easeInOutSine);
		}
		CameraRig.PositionUpdated(false);
	}

	public Transform GetActiveCenterTransform()
	{
		return CameraRig.GetActiveCenterTransform();
	}

	public Camera GetMainCamera()
	{
		return CameraRig.GetMainCamera();
	}

	public void MoveCameraToHoldableTarget(HoldableTarget holdableTarget)
	{
		CameraRig.MoveToHoldableTarget(holdableTarget);
	}

	public void MoveCameraToDefault()
	{
		CameraRig.MoveToDefault();
	}

	public void RotateCamera(float horizontalValue, float verticalValue)
	{
		CameraRig.Rotate(horizontalValue, verticalValue);
	}

	/// <summary>
	/// Makes the current pad orientation the neutral one and returns it.
	/// </summary>
	public Quaternion ResetInspectRotation()
	{
		IsInspectRotationReady = true;
		return InspectRotation;
	}

	/// <summary>
	/// Fades to black, makes the headset's current pose the forward one, and fades back in.
	/// </summary>
	public void FadeAndRecenterCamera()
	{
		ScreenFaderUtil.CosmeticFader.FadeToBlack(RecenterFadeTime, true, () =>
		{
			UnityEngine.XR.InputTracking.Recenter();
			ScreenFaderUtil.CosmeticFader.FadeIn(Color.black, RecenterFadeTime, false, null);
		});
	}
}
