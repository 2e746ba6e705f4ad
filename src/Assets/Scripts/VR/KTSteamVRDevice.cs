/*
 * Answers the VR layer's device queries through Unity XR. The headset counts as present only when
 * XR is enabled and a device reports itself present. The desktop mirror is the XR device view
 * setting. The controllers are the ones found on the SteamVR rig in the scene.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.VR
{
    /// <summary>
    /// SteamVR (OpenVR) headset wrapper built on Unity XR: the tracked controllers are the ones on
    /// the player's SteamVR rig.
    /// </summary>
    public class KTSteamVRDevice : AbstractVRDevice
    {
        public override bool IsHMDPresent()
        {
            return UnityEngine.XR.XRSettings.enabled && UnityEngine.XR.XRDevice.isPresent;
        }

        public override void RecenterGameCamera()
        {
            // Recentering is skipped when there is no headset or when the platform is not in VR
            // mode.
            if (IsHMDPresent() && Platform.AbstractPlatformUtil.Instance.IsVRMode())
            {
                UnityEngine.XR.InputTracking.Recenter();
            }
        }

        public override float GetDeviceResetOrientationTime()
        {
            return 0.1f;
        }

        public override void SetMirrorDisplay(bool shouldMirror)
        {
            UnityEngine.XR.XRSettings.showDeviceView = shouldMirror;
        }

        public override bool IsMirrorDisplay()
        {
            return UnityEngine.XR.XRSettings.showDeviceView;
        }

        public override List<KTTrackedController> GetTrackedControllers()
        {
            List<KTTrackedController> trackedControllers = new List<KTTrackedController>();
            KTSteamVRCameraRig rig = Object.FindObjectOfType<KTSteamVRCameraRig>();
            // With no rig in the scene the list comes back empty rather than null.
            if (rig != null)
            {
                trackedControllers.AddRange(rig.GetComponentsInChildren<KTTrackedController>());
            }
            return trackedControllers;
        }
    }
}
