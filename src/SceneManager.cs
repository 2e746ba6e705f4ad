/*
 * Runs the game's top-level flow between the Unlock, ModManager, Setup, Gameplay and PostGame
 * states. Awake registers the object as the static Instance and starts Load, which initializes
 * missions and records and waits for records to finish. Load then instantiates each assigned state
 * prefab under this object, applies sound and graphics settings and calls StartScene to choose the
 * first state. Most transitions fade to black, and in the fade's completion callback they exit one
 * state and enter another or load a different scene. CurrentState changes around these fades, and
 * several entry points check it to ignore requests while a transition runs.
 */
using Assets.Scripts;
using Assets.Scripts.Missions;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using Assets.Scripts.Records;
using Assets.Scripts.Services;
using Assets.Scripts.Settings;
using Assets.Scripts.Stats;
using Assets.Scripts.Tournaments;
using Assets.Scripts.UserManagement;
using Assets.Scripts.Utility;
using BombGame;
using DarkTonic.MasterAudio;
using log4net;
using System;
using System.Collections;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	/// <summary>
	/// Exit and FadeOutAndReturnToEngagementScreen do nothing while the state is Transitioning.
	/// Quitting is set only inside Exit's fade callback.
	/// </summary>
	public enum State
	{
		Gameplay,
		Setup,
		PostGame,
		Transitioning,
		Unlock,
		ModManager,
		Quitting
	}

	public Prefabs Prefabs;

	public GameObject UnlockStatePrefab;

	public GameObject SetupStatePrefab;

	public GameObject ModManagerStatePrefab;

	public GameObject GameplayStatePrefab;

	public GameObject PostGameStatePrefab;

	public GameObject InputManagerPrefab;

	protected static ILog logger = LogManager.GetLogger(typeof(SceneManager));

	/// <summary>
	/// ResetGame reloads this scene, so returning to setup rebuilds every state from scratch
	/// instead of switching in place.
	/// </summary>
	public string MainSceneName = "mainScene";

	/// <summary>
	/// Used as the fade duration for quitting, exiting, returning to setup and returning to the
	/// engagement screen.
	/// </summary>
	public float RapidFadeInTime = 0.5f;

	protected State currentState;

	/// <summary>
	/// Set at the end of StartScene. Until then, Update does not tick the services.
	/// </summary>
	protected bool sceneStarted;

	protected bool isResettingOrientation;

	/// <summary>
	/// Records the state that was active when Exit began its fade.
	/// </summary>
	private State stateBeforeQuitting;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy. StartMission and StartCustomMission also call through
	/// it.
	/// </summary>
	public static SceneManager Instance { get; protected set; }

	public PlayerController PlayerController { get; protected set; }

	public SetupState SetupState { get; protected set; }

	public ModManagerState ModManagerState { get; protected set; }

	public GameplayState GameplayState { get; protected set; }

	public PostGameState PostGameState { get; protected set; }

	public UnlockState UnlockState { get; protected set; }

	public State CurrentState
	{
		get
		{
			return currentState;
		}
		// The event is raised before the field is stored, so handlers still read the old state. A
		// handler that throws is logged and does not block the assignment.
		protected set
		{
			try
			{
				if (Assets.Scripts.Events.GameEvents.OnGameStateChange != null)
				{
					Assets.Scripts.Events.GameEvents.OnGameStateChange(value);
				}
			}
			catch (Exception ex)
			{
				logger.ErrorFormat("Exception OnGameStateChange: {0}\n{1}", ex.Message, ex.StackTrace);
			}
			currentState = value;
		}
	}

	/// <summary>
	/// Checks the states in a fixed order (Gameplay, Setup, Unlock, PostGame, ModManager) and
	/// returns the room of the first one whose room object is active in the hierarchy. If two rooms
	/// were active at once, the earlier one in this order wins. Returns null when none is active.
	/// </summary>
	public Room CurrentRoom
	{
		get
		{
			Room result = null;
			if (GameplayState != null && GameplayState.Room != null && GameplayState.Room.gameObject.activeInHierarchy)
			{
				result = GameplayState.Room;
			}
			else if (SetupState != null && SetupState.Room != null && SetupState.Room.gameObject.activeInHierarchy)
			{
				result = SetupState.Room.GetComponent<Room>();
			}
			else if (UnlockState != null && UnlockState.Room != null && UnlockState.Room.activeInHierarchy)
			{
				result = UnlockState.Room.GetComponent<Room>();
			}
			else if (PostGameState != null && PostGameState.Room != null && PostGameState.Room.gameObject.activeInHierarchy)
			{
				result = PostGameState.Room.GetComponent<Room>();
			}
			else if (ModManagerState != null && ModManagerState.Room != null && ModManagerState.Room.gameObject.activeInHierarchy)
			{
				result = ModManagerState.Room;
			}
			return result;
		}
	}

	/// <summary>
	/// Null whenever CurrentRoom is null.
	/// </summary>
	public ShadowInfo ShadowInfo
	{
		get
		{
			ShadowInfo result = null;
			Room currentRoom = CurrentRoom;
			if (currentRoom != null)
			{
				result = currentRoom.ShadowInfo;
			}
			return result;
		}
	}

	private void Awake()
	{
		// Starts as Transitioning so that Exit and the engagement-screen return are ignored until
		// StartScene picks a state.
		CurrentState = State.Transitioning;
		Instance = this;
		PlayerController = AbstractPlatformUtil.Instance.PlayerController;
		StartCoroutine(Load());
	}

	protected void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// StartScene always runs at least one frame after Awake. If records are already initialized,
	/// the wait loop never yields, so one explicit yield is made before StartScene.
	/// </summary>
	private IEnumerator Load()
	{
		bool hasWaitedAFrame = false;
		MissionManager.Instance.Initialize();
		RecordManager.Instance.Initialize();
		while (!RecordManager.Instance.Initialized)
		{
			hasWaitedAFrame = true;
			yield return 0;
		}
		// Game states are created only after records have loaded.
		CreateGameStates();
		AbstractServices.Instance.OnDataLoaded();
		if (AbstractServices.Instance.SupportsBulkLeaderboardSubmission())
		{
			Assets.Scripts.Leaderboards.LeaderboardBulkSubmissionWorker leaderboardBulkSubmissionWorker = new Assets.Scripts.Leaderboards.LeaderboardBulkSubmissionWorker();
			leaderboardBulkSubmissionWorker.SubmitAllUnreportedScores();
		}
		UpdateSoundSettings(false);
		UpdateGraphicsSettings();
		if (!hasWaitedAFrame)
		{
			yield return 0;
		}
		StartScene();
	}

	/// <summary>
	/// Each prefab is optional. A missing prefab leaves its property null, and StartScene and
	/// CurrentRoom test for that. Each instance is placed at the origin under this object with unit
	/// local scale.
	/// </summary>
	private void CreateGameStates()
	{
		logger.Info("Creating game states...");
		if ((bool)UnlockStatePrefab)
		{
			UnlockState = UnityEngine.Object.Instantiate(UnlockStatePrefab, Vector3.zero, Quaternion.identity).GetComponent<UnlockState>();
			UnlockState.transform.parent = base.transform;
			UnlockState.transform.localScale = Vector3.one;
		}
		if ((bool)SetupStatePrefab)
		{
			SetupState = UnityEngine.Object.Instantiate(SetupStatePrefab, Vector3.zero, Quaternion.identity).GetComponent<SetupState>();
			SetupState.transform.parent = base.transform;
			SetupState.transform.localScale = Vector3.one;
		}
		if ((bool)GameplayStatePrefab)
		{
			GameplayState = UnityEngine.Object.Instantiate(GameplayStatePrefab, Vector3.zero, Quaternion.identity).GetComponent<GameplayState>();
			GameplayState.transform.parent = base.transform;
			GameplayState.transform.localScale = Vector3.one;
		}
		if ((bool)PostGameStatePrefab)
		{
			PostGameState = UnityEngine.Object.Instantiate(PostGameStatePrefab, Vector3.zero, Quaternion.identity).GetComponent<PostGameState>();
			PostGameState.transform.parent = base.transform;
			PostGameState.transform.localScale = Vector3.one;
		}
		if ((bool)ModManagerStatePrefab)
		{
			ModManagerState = UnityEngine.Object.Instantiate(ModManagerStatePrefab, Vector3.zero, Quaternion.identity).GetComponent<ModManagerState>();
			ModManagerState.transform.parent = base.transform;
			ModManagerState.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Chooses the first state in priority order. Unlock with all screens is chosen if the current
	/// bomb class is locked on a platform that requires verification, if the game overview is
	/// unwatched, or if an available controls tutorial is incomplete. Unlock with only the controls
	/// screen is chosen when the demo settings force it. Otherwise ModManager is chosen, then
	/// Setup, and Gameplay only when none of those prefabs exist. Both Unlock branches need
	/// UnlockState to be present.
	/// </summary>
	private void StartScene()
	{
		bool useSetupHardwareLevels = true;
		if ((bool)UnlockState && ((!ProgressionManager.Instance.HasUnlockedCurrentBombClass() && AbstractPlatformUtil.Instance.RequiresVerificationScreen()) || !ProgressionManager.Instance.HasWatchedGameOverview() || (!ProgressionManager.Instance.HasCompletedControlsTutorial() && AbstractPlatformUtil.Instance.IsControlsTutorialAvailable())))
		{
			EnterUnlockState(global::UnlockState.DisplayType.AllApplicableScreens);
		}
		else if ((bool)UnlockState && DemoManager.Instance.Settings.AlwaysShowControlsTutorial && AbstractPlatformUtil.Instance.IsControlsTutorialAvailable())
		{
			EnterUnlockState(global::UnlockState.DisplayType.Controls);
		}
		else if ((bool)ModManagerState)
		{
			EnterModManagerState();
		}
		else if ((bool)SetupState)
		{
			EnterSetupState();
		}
		else
		{
			// Gameplay is the only branch that uses gameplay hardware levels. Every other branch
			// uses the setup levels.
			useSetupHardwareLevels = false;
			FadeIn(GameplayState.FadeInTime);
			CurrentState = State.Gameplay;
			GameplayState.EnterState();
		}
		if (useSetupHardwareLevels)
		{
			AbstractPlatformUtil.Instance.SetHardwareLevelsSetup();
		}
		else
		{
			AbstractPlatformUtil.Instance.SetHardwareLevelsGameplay();
		}
		// Set last, so service updates start only after the first state has been entered.
		sceneStarted = true;
	}

	/// <summary>
	/// The state is entered at once and fades in from black. EnterTransitionComplete runs only
	/// after the fade finishes.
	/// </summary>
	public void EnterUnlockState(UnlockState.DisplayType type)
	{
		PlayerController.CameraRig.EnableOrthogonalCamera(true);
		CurrentState = State.Unlock;
		UnlockState.EnterState(type);
		FadeIn(UnlockState.FadeInTime, delegate
		{
			UnlockState.EnterTransitionComplete();
			PlayerController.CameraRig.EnableOrthogonalCamera(true);
		});
	}

	/// <summary>
	/// Language select fades out with SetupState.FadeQuickTime, and every other type uses
	/// FadeOutTime. The state switch, Setup exit and Unlock entry all happen inside the fade-out
	/// callback while the screen is black.
	/// </summary>
	public void EnterUnlockStateFromSetup(UnlockState.DisplayType type)
	{
		PlayerController.CameraRig.EnableOrthogonalCamera(true);
		SetupState.PrepareForExitState();
		float fadeTime = (type == global::UnlockState.DisplayType.LanguageSelect) ? SetupState.FadeQuickTime : SetupState.FadeOutTime;
		FadeOut(fadeTime, delegate
		{
			CurrentState = State.Unlock;
			SetupState.ExitState();
			UnlockState.EnterState(type);
			FadeIn(UnlockState.FadeInTime, delegate
			{
				UnlockState.EnterTransitionComplete();
				PlayerController.CameraRig.EnableOrthogonalCamera(true);
			});
		});
	}

	/// <summary>
	/// The orthographic camera is turned off only once the fade-in completes.
	/// </summary>
	public void EnterModManagerState()
	{
		PlayerController.CameraRig.EnableOrthogonalCamera(true);
		CurrentState = State.ModManager;
		ModManagerState.EnterState();
		FadeIn(ModManagerState.FadeInTime, delegate
		{
			ModManagerState.EnterTransitionComplete();
			PlayerController.CameraRig.EnableOrthogonalCamera(false);
		});
	}

	/// <summary>
	/// Leaves setup by loading a separate scene instead of switching in place. Data is saved and
	/// Setup is exited while the screen is black, before the load.
	/// </summary>
	public void EnterModManagerStateFromSetup()
	{
		PlayerController.CameraRig.EnableOrthogonalCamera(true);
		CurrentState = State.Transitioning;
		SetupState.PrepareForExitState();
		LoadingOverlay.Instance.Enable();
		FadeOut(SetupState.FadeOutTime, delegate
		{
			SaveData();
			SetupState.ExitState();
			AbstractPlatformUtil.Instance.GetSceneLoader().LoadScene("modManagerScene");
			PlayerController.CameraRig.EnableOrthogonalCamera(false);
		});
	}

	/// <summary>
	/// Exits UnlockState when it exists and saves, then starts the fade-in. SetupState.EnterState
	/// is called after the fade has started.
	/// </summary>
	public void EnterSetupState()
	{
		PlayerController.CameraRig.EnableOrthogonalCamera(true);
		CurrentState = State.Setup;
		if ((bool)UnlockState)
		{
			UnlockState.ExitState();
		}
		SaveData();
		FadeIn(SetupState.FadeInTime, delegate
		{
			SetupState.OnFadeInComplete();
		});
		SetupState.EnterState();
	}

	/// <summary>
	/// A retry skips the Setup exit steps, uses a fixed 2 s fade and saves data in the callback.
	/// Retries and VR mode load gameplayScene directly. Other starts go through
	/// gameplayLoadingScene.
	/// </summary>
	public void EnterGameplayState(bool isRetry)
	{
		PlayerController.CameraRig.EnableOrthogonalCamera(true);
		CurrentState = State.Transitioning;
		float fadeTime = 2f;
		if (!isRetry)
		{
			SetupState.PrepareForExitState();
			fadeTime = SetupState.FadeOutTime;
		}
		LoadingOverlay.Instance.Enable();
		FadeOut(fadeTime, delegate
		{
			if (isRetry)
			{
				SaveData();
			}
			if (!isRetry)
			{
				SetupState.ExitState();
			}
			AbstractPlatformUtil.Instance.SetHardwareLevelsLoading();
			if (isRetry || AbstractPlatformUtil.Instance.IsVRMode())
			{
				AbstractPlatformUtil.Instance.GetSceneLoader().LoadScene("gameplayScene");
				PlayerController.CameraRig.EnableOrthogonalCamera(false);
			}
			else
			{
				AbstractPlatformUtil.Instance.GetSceneLoader().LoadScene("gameplayLoadingScene");
			}
			PlayerController.CameraRig.EnableOrthogonalCamera(true);
		});
	}

	/// <summary>
	/// Runs in this order: wait fadeOutDelay, fade out over fadeOutTime, wait fadeInDelay, then run
	/// fadeInDelegate. For example, BombDefused passes 6, 3, 1, 2, which gives 6 s of play, a 3 s
	/// fade, 1 s of black and a 2 s fade-in.
	/// </summary>
	public void EnterPostGameState(float fadeOutDelay, float fadeOutTime, float fadeInDelay, float fadeInTime, bool success, Action onFadeOutComplete = null)
	{
		PlayerController.CameraRig.EnableOrthogonalCamera(true);
		CurrentState = State.Transitioning;
		// The default path calls onFadeOutComplete first, then sets PostGame, swaps Gameplay for
		// PostGame with the success flag and fades in.
		Action fadeInDelegate = delegate
		{
			if (onFadeOutComplete != null)
			{
				onFadeOutComplete();
			}
			CurrentState = State.PostGame;
			GameplayState.ExitState();
			PostGameState.EnterState(success);
			FadeIn(fadeInTime);
		};
		// In a tournament with SkipTournamentPostGame set, the round is finalized and the next
		// turn started, and the game returns to setup with no post-game screen.
		if (TournamentManager.Instance.IsRunningTournament() && DemoManager.Instance.Settings.SkipTournamentPostGame)
		{
			fadeInDelegate = delegate
			{
				if (onFadeOutComplete != null)
				{
					onFadeOutComplete();
				}
				RecordManager.Instance.FinalizeRound();
				TournamentManager.Instance.CurrentTournament.StartNextTurn();
				ReturnToSetupState();
				PlayerController.CameraRig.EnableOrthogonalCamera(false);
			};
		}
		// When fadeOutDelay is zero or negative, the fade starts at once without a delay
		// coroutine.
		if (fadeOutDelay <= 0f)
		{
			FadeOut(fadeOutTime, delegate
			{
				StartCoroutine(Util.PerformDelegateAfterDelayRoutine(fadeInDelay, fadeInDelegate));
			});
		}
		else
		{
			StartCoroutine(Util.PerformDelegateAfterDelayRoutine(fadeOutDelay, delegate
			{
				FadeOut(fadeOutTime, delegate
				{
					StartCoroutine(Util.PerformDelegateAfterDelayRoutine(fadeInDelay, fadeInDelegate));
				});
			}));
		}
	}

	/// <summary>
	/// Writes progression, records and stats save data in that order.
	/// </summary>
	public void SaveData()
	{
		ProgressionManager.Instance.WriteProgressionSaveData();
		RecordManager.Instance.WriteRecordsSaveData();
		StatsManager.Instance.WriteStatsSaveData();
	}

	/// <summary>
	/// Calls Application.Quit directly, unlike Exit, which restores quality settings and quits
	/// through the platform utility.
	/// </summary>
	public void QuitGame()
	{
		CurrentState = State.Transitioning;
		FadeOut(RapidFadeInTime, delegate
		{
			Application.Quit();
		});
	}

	private void Update()
	{
		if (sceneStarted)
		{
			AbstractServices.Instance.OnUpdate();
		}
	}

	/// <summary>
	/// The music ramp starts 0.1 s after the call and lasts fadeTime, so it ends about 0.1 s after
	/// the screen fade. The loading overlay is hidden immediately.
	/// </summary>
	public void FadeIn(float fadeTime, VoidDelegate onComplete = null)
	{
		logger.Info("Fading in...");
		StartCoroutine(FadeInMusicRoutine(fadeTime));
		LoadingOverlay.Instance.Disable();
		ScreenFaderUtil.StateChangeFader.FadeIn(Color.black, fadeTime, false, onComplete);
	}

	protected IEnumerator FadeInMusicRoutine(float fadeTime)
	{
		yield return new WaitForSeconds(0.1f);
		MusicManager.Instance.FadeToVolume(1f, fadeTime);
	}

	/// <summary>
	/// Music fades over fadeTime minus 0.1 s, so it reaches silence shortly before the screen is
	/// fully black. For example, 0.5 s gives a 0.4 s music fade.
	/// </summary>
	public void FadeOut(float fadeTime, VoidDelegate onComplete = null)
	{
		logger.Info("Fading out...");
		MusicManager.Instance.FadeToVolume(0f, fadeTime - 0.1f);
		ScreenFaderUtil.StateChangeFader.FadeToBlack(fadeTime, true, onComplete);
	}

	/// <summary>
	/// Uses the same music timing as FadeOut, but the screen flashes white before going black.
	/// </summary>
	public void FlashOut(float fadeTime, VoidDelegate onComplete = null)
	{
		logger.Info("Fading out...");
		MusicManager.Instance.FadeToVolume(0f, fadeTime - 0.1f);
		ScreenFaderUtil.StateChangeFader.FlashWhiteFadeToBlack(fadeTime, true, onComplete);
	}

	/// <summary>
	/// Music is faded here only when leaving Gameplay. The restart runs with no delay before or
	/// after the fade.
	/// </summary>
	public void ReturnToSetupState()
	{
		LoadingOverlay.Instance.Enable();
		if (CurrentState == State.Gameplay)
		{
			MusicManager.Instance.FadeToVolume(0f, RapidFadeInTime);
		}
		FadeOutAndRestart(RapidFadeInTime, 0f, 0f);
	}

	/// <summary>
	/// Ignored unless in Gameplay. Since EnterPostGameState switches to Transitioning, a repeated
	/// call during the sequence does nothing.
	/// </summary>
	public void BombDefused(Action onCompletedWithoutExplosion)
	{
		if (CurrentState == State.Gameplay)
		{
			EnterPostGameState(6f, 3f, 1f, 2f, true, onCompletedWithoutExplosion);
		}
	}

	/// <summary>
	/// StopAllCoroutines cancels any routine pending on this object, such as a defuse sequence
	/// still in its delay, before the explosion sequence starts. With 0, 0, 4, 2, the screen goes
	/// black at once, stays black for 4 s and fades in over 2 s.
	/// </summary>
	public void BombExploded()
	{
		StopAllCoroutines();
		EnterPostGameState(0f, 0f, 4f, 2f, false);
	}

	/// <summary>
	/// Waits delay, fades to black over fadeDuration, waits restartDelay, then calls ResetGame.
	/// </summary>
	public void FadeOutAndRestart(float fadeDuration, float delay, float restartDelay)
	{
		PlayerController.CameraRig.EnableOrthogonalCamera(true);
		CurrentState = State.Transitioning;
		StartCoroutine(DelayedFadeOutRoutine(fadeDuration, delay, restartDelay, delegate
		{
			ResetGame();
		}));
	}

	/// <summary>
	/// The first wait is skipped when delay is zero or negative. Unlike FadeOut, this routine does
	/// not change the music volume.
	/// </summary>
	protected IEnumerator DelayedFadeOutRoutine(float fadeDuration, float delay, float completionDelay, VoidDelegate onComplete)
	{
		if (delay > 0f)
		{
			logger.InfoFormat("Waiting {0} seconds before fade out...", delay);
			yield return new WaitForSeconds(delay);
		}
		logger.Info("Fading out...");
		ScreenFaderUtil.StateChangeFader.FadeToBlack(fadeDuration, true, delegate
		{
			logger.InfoFormat("Waiting {0} seconds before completing fade...", completionDelay);
			StartCoroutine(Util.PerformDelegateAfterDelayRoutine(completionDelay, delegate
			{
				onComplete();
			}));
		});
	}

	/// <summary>
	/// Stops the MasterAudio mixer and switches to loading hardware levels before reloading
	/// MainSceneName.
	/// </summary>
	public void ResetGame()
	{
		logger.Info("Resetting game!");
		DarkTonic.MasterAudio.MasterAudio.StopMixer();
		AbstractPlatformUtil.Instance.SetHardwareLevelsLoading();
		AbstractPlatformUtil.Instance.GetSceneLoader().LoadScene(MainSceneName);
	}

	/// <summary>
	/// Ignored while Transitioning, so repeated exit requests start only one fade.
	/// </summary>
	public void Exit()
	{
		if (CurrentState != State.Transitioning)
		{
			logger.Info("Fading out and exiting.");
			stateBeforeQuitting = CurrentState;
			CurrentState = State.Transitioning;
			MusicManager.Instance.FadeToVolume(0f, RapidFadeInTime - 0.1f);
			ScreenFaderUtil.StateChangeFader.FadeToBlack(RapidFadeInTime, true, delegate
			{
				if (AbstractPlatformUtil.Instance.IsDynamicQualitySettingsSupported())
				{
					// Restores the platform's original quality level before quitting when dynamic
					// quality settings are supported.
					QualitySettings.SetQualityLevel(AbstractPlatformUtil.Instance.OriginalQualityLevel);
				}
				CurrentState = State.Quitting;
				AbstractPlatformUtil.Instance.QuitApplication();
			});
		}
	}

	/// <summary>
	/// Settings store volumes on a 0–100 scale, so a value of 75 becomes 0.75. Music goes to
	/// MusicManager and SFX sets the MasterAudio master volume.
	/// </summary>
	public void UpdateSoundSettings(bool updateVolume)
	{
		float musicVolume = PlayerSettingsManager.Instance.PlayerSettings.MusicVolume / 100f;
		float sfxVolume = PlayerSettingsManager.Instance.PlayerSettings.SFXVolume / 100f;
		MusicManager.Instance.SetVolume(musicVolume, updateVolume);
		DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = sfxVolume;
	}

	public void UpdateGraphicsSettings()
	{
		AbstractPlatformUtil.Instance.SetAntiAliasing(PlayerSettingsManager.Instance.PlayerSettings.AntiAliasing);
		if (AbstractPlatformUtil.Instance.IsVRMode())
		{
			// In VR mode, also starts Util.FixMirroringBug as a coroutine.
			StartCoroutine(Util.FixMirroringBug());
		}
	}

	/// <summary>
	/// Clears FreeplaySettings so values from an earlier custom mission do not carry over. Starts
	/// as a non-retry, so Setup's exit steps run.
	/// </summary>
	public void StartMission(string missionId, int seed)
	{
		GameplayState.MissionToLoad = missionId;
		GameplayState.FreeplaySettings = null;
		GameplayState.BombSeedToUse = seed;
		Instance.EnterGameplayState(false);
	}

	/// <summary>
	/// Builds FreeplaySettings from the mission's generator setting. Hardcore is set exactly when
	/// NumStrikes is 1.
	/// </summary>
	public void StartCustomMission(Mission mission, int seed)
	{
		GameplayState.MissionToLoad = ModMission.CUSTOM_MISSION_ID;
		GameplayState.FreeplaySettings = new FreeplaySettings();
		GameplayState.FreeplaySettings.Time = mission.GeneratorSetting.TimeLimit;
		GameplayState.FreeplaySettings.ModuleCount = mission.GeneratorSetting.GetComponentCount();
		GameplayState.FreeplaySettings.IsHardCore = (mission.GeneratorSetting.NumStrikes == 1);
		GameplayState.CustomMission = mission;
		GameplayState.BombSeedToUse = seed;
		Instance.EnterGameplayState(false);
	}

	/// <summary>
	/// Does nothing when no state room is active.
	/// </summary>
	public void ResetRoom()
	{
		if (CurrentRoom != null)
		{
			CurrentRoom.ResetRoom();
		}
	}

	/// <summary>
	/// Ignored while Transitioning. The callback runs after the screen is black and before the
	/// engagement-screen request.
	/// </summary>
	public void FadeOutAndReturnToEngagementScreen(Action onFadeComplete = null)
	{
		if (CurrentState != State.Transitioning)
		{
			CurrentState = State.Transitioning;
			MusicManager.Instance.FadeToVolume(0f, RapidFadeInTime - 0.1f);
			ScreenFaderUtil.StateChangeFader.FadeToBlack(RapidFadeInTime, true, delegate
			{
				if (onFadeComplete != null)
				{
					onFadeComplete();
				}
				UserManager.Instance.RequestReturnToEngagementScreen();
			});
		}
	}
}
