using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Settings;

namespace Assets.Scripts.Input{
	public abstract class AbstractHapticUtil
	{
		/// <summary>
		/// Implementations differ: the timed utils only store a duration and intensity for
		/// HandleVibrate to send, while the tracked one forwards the event at once.
		/// </summary>
		public abstract void Vibrate(HapticType type, float intensityModifier);
		public abstract void StopVibrate();
		public abstract void HandleVibrate();
		
		public enum HapticType{
			HoldableSelection, 
			InteractiveSelection,
			Grab,
			Interaction,
			Breaking,
			BreakEvent,
			Explosion,
			SettingsToggle,
			ButtonHold,
            ButtonRelease,
			DossierPress,
			KeypadButton,
			SimonButton,
			WireSnip,
            SpringedSwitch,
			ToggleSwitch,
			BombBinderButton,
			Stamp,
		};

		/// <summary>
		/// Groups the press, toggle and snip style events; Grab, selections, breaking, explosions
		/// and Stamp are not interact types.
		/// </summary>
		public static bool IsInteractType(HapticType type){
			switch(type){
			    case HapticType.SettingsToggle:
			    case HapticType.ButtonHold:
			    case HapticType.ButtonRelease:
			    case HapticType.DossierPress:
			    case HapticType.KeypadButton:
			    case HapticType.SimonButton:
			    case HapticType.WireSnip:
			    case HapticType.SpringedSwitch:
			    case HapticType.ToggleSwitch:
				case HapticType.BombBinderButton:
				case HapticType.Interaction:
			        return true;
					default:
					return false;
			}
		}
	}

	// This must be added so that we can have an easy utility to vibrate the controllers so that on other devices we can call only that script.
	public class GeneralHapticUtil: AbstractHapticUtil
	{
		protected float vibrateDuration;
		protected float lastSentVibrateIntensity;
		protected float vibrateIntensity;
		protected bool isVibrationStopped;

		// NOTE: On mobile we're always on the HandleVibrate method since we always need to time the vibrations, whereas on Tracked controllers
		// we just set a setting and leave it to be handled inside SteamVR. 
		//
		// However, HandleVibrate is always called as an override to AbstractHapticUtil in in KTInputManager, so
		// this is okay. This may be a better way to segregate these classes later.
		public GeneralHapticUtil()
		{

		}
		
		public override void Vibrate (HapticType type, float intensityModifier)
		{
			float duration = GetDuration(type);
			// Keeps the longer remaining time, e.g. 0.7 s left from an Explosion is not cut to
			// 0.15 s by a later press, but intensity is always replaced by the latest call.
			if (duration > vibrateDuration){	// This if statement prevents lower priority vibration settings from overriding higher priority vibration settings
				vibrateDuration = duration;	
			}
			
			// The modifier is clamped to 0 to 1, so callers may pass any float.
			intensityModifier = Mathf.Clamp(intensityModifier, 0f, 1f);
			vibrateIntensity = GetIntensity(type, intensityModifier);
		}

		private float GetDuration(HapticType type){
			switch(type){
				case HapticType.Explosion:
					return 0.7f;
				case HapticType.SettingsToggle:
					return 0.15f;
				default: 
					return 0.15f;
			}
		}

		private float GetIntensity(HapticType type, float intensityModifier){
			switch(type){
				case HapticType.SettingsToggle:
					return 1f * intensityModifier;
				case HapticType.Explosion:
					return 1f;
				default:
					return 1f * intensityModifier;
			}
		}

		public override void StopVibrate()
		{
			// Guards against sending a zero vibration to the device every frame while idle.
			if (!isVibrationStopped){
				vibrateDuration = 0f;
				KTInputManager.CurrentDevice.Vibrate(0f);
				isVibrationStopped = true;
			}
		}
		
