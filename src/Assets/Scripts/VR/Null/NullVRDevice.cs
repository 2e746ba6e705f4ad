/*
 * The factory returns this device when XR is disabled or the loaded device is neither Oculus nor
 * OpenVR. It reports no headset, zero volume and no mirroring, and ignores recenter requests.
 */
using log4net;

namespace Assets.Scripts.VR.Null {
  public class NullVRDevice : AbstractVRDevice
  {
    public override bool IsHMDPresent()
    {
        return false;
    }

    public override void RecenterGameCamera() { }

    public override float GetDeviceResetOrientationTime()
    {
        return 0.1f;
    }

    public override float GetVolumeLevel() { return 0; }

    public override void SetMirrorDisplay(bool shouldMirror) { }

    public override bool IsMirrorDisplay() { return false; }
  }
}
