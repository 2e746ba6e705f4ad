using Assets.Scripts.Platform;
using Assets.Scripts.Utility;
using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// Non-headset view. It follows the room's camera animator, allows a limited glance, and zooms
/// along the animator's forward axis.
/// </summary>
public class FixedCameraRig : AbstractCameraRig
{
    /// <summary>
    /// Orthogonal camera used in non-VR (fixed camera / mobile)
    /// </summary>
    public Camera NonVROrthoCameraPrefab;

    /// <summary>
    /// Camera used for center of VR view (and non-VR)
    /// </summary>
    public Camera CenterCamera;

    public float MaxRotationDegrees = 45.0f;
    public Transform YawControl;
    public Transform PitchControl;

    private Animator CameraAnimator;
    public bool AllowGlance = true;

    private Camera nonVROrthoCamera;

    public Coroutine ZoomResetDelay;
    float zoomSpeed = 4.0f;
    public float FastZoomSpeed = 8.0f;
    public float NormalZoomSpeed = 4.0f;

    float zoomLevel = 0.0f;
    float zoomTarget = 0.0f;
    bool isZooming = false;
    const float percentZoomTimeToComplete = 0.9f; // Display "approximately at zoom" if we're this close to getting the time to zoom.
    public Transform AnimationRotationControl;

    public override void Initialize() {
      base.Initialize();

      CenterCamera.GetComponent<Camera>().enabled = true;

      // The ortho camera is created once per rig and outlives scenes. OnDestroy destroys it.
      nonVROrthoCamera = Instantiate(NonVROrthoCameraPrefab, Vector3.zero, Quaternion.identity);

      // Have to decrement the z-value to ensure that the orthographic camera vis-a-vis the clipping pane is
      // not right on top of the main camera. Could set an offset, but that's just one more element
      // to have to keep track of and maintain.
      nonVROrthoCamera.transform.localScale = Vector3.one;
      // Example: with nearClipPlane 0.3 the camera sits at z = -0.4, so its near plane lands 0.1
      // in front of the origin.
      nonVROrthoCamera.transform.localPosition = new Vector3(0f, 0f, -1f * nonVROrthoCamera.nearClipPlane - 0.1f);

      //"A Unity object is considered null once it has been destroyed, but you still have a managed reference to it."
      //Move the orthoCamera, so that we can still reference it accross scenes without having to create a new one.
      DontDestroyOnLoad(nonVROrthoCamera.gameObject);

      //Turn off the orthogonal camera as it might be disabled while the nonvrCamera is active and then enabled afterwards (Example: EnterRoomState being active when EndRoomState occurs.)
      nonVROrthoCamera.gameObject.SetActive(gameObject.activeInHierarchy);
    }

    public override Vector3 GetForward()
    {
        return CenterCamera.transform.forward;
    }

    public override Transform GetActiveCenterTransform() {
      return CenterCamera.transform;
    }

    public override Camera GetMainCamera()
    {
        return CenterCamera;
    }

    void OnEnable() {
        // OnEnable and OnDisable toggle the ortho camera only when the platform does not manage
        // it. When it does, EnableOrthogonalCamera owns the toggle.
        if (nonVROrthoCamera != null && !AbstractPlatformUtil.Instance.ShouldDisableOrthogonalCamera()) {
            nonVROrthoCamera.gameObject.SetActive(true);
        }
        // Resumes a zoom that was cancelled by OnDisable before it reached its target.
        float resumeTarget = zoomTarget;
        zoomTarget = zoomLevel;
        SetZoomLevel(resumeTarget, zoomSpeed == FastZoomSpeed);
    }

    void OnDisable() {
        if (nonVROrthoCamera != null && !AbstractPlatformUtil.Instance.ShouldDisableOrthogonalCamera())
        {
            nonVROrthoCamera.gameObject.SetActive(false);
        }
        // Cancels any running zoom tween so it does not keep writing zoomLevel while the rig is
        // disabled.
        LeanTween.cancel(gameObject);
        isZooming = false;
    }

