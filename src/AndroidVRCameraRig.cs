using Assets.Scripts.Platform;
using UnityEngine;

public class AndroidVRCameraRig : AbstractCameraRig
{
    public GameObject CameraObject;
    public MirroredDisplayOverlay MirroredDisplayOverlay;

    /// <summary>
    /// The reference is kept only for this rig. Parenting happens in AddGazeControls.
    /// </summary>
    private GazeControls gazeControls;

    public override void Initialize()
    {
        // A scale of 1.0 renders eye textures at the device's default resolution.
        UnityEngine.XR.XRSettings.eyeTextureResolutionScale = 1.0f;
        // Stops the phone screen from dimming while the headset is worn and no touches arrive.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public override Vector3 GetForward()
    {
        return Vector3.forward;
    }

    public override Transform GetActiveCenterTransform()
    {
        return CameraObject.transform;
    }

    public override Camera GetMainCamera()
    {
        return CameraObject.GetComponent<Camera>();
    }
    
    public override MirroredDisplayOverlay GetMirroredDisplayOverlay()
    {
        return MirroredDisplayOverlay;
    }

    public void ResetOrigin()
    {
    }

    public override void AddGazeControls(GazeControls gazeControls)
    {
        this.gazeControls = gazeControls;
        // The gaze controls can't be parented to the head because the head transform has scale and messes up the input raycast radius.
        // The style is more to emulate a ray being emitted rather than a cursor... raycast with radius doesn't work that way.
        gazeControls.gameObject.transform.parent = transform;
        // Zero local position and rotation put the ray origin exactly at the rig root.
        gazeControls.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        gazeControls.gameObject.transform.localRotation = Quaternion.identity;
    }

    public override Vector3 GetOffset()
    {
        if (AbstractPlatformUtil.Instance.PlatformSubtype == AbstractPlatformUtil.PlatformSubtypeEnum.Daydream)
        {
            // Daydream shifts the head 0.088 units back along z. This matches the GearVR/Go offset
            // in KTOVRCameraRig.
            return new Vector3(0.0f, 0.0f, -.088f);
        }

        // GearVr and non-VR are the same
        return Vector3.zero;
    }
}
