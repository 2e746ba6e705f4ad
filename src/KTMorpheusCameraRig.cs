/*
 * Camera rig that finds its VR camera among its children during Initialize.
 * GetActiveCenterTransform and GetMainCamera both depend on that camera, so Initialize must run
 * before either is called.
 */
using UnityEngine;

public class KTMorpheusCameraRig : AbstractCameraRig
{
    public MirroredDisplayOverlay MirroredDisplayOverlay;

    protected Camera vrCamera;

    public override void Initialize()
    {
        base.Initialize();

        vrCamera = GetComponentInChildren<Camera>();
    }

    public override Vector3 GetForward()
    {
        return Vector3.forward;
    }

    public override Transform GetActiveCenterTransform()
    {
        return vrCamera.transform;
    }

    public override Camera GetMainCamera()
    {
        return vrCamera;
    }
    
    public override MirroredDisplayOverlay GetMirroredDisplayOverlay()
    {
        return MirroredDisplayOverlay;
    }
}
