/*
 * Supplies PC platform behaviour: it sets vsync and parses command-line arguments at start-up,
 * builds the player controller with a camera rig chosen from the loaded XR device, and answers
 * capability queries. VR mode comes from IsVRMode, which combines the player setting with live XR
 * state. Several queries, such as mouse versus motion control and skipping the title screen,
 * follow it, so they change once CreatePlayerController turns XR off. Other queries follow
 * KTInputManager's motion-control mode instead, read at each call.
 */
using System;
using UnityEngine;
using UnityEngine.XR;
using Assets.Scripts.Input;
using Assets.Scripts.Settings;
using Assets.Scripts.VR;
using log4net;
using Valve.VR;

namespace Assets.Scripts.Platform.PC
{
    public class PCPlatformUtil : AbstractPlatformUtil
    {

		protected readonly ILog logger = LogManager.GetLogger(typeof (PCPlatformUtil));

		public PCPlatformUtil() : base()
        {
        }

		/// <summary>
		/// The vsync count comes straight from player settings, for example 0 turns it off and 1
		/// syncs to every refresh; the command line is then parsed before base.Initialize runs.
		/// </summary>
		public override void Initialize()
		{
			QualitySettings.vSyncCount = PlayerSettingsManager.Instance.PlayerSettings.VSync;

			Common.CommonPlatformHelper.ParseCommandLineArgs();

			base.Initialize();
		}


		public override bool IsVRMode()
		{
			// All four checks must pass, and the && chain stops early, so the HMD query on
			// AbstractVRDevice runs only when VR was requested and an enabled XR device is
			// present.
			return PlayerSettingsManager.Instance.PlayerSettings.VRModeRequested && XRDevice.isPresent && XRSettings.enabled && AbstractVRDevice.Instance.IsHMDPresent();
		}

		protected override PlayerController CreatePlayerController()
		{
			GameObject playerControllerObj = UnityEngine.Object.Instantiate(Resources.Load("All/Prefabs/KTPlayerController"), Vector3.zero, Quaternion.identity) as GameObject;
			PlayerController playerController = playerControllerObj.GetComponent<PlayerController>();

			bool VRInitialized = false;
			logger.DebugFormat("VRModeRequested: {0}", PlayerSettingsManager.Instance.PlayerSettings.VRModeRequested);
			logger.InfoFormat("UnityEngine.VR.VRDevice.isPresent: {0}", XRDevice.isPresent);
			// VRInitialized stays false unless an Oculus or OpenVR rig is created, which sends
			// every other case (VR not requested, no device, unknown device) to the fixed rig
			// below.
			if (PlayerSettingsManager.Instance.PlayerSettings.VRModeRequested)
			{
				if (XRDevice.isPresent)
				{
					logger.InfoFormat("Family: {0} Model: {1}", XRSettings.loadedDeviceName, XRDevice.model);
					// The loaded device name is lowercased first, so "Oculus" and "oculus" both
					// pick the Oculus rig.
					switch (XRSettings.loadedDeviceName.ToLowerInvariant())
					{
						case "oculus":
							logger.Info("HMD Detected. Instantiating KTOVRCameraRig.");
							logger.Info("Attempting to initialize OVR Manager...");
							GameObject ovrCameraRigObj = UnityEngine.Object.Instantiate(Resources.Load("Oculus/Prefabs/KTOVRCameraRig"), Vector3.zero, Quaternion.identity) as GameObject;
							KTOVRCameraRig ovrCameraRig = ovrCameraRigObj.GetComponent<KTOVRCameraRig>();
							playerController.SetCameraRig(ovrCameraRig);
							// VR physics steps at 90 Hz: 1/90 is about 0.0111 seconds per fixed
							// update.
							Time.fixedDeltaTime = 1.0f/90.0f;
							VRInitialized = true;

							OVRPlugin.SystemHeadset hmdType = OVRPlugin.GetSystemHeadsetType();
							// Rift CV1 and any unrecognized headset both map to the generic Oculus
							// subtype, while Quest and Quest over Link share OculusQuest.
							switch (hmdType)
							{
								case OVRPlugin.SystemHeadset.Rift_CV1:
									PlatformSubtype = PlatformSubtypeEnum.Oculus;
									break;
								case OVRPlugin.SystemHeadset.Rift_S:
									PlatformSubtype = PlatformSubtypeEnum.OculusRiftS;
									break;
								case OVRPlugin.SystemHeadset.Oculus_Quest:
								case OVRPlugin.SystemHeadset.Oculus_Link_Quest:
									PlatformSubtype = PlatformSubtypeEnum.OculusQuest;
									break;
								default:
									PlatformSubtype = PlatformSubtypeEnum.Oculus;
									break;
							}
							break;
						case "openvr":
							logger.Info("Steam VR requested. Instantiating SteamVRCameraRig.");
							GameObject svrCameraRigObj = UnityEngine.Object.Instantiate(Resources.Load("SteamVR/Prefabs/SteamVRCameraRig"), Vector3.zero, Quaternion.identity) as GameObject;
							KTSteamVRCameraRig svrCameraRig = svrCameraRigObj.GetComponent<KTSteamVRCameraRig>();
							playerController.SetCameraRig(svrCameraRig);
							Time.fixedDeltaTime = 1.0f / 90.0f;

							//These CVRCompositor and CVROverlay calls seem to initialize things so that the vignetting effect we use for comfort is affected correctly by the timing changes.
							CVRCompositor compositor = OpenVR.Compositor;
							CVROverlay overlay = OpenVR.Overlay;
							// The handle starts at 0 and is filled in by CreateOverlay through the
							// ref argument before ShowOverlay uses it.
							ulong overlayHandle = 0;
							overlay.CreateOverlay("overlay", "Overlay", ref overlayHandle);
							overlay.ShowOverlay(overlayHandle);
							// Fades over 0 seconds to black with alpha 0, which is fully
							// transparent, on the background layer.
							compositor.FadeToColor(0f, 0f, 0f, 0f, 1.0f, true);


							PlatformSubtype = PlatformSubtypeEnum.SteamVR;
							VRInitialized = true;
							break;
						default:
							logger.WarnFormat("Unsupported VRDevice: {0}. Falling back to non-VR mode.", XRSettings.loadedDeviceName);
							break;
					}
				}
				else
				{
					logger.Info("No HMD detected. Falling back to non-VR mode.");
				}
			}
			else
			{
				// With XR turned off here, later IsVRMode calls return false even when a headset
				// is attached.
				XRSettings.enabled = false;
			}

			if (!VRInitialized)
			{
				logger.Info("Instantiating FixedCameraRig.");
				GameObject fixedCameraRigObj = UnityEngine.Object.Instantiate(Resources.Load("All/Prefabs/FixedCameraRig"), Vector3.zero, Quaternion.identity) as GameObject;
				FixedCameraRig fixedCameraRig = fixedCameraRigObj.GetComponent<FixedCameraRig>();
				playerController.SetCameraRig(fixedCameraRig);
				// The non-VR rig runs physics at 60 Hz, about 0.0167 seconds per step.
				Time.fixedDeltaTime = 1.0f / 60.0f;

			}
			return playerController;
		}

