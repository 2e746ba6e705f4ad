/*
 * Android version of the VR device contract: it always reports a headset present, ignores recenter
 * and mirror requests, and reads the mirroring state from XRSettings.showDeviceView.
 */
using UnityEngine;

namespace Assets.Scripts.VR
{
    public class AndroidVRDevice : AbstractVRDevice
    {
        public override bool IsHMDPresent()
        {
            return true;
        }

        public override void RecenterGameCamera() { }

        public override float GetDeviceResetOrientationTime()
        {
            return 0.1f;
        }

        public override void SetMirrorDisplay(bool shouldMirror)
        {
        }

        public override bool IsMirrorDisplay()
        {
            return UnityEngine.XR.XRSettings.showDeviceView;
        }
    }
}
