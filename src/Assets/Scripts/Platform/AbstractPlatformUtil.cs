using System;
using Assets.Scripts.Input;
using Assets.Scripts.Platform.PC;
using UnityEngine;

namespace Assets.Scripts.Platform
{
	/// <summary>
	/// What the platform the game runs on can do, and the player controller it builds. Each query
	/// gives the common answer here; a platform overrides only where it differs.
	/// </summary>
	public abstract class AbstractPlatformUtil
	{
		public enum PlatformSubtypeEnum
		{
			None,
			Oculus,
			OculusRiftS,
			OculusQuest,
			OculusQuest2,
			SteamVR,
			GearVR,
			OculusGo,
			Daydream
		}

		public enum InGameManualTypeEnum
		{
			None,
			Unity,
			Webview
		}

		public delegate void ResolutionChangeEvent(int width, int height, bool fullScreen);

		protected static AbstractPlatformUtil instance;

		/// <summary>
		/// The platform this program runs on.
		/// </summary>
		public static AbstractPlatformUtil Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PCPlatformUtil();
				}
				return instance;
			}
		}

		public event ResolutionChangeEvent OnResolutionChange;

		public PlayerController PlayerController { get; protected set; }

		public PlatformSubtypeEnum PlatformSubtype { get; protected set; }

		/// <summary>
		/// The quality level in force when the platform was set up, restored on quitting.
		/// </summary>
		public int OriginalQualityLevel { get; protected set; }

		protected SceneLoader sceneLoader = new SceneLoader();

		public virtual void Initialize()
		{
			OriginalQualityLevel = QualitySettings.GetQualityLevel();
			PlayerController = CreatePlayerController();
		}

		protected abstract PlayerController CreatePlayerController();

		public abstract AbstractHapticUtil CreateHapticUtil();

		public abstract void QuitApplication();

		public abstract void SetAntiAliasing(int amount);

		public abstract string GetResourcesPath();

		public abstract bool IsControlTypeSupported(ControlType controlType);

		public static int GetDefaultAA()
		{
			return 2;
		}

		public SceneLoader GetSceneLoader()
		{
			return sceneLoader;
		}

		/// <summary>
		/// Called after the screen resolution was changed, so screen-sized objects can follow.
		/// </summary>
		public void ResolutionChanged(int width, int height, bool fullScreen)
		{
			if (OnResolutionChange != null)
			{
				OnResolutionChange(width, height, fullScreen);
			}
		}

		public virtual bool IsVRMode()
		{
			return false;
		}

		public virtual InGameManualTypeEnum GetInGameManualType()
		{
			return InGameManualTypeEnum.None;
		}

		public virtual bool IsInspectRotationSupported()
		{
			return true;
		}

		public virtual bool IsKeyboardInteractiveManualSupported()
		{
			return false;
		}

		public virtual bool AreModsSupported()
		{
			return false;
		}

		public virtual bool IsSkipTitleScreenSupported()
		{
			return false;
		}

		public virtual bool IsOpeningModFolderLocationsSupported()
		{
			return false;
		}

		public virtual bool AllowMenuHotkey()
		{
			return true;
		}

		public virtual bool IsLoadingLanguagesFromFileSupported()
		{
			return false;
		}

		public virtual bool IsControlsTutorialAvailable()
		{
			return true;
		}

		public virtual bool IsElevatorSupported()
		{
			return false;
		}

		/// <summary>
		/// The verification (lock code) screen is shown until the current bomb class is unlocked.
		/// </summary>
		public virtual bool RequiresVerificationScreen()
		{
			return true;
		}

		public virtual bool IsDynamicQualitySettingsSupported()
		{
			return false;
		}

		public virtual bool IsManualPDFSharingSupported()
		{
			return false;
		}

		public virtual bool IsPlatformMusicPlaying()
		{
			return false;
		}

		public virtual bool AllowGamepadAction2ButtonForControlsSwitch()
		{
			return false;
		}

		public virtual bool AllowTitleScreenFollow()
		{
			return true;
		}

		public virtual bool AllowUserChangeOnTitleScreen()
		{
			return false;
		}

		public virtual bool ImmediateControlsSwitch()
		{
			return false;
		}

		public virtual bool PlayAnimationOnDefusedAndLockControls()
		{
			return true;
		}

		public virtual bool ReduceRealtimeLights()
		{
			return false;
		}

		public virtual bool ShouldDisableOrthogonalCamera()
		{
			return false;
		}

		public virtual bool ShowChangeUserInDossierMenu()
		{
			return false;
		}

		public virtual bool ShowLearnMoreIsolatedDefuser()
		{
			return true;
		}

		public virtual bool ShowQuitButton()
		{
			return true;
		}

		public virtual bool SwapControllerButtons()
		{
			return false;
		}

		public virtual bool SwapControllerDiagramButtons()
		{
			return false;
		}

		/// <summary>
		/// CPU/GPU levels for platforms that set them per game phase; none here.
		/// </summary>
		public virtual void SetHardwareLevelsSetup()
		{
		}

		public virtual void SetHardwareLevelsGameplay()
		{
		}

		public virtual void SetHardwareLevelsLoading()
		{
		}
	}
}