		public override void QuitApplication()
		{
			Application.Quit();
		}

		public override void SetAntiAliasing(int amount)
		{
			QualitySettings.antiAliasing = amount;
		}

		public override string GetResourcesPath()
		{
			return "PC";
		}

        public override bool IsControlTypeSupported(ControlType controlType)
        {
			// The disabled list is checked first, so a type listed there is unsupported even where
			// the switch below would allow it; a null list skips the check.
			if (PlayerSettingsManager.Instance.PlayerSettings.DisabledControlTypes != null)
			{
				foreach (ControlType disabledControlType in PlayerSettingsManager.Instance.PlayerSettings.DisabledControlTypes)
				{
					if (disabledControlType == controlType)
					{
						logger.DebugFormat("Control type \"{0}\" has been disabled in PlayerSettings. ControlType will not be supported.", controlType);
						return false;
					}
				}
			}

			// Mouse and Motion are exclusive through IsVRMode: in VR, Mouse is false and Motion
			// true, and on a monitor it is the reverse. Gamepad is allowed in both modes, and any
			// other type is not.
			switch (controlType)
			{
				case ControlType.Mouse:
					return !IsVRMode();
				case ControlType.Gamepad:
					return true;
				case ControlType.Motion:
					return IsVRMode();
                
				default:
					return false;
			}
		}

		public override bool IsInspectRotationSupported()
		{
			return false;
		}

		public override bool IsKeyboardInteractiveManualSupported()
		{
			return true;
		}

		public override InGameManualTypeEnum GetInGameManualType()
		{
			// The cheat forces the Unity in-game manual; otherwise the base choice stands.
			if (Cheats.Instance.IsCheatEnabled(Cheats.CheatEnum.AllowInGameManual))
			{
				return InGameManualTypeEnum.Unity;
			}

			return base.GetInGameManualType();
		}

		public override bool AreModsSupported()
		{
			return true;
		}

		public override bool IsSkipTitleScreenSupported()
		{
			return !IsVRMode();
    }

		public override bool IsOpeningModFolderLocationsSupported()
		{
			return true;
		}

		public override AbstractHapticUtil CreateHapticUtil()
		{
			// Chosen from the input mode at the moment of the call, so tracked-controller haptics
			// are used only while motion control is active.
			if (KTInputManager.Instance.IsMotionControlMode())
			{
				return new TrackedControllerHapticUtil();
			}
			else
			{
				return new GeneralHapticUtil();
			}
		}

		public override bool AllowMenuHotkey()
		{
			//Don't allow the Menu hotkey in Oculus motion control mode because it shows up during DeviceSelection, 
			//but doesn't work properly, so we don't want people trying to use it.
			return !KTInputManager.Instance.IsMotionControlMode();
		}

		public override bool IsLoadingLanguagesFromFileSupported()
		{
			return true;
		}

		/// <summary>
		/// The tutorial and the elevator are opposites: the tutorial is available only outside
		/// motion control, and the elevator is supported only in it.
		/// </summary>
		public override bool IsControlsTutorialAvailable()
		{
			return !KTInputManager.Instance.IsMotionControlMode();
		}

		public override bool IsElevatorSupported()
		{
			return KTInputManager.Instance.IsMotionControlMode();
		}

	}
}
