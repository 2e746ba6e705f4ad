using UnityEngine;
using Assets.Scripts.Platform;
using Assets.Scripts.Input;
using System.Collections.Generic;

/// <summary>
/// Oculus rig. On motion-control platforms it spawns the Touch controller models that match the
/// headset type.
/// </summary>
public class KTOVRCameraRig : AbstractCameraRig
{
    public OVRCameraRig OVRCameraRig;
    public MirroredDisplayOverlay MirroredDisplayOverlay;

    public List<KTOculusTouchDevice> TouchDevices { get; protected set; }

    protected bool controllersInitialized = false;

    /// <summary>
    /// Sets the config flags for occlusion geometry.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        // Occlusion mesh masks the lens-hidden pixels so they are not shaded.
        OVRPlugin.occlusionMesh = true;
    }

    public override void LateInitialize()
    {
        // The flag makes this run at most once, even when motion control is unsupported.
        if (!controllersInitialized)
        {
            // Initializing the motion controls fails unless we wait until OVR is initialized first, so we do that as the last step of the manager Awake call
            if (AbstractPlatformUtil.Instance.IsControlTypeSupported(ControlType.Motion))
            {
                GameObject leftController;
                GameObject rightController;
                // Each branch instantiates prefabs under the hand anchors. A missing prefab or one
                // without KTOculusTouchDevice gives null entries in TouchDevices.
                switch (OVRPlugin.GetSystemHeadsetType()) {
                    case OVRPlugin.SystemHeadset.Rift_S:
                    case OVRPlugin.SystemHeadset.Oculus_Link_Quest:
                    case OVRPlugin.SystemHeadset.Oculus_Quest:
                        leftController = Instantiate(UnityEngine.Resources.Load("Oculus/Prefabs/LeftQuestController"), OVRCameraRig.leftHandAnchor) as GameObject;
                        rightController = Instantiate(UnityEngine.Resources.Load("Oculus/Prefabs/RightQuestController"), OVRCameraRig.rightHandAnchor) as GameObject;
                        break;
                    case OVRPlugin.SystemHeadset.Placeholder_9: // This is Quest 2
                        leftController = Instantiate(UnityEngine.Resources.Load("Oculus/Prefabs/LeftQuest2Controller"), OVRCameraRig.leftHandAnchor) as GameObject;
                        rightController = Instantiate(UnityEngine.Resources.Load("Oculus/Prefabs/RightQuest2Controller"), OVRCameraRig.rightHandAnchor) as GameObject;
                        break;
                    default: // This is Rift CV1
                        leftController = Instantiate(UnityEngine.Resources.Load("PC/Prefabs/LeftTouchController"), OVRCameraRig.leftHandAnchor) as GameObject;
                        rightController = Instantiate(UnityEngine.Resources.Load("PC/Prefabs/RightTouchController"), OVRCameraRig.rightHandAnchor) as GameObject;
                        break;
                }
                // TouchDevices stays null when motion control is unsupported. Readers such as
                // KTOVRDevice.GetTrackedControllers must allow for that.
                TouchDevices = new List<KTOculusTouchDevice>();
                TouchDevices.Add(leftController.GetComponent<KTOculusTouchDevice>());
                TouchDevices.Add(rightController.GetComponent<KTOculusTouchDevice>());
                // Left is always at index 0 and right at index 1.
                KTInputManager.Instance.MotionControls.UpdateControllerList();
            }
            controllersInitialized = true;
        }
    }

    public override Vector3 GetForward()
    {
        // Full head orientation, so pitch and roll are included, unlike the fixed Vector3.forward
        // of the other rigs.
        return OVRCameraRig.centerEyeAnchor.rotation * Vector3.forward;
    }

    public override Transform GetActiveCenterTransform()
    {
        return OVRCameraRig.centerEyeAnchor.transform;
    }

    public override Camera GetMainCamera()
    {
        // Relies on the rig's eye camera being tagged MainCamera. Camera.main is null otherwise.
        return Camera.main;
    }
    
    public override MirroredDisplayOverlay GetMirroredDisplayOverlay()
    {
        return MirroredDisplayOverlay;
    }

    /// <summary>
    /// Adjusts the vertical position of the camera rig.
    /// </summary>
    /// <param name="isMenu">Whether we're currently in the seated room menu.</param>
    public override void PositionUpdated(bool isMenu)
    {
        float height = 0;

        if (KTInputManager.Instance != null && KTInputManager.Instance.IsMotionControlMode())
        {
            // In motion control mode, we cannot use an offset because we need the controllers in
            // world space relative to the VR view. Instead, we change the tracking origin of the
            // headset and the controllers to put them at the position of the player seat.
            OVRManager.instance.trackingOriginType = OVRManager.TrackingOrigin.FloorLevel;

            // With a floor-level origin, -1.265 lowers the rig for the menu. In-game height stays
            // 0.
            height = isMenu ? -1.265f : 0;
        }
        else
        {
            // In other platforms and controlles, we adjust the tracking origin of the camera rig by subtracting the
            // height of the player seat from the height of the headset, so that we can reuse the room origin across
            // multiple scenes without scaling individual scenes.
            height = isMenu ? 0 : SEATED_OFFSET;
        }

        transform.localPosition = new Vector3(transform.localPosition.x, height, transform.localPosition.z);
    }

    public override void AddThreeDOFControls(ThreeDOFControls threeDOFControls)
    {
        // GearVR can only have one controller and uses the standard Oculus Touch.
        // Daydream has two controllers, which we use instead of the Oculus Touch for Daydream builds.

        if (OVRInput.GetActiveController() == OVRInput.Controller.LTrackedRemote)
        {
            threeDOFControls.gameObject.transform.parent = OVRCameraRig.leftHandAnchor;
        }
        else
        {
            threeDOFControls.gameObject.transform.parent = OVRCameraRig.rightHandAnchor;
        }

        threeDOFControls.gameObject.transform.localPosition = Vector3.zero;
        threeDOFControls.gameObject.transform.localRotation = Quaternion.identity;

        // GearVR controls also need both anchors so they can move between hands later.
        if (threeDOFControls is GearVRThreeDOFControls)
        {
            var gearControls = threeDOFControls as GearVRThreeDOFControls;
            gearControls.LeftHandParent = OVRCameraRig.leftHandAnchor;
            gearControls.RightHandParent = OVRCameraRig.rightHandAnchor;
        }
    }

    public override Vector3 GetOffset()
    {
        // Use this to get the real position of the VR head in scenes positioned on an eye level for non-VR player.
        Vector3 playerOffset = Vector3.zero;

        // Mobile VR offset
        if (AbstractPlatformUtil.Instance.PlatformSubtype == AbstractPlatformUtil.PlatformSubtypeEnum.GearVR || 
            AbstractPlatformUtil.Instance.PlatformSubtype == AbstractPlatformUtil.PlatformSubtypeEnum.OculusGo) {
          // Mobile Oculus headsets shift the head 0.088 back along z, like Daydream in
          // AndroidVRCameraRig.
          playerOffset = new Vector3(0.0f, 0.0f, -.088f);
        }

        Debug.LogFormat("PlatformSubtype is {0}. Using camera rig offset: ({1}, {2}, {3})",
            AbstractPlatformUtil.Instance.PlatformSubtype, playerOffset.x, playerOffset.y, playerOffset.z);

        return playerOffset;
    }
}
