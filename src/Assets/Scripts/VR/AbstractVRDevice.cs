using log4net;
using System;
using System.Collections.Generic;
using Assets.Scripts.VR.Null;
using Assets.Scripts.VR.Oculus;


namespace Assets.Scripts.VR {
  /// <summary>
  /// Base for the headset wrappers. Callers reach the one in use through Instance, which picks the
  /// subclass from the XR device loaded at first access.
  /// </summary>
  public abstract class AbstractVRDevice
  {
    public enum VRDeviceType {
      Oculus,
      OpenVR,
      Morpheus,
      Null,
    }

    protected static AbstractVRDevice instance;

    /// <summary>
    /// The singleton instance of the AbstractVRDevice.
    /// </summary>
    public static AbstractVRDevice Instance
    {
      get
      {
        // The device is chosen once, on first access. If XR is enabled or a different device is
        // loaded later, the cached instance is still returned.
        if (instance == null)
        {
          instance = CreateVRDevice();
        }
        return instance;
      }
    }

    public Action OnRecenterGameCamera;

    /// <summary>
    /// Gets the current device type if XR is enabled, otherwise VRDeviceType.Null.
    /// </summary>
    /// <returns>VRDeviceType.Null, VRDeviceType.Oculus, or VRDeviceType.OpenVR.</returns>
    public static VRDeviceType GetCurrentDeviceType()
    {
      if (!UnityEngine.XR.XRSettings.enabled)
      {
        return VRDeviceType.Null;
      }

      // The name is compared in lower case, so any capitalisation of "Oculus" or "OpenVR" matches.
      // Any other name, including an empty one, maps to Null.
      switch (UnityEngine.XR.XRSettings.loadedDeviceName.ToLowerInvariant())
      {
        case "oculus":
          return VRDeviceType.Oculus;
        case "openvr":
          return VRDeviceType.OpenVR;
        default:
          return VRDeviceType.Null;
      }
    }

    /// <summary>
    /// Factory method that looks at GetCurrentDeviceType() and instantiates the appropriate VR device.
    /// </summary>
    /// <returns>KTOVRDevice, KTSteamVRDevice, or NullVRDevice, whichever is most appropriate.</returns>
    protected static AbstractVRDevice CreateVRDevice()
    {
      if (!UnityEngine.XR.XRSettings.enabled)
      {
        // XR is disabled, so no HMD
        return new NullVRDevice();
      }
      // OpenVR maps to KTSteamVRDevice. Morpheus is never returned by GetCurrentDeviceType, so it
      // also falls to NullVRDevice here.
      switch (GetCurrentDeviceType())
      {
        case VRDeviceType.Oculus:
          return new KTOVRDevice();
        case VRDeviceType.OpenVR:
          return new KTSteamVRDevice();
        default:
          //Also includes VRDeviceType.Null which is when no HMD is present... want NullVRDevice
          return new NullVRDevice();
      }
    }

    /// <summary>
    /// Returns whether or not a VR HMD is currently connected.
    /// </summary>
    /// <returns>Whether a usable HMD is present.</returns>
    public abstract bool IsHMDPresent();

    /// <summary>
    /// Resets the VR headset position/orientation.
    /// </summary>
    public abstract void RecenterGameCamera();

    /// <summary>
    /// Returns the amount of time it takes for the tracking device position/orientation to snap into place.
    /// </summary>
    /// <returns></returns>
    public abstract float GetDeviceResetOrientationTime();

    /// <summary>
    /// The volume of the VR headset, with values from [0, 1].
    /// </summary>
    /// <returns></returns>
    public virtual float GetVolumeLevel() { return 0; }

    /// <summary>
    /// Toggles the display mirroring.
    /// </summary>
    /// <param name="shouldMirror">Whether to mirror or not.</param>
    public virtual void SetMirrorDisplay(bool shouldMirror) { }
    public virtual bool IsMirrorDisplay() { return false; }

    /// <summary>
    /// A new empty list is returned on each call, so callers may keep or change it.
    /// </summary>
    public virtual List<KTTrackedController> GetTrackedControllers() { return new List<KTTrackedController>(); }
  }
}
