/*
 * Oculus version of the VR device contract, backed by OVRManager and XRSettings. A headset counts
 * as present only when XR is enabled and OVRManager detects an HMD. Mirroring reads and writes
 * XRSettings.showDeviceView directly. Tracked controllers come from the KTOVRCameraRig's
 * TouchDevices, so the list stays empty until that rig has run LateInitialize with motion control
 * supported.
 */
using log4net;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.VR.Oculus {
  public class KTOVRDevice : AbstractVRDevice
  {
    protected static ILog logger = LogManager.GetLogger(typeof(KTOVRDevice));

    public override bool IsHMDPresent()
    {
        return UnityEngine.XR.XRSettings.enabled && OVRManager.isHmdPresent;
    }

    public override void RecenterGameCamera()
    {
      // Recentering also needs the platform to be in VR mode, so a non-VR session on an Oculus
      // build leaves the pose as it is.
      if (IsHMDPresent() && Platform.AbstractPlatformUtil.Instance.IsVRMode()) {
        OVRManager.display.RecenterPose();
      }
    }

    public override float GetDeviceResetOrientationTime()
    {
        // Oculus recenters fast
        return 0.1f;
    }

    public override float GetVolumeLevel()
    {
        return OVRManager.volumeLevel;
    }

    public override void SetMirrorDisplay(bool shouldMirror)
    {
        logger.InfoFormat("SetMirrorDisplay({0}) [showDeviceView currently {1}]", shouldMirror, UnityEngine.XR.XRSettings.showDeviceView);
        UnityEngine.XR.XRSettings.showDeviceView = shouldMirror;
    }

    public override bool IsMirrorDisplay()
    {
      return UnityEngine.XR.XRSettings.showDeviceView;
    }

    public override List<KTTrackedController> GetTrackedControllers()
    {
      var trackedControllers = new List<KTTrackedController>();
      var rig = GetCameraRig();

      if (rig != null && rig.TouchDevices != null)
      {
        // TouchDevices stays unset when motion control is unsupported or LateInitialize has not run.
        foreach (KTOculusTouchDevice device in rig.TouchDevices)
        {
          trackedControllers.Add(device.GetComponent<KTTrackedController>());
        }
      }

      return trackedControllers;
    }

    /// <summary>
    /// Prefers the rig under the scene manager's player controller; without a SceneManager it
    /// searches the whole scene, which returns null when no such rig exists.
    /// </summary>
    protected KTOVRCameraRig GetCameraRig()
    {
      if (SceneManager.Instance != null)
      {
        return SceneManager.Instance.PlayerController.GetComponentInChildren<KTOVRCameraRig>();
      }

      return Object.FindObjectOfType<KTOVRCameraRig>();
    }
  }
}