    void Update()
    {
      Debug.DrawRay(transform.position, transform.forward);

      // Each frame the rig is placed on the room's animator and pushed zoomLevel units along its
      // forward axis. Example: zoomLevel 2 puts it 2 units ahead.
      if( SceneManager.Instance != null && SceneManager.Instance.CurrentRoom != null &&
          SceneManager.Instance.CurrentRoom.CameraAnimator != null ) {
        CameraAnimator = SceneManager.Instance.CurrentRoom.CameraAnimator.GetComponent<Animator>();
        transform.position = (SceneManager.Instance.CurrentRoom.CameraAnimator.transform.position +
          SceneManager.Instance.CurrentRoom.CameraAnimator.transform.forward * zoomLevel);
        AnimationRotationControl.localRotation = SceneManager.Instance.CurrentRoom.CameraAnimator.transform.localRotation;
      }
    }

    public override void Reset() {
      LeanTween.cancel(gameObject);
      CameraAnimator = null;
      transform.position = Vector3.zero;
      AnimationRotationControl.localRotation = Quaternion.identity;
      zoomLevel = 0.0f;
      zoomTarget = 0.0f;
    }

    public override bool SupportsCameraGlance() {
      return AllowGlance;
    }

    public override void Rotate(float horizontalValue, float verticalValue) {
      base.Rotate(horizontalValue, verticalValue);

      if (AllowGlance) {
        // Inputs are expected in [-1, 1]. With MaxRotationDegrees 45, an input of 0.5 yaws 22.5
        // degrees. Values outside the range are not clamped.
        YawControl.localRotation = Quaternion.Euler(0, MaxRotationDegrees * horizontalValue, 0);
        PitchControl.localRotation = Quaternion.Euler(MaxRotationDegrees * verticalValue, 0, 0);
      }
    }

    // Called by scripts when the hand holds or holds an item (the hand is not a part of the seat anymore!)
    public override void MoveToHoldableTarget( HoldableTarget hTarget ) {
      if( CameraAnimator != null && CameraAnimator.gameObject.activeInHierarchy ) {
        // "Holdable" selects the animator state. 0 is the default pose, used by MoveToDefault.
        CameraAnimator.SetInteger( "Holdable", hTarget.AnimationIndex );
      }
    }

    public override void MoveToDefault() {
      if( CameraAnimator != null && CameraAnimator.gameObject.activeInHierarchy ) {
        CameraAnimator.SetInteger( "Holdable", 0 );
      }
    }

    protected void OnDestroy() {
      if( nonVROrthoCamera != null ) {
        Destroy( nonVROrthoCamera.gameObject );
      }
    }

    public override void SetZoomLevel(float zoom, bool fastZoom)
    {
        // A request equal to the current target is ignored, so it never restarts the tween or the
        // zooming flag.
        if (!Mathf.Approximately(zoom - zoomTarget, 0))
        {
            zoomTarget = zoom;
            zoomSpeed = fastZoom ? FastZoomSpeed : NormalZoomSpeed;
            isZooming = true;

            if (ZoomResetDelay != null)
            {
                StopCoroutine(ZoomResetDelay);
            }
            // Duration is distance over speed. Example: moving from 0 to 2 at speed 4 takes 0.5 s,
            // and isZooming clears at 0.45 s.
            var time = (Mathf.Abs(zoomTarget - zoomLevel) / zoomSpeed);
            // Cancelling first ensures only one tween writes zoomLevel. It also cancels any other
            // LeanTween on this GameObject.
            LeanTween.cancel(gameObject);
            LeanTween.value(gameObject, (float val) => { zoomLevel = val; }, zoomLevel, zoomTarget, time).setEase(LeanTweenType.easeInOutCubic);
            ZoomResetDelay = StartCoroutine(Util.PerformDelegateAfterDelayRoutine(time * percentZoomTimeToComplete, () => { isZooming = false; }));
        }
    }

    public override float GetZoomLevel()
    {
        // Returns the target, not the current animated level, so callers see the destination
        // immediately.
        return zoomTarget;
    }

    public override bool IsZooming()
    {
        return isZooming;
    }

    public override MirroredDisplayOverlay GetMirroredDisplayOverlay()
    {
        return null;
    }

    public override void EnableOrthogonalCamera(bool enable)
    {
        // Only acts on platforms that disable the ortho camera. Elsewhere OnEnable and OnDisable
        // control it.
        if (nonVROrthoCamera != null && AbstractPlatformUtil.Instance.ShouldDisableOrthogonalCamera())
        {
            nonVROrthoCamera.gameObject.SetActive(enable);
        }
    }
}