		// Handles controlling / stopping vibrations on the device.
		public override void HandleVibrate(){
			// Counts down the stored duration; once at or below zero, or when not on touch
			// controls, the device is stopped.
			vibrateDuration = vibrateDuration - Time.deltaTime;
			if ((KTInputManager.Instance.CurrentControlType == ControlType.Touch) && vibrateDuration > 0){
				// Intensity is sent only when it changes, so a repeat at the same strength just
				// extends the timer without a new device call.
				if (PlayerSettingsManager.Instance.PlayerSettings.RumbleEnabled && lastSentVibrateIntensity != vibrateIntensity){
					KTInputManager.CurrentDevice.Vibrate (vibrateIntensity);
					isVibrationStopped = false;
					lastSentVibrateIntensity = vibrateIntensity;
				}
			} else {
				StopVibrate();
				// Resetting the last sent value makes the next vibration send even if it has the
				// same intensity as the one before.
				lastSentVibrateIntensity = 0;
			}
		}
	}

	public class SwitchHapticUtil: AbstractHapticUtil
	{
		protected float vibrateDuration;
		protected float lastSentVibrateIntensity;
		protected float vibrateIntensity;
		protected bool isVibrationStopped;

		// NOTE: On mobile we're always on the HandleVibrate method since we always need to time the vibrations, whereas on Tracked controllers
		// we just set a setting and leave it to be handled inside SteamVR. 
		//
		// However, HandleVibrate is always called as an override to AbstractHapticUtil in in KTInputManager, so
		// this is okay. This may be a better way to segregate these classes later.
		public SwitchHapticUtil()
		{

		}
		
		public override void Vibrate (HapticType type, float intensityModifier)
		{
			float duration = GetDuration(type);
			if (duration > vibrateDuration){	// This if statement prevents lower priority vibration settings from overriding higher priority vibration settings
				vibrateDuration = duration;	
			}
			
			// The caller's modifier is ignored here, so non-explosion events always run at 0.25.
			intensityModifier = 1;
			vibrateIntensity = GetIntensity(type, intensityModifier);
		}

		private float GetDuration(HapticType type){
			switch(type){
				case HapticType.Explosion:
					return 1f;
				case HapticType.SettingsToggle:
					return 0.13f;
				default: 
					return 0.13f;
			}
		}

		private float GetIntensity(HapticType type, float intensityModifier){
			switch(type){
				case HapticType.SettingsToggle:
					return 0.25f * intensityModifier;
				case HapticType.Explosion:
					return 1;
				default:
					return 0.25f * intensityModifier;
			}
		}

		public override void StopVibrate()
		{
			if (!isVibrationStopped){
				vibrateDuration = 0f;
				KTInputManager.CurrentDevice.Vibrate(0f);
				isVibrationStopped = true;
			}
		}
		
		// Handles controlling / stopping vibrations on the device.
		public override void HandleVibrate(){
			vibrateDuration = vibrateDuration - Time.deltaTime;
			if ((KTInputManager.Instance.CurrentControlType == ControlType.Touch) && vibrateDuration > 0){
				if (PlayerSettingsManager.Instance.PlayerSettings.RumbleEnabled && lastSentVibrateIntensity != vibrateIntensity){
					// Sends the same value to both motors of the device.
					KTInputManager.CurrentDevice.Vibrate (vibrateIntensity, vibrateIntensity);
					isVibrationStopped = false;
					lastSentVibrateIntensity = vibrateIntensity;
				}
			} else {
				StopVibrate();
				lastSentVibrateIntensity = 0;
			}
		}
	}

	public class TrackedControllerHapticUtil : AbstractHapticUtil {
		/// <summary>
		/// The intensity argument is ignored; every event is passed on at full strength 1.
		/// </summary>
		public override void Vibrate(HapticType type, float intensity){
			KTInputManager.Instance.MotionControls.AddHapticEvent(type, 1f);
		}

		public override void StopVibrate(){

		}

		public override void HandleVibrate(){

		}
	}
}
