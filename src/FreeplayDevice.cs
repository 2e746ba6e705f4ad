/*
 * Edits a working copy of the freeplay settings through the case's buttons and toggles, redrawing
 * the time, module count and difficulty after each change. A static copy outlives the scene, so
 * the next visit starts from the last started game unless the demo settings ask for defaults.
 * Starting records the game, hands a clone to GameplayState under the freeplay mission id and
 * enters gameplay.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using Assets.Scripts.Progression;
using Assets.Scripts.Settings;
using DarkTonic.MasterAudio;
using log4net;
using TMPro;
using UnityEngine;

/// <summary>
/// The setup room's freeplay briefcase: the bomb's time and module count, needy modules and
/// hardcore (one strike), and the button that starts the bomb. The settings are kept for the next
/// visit unless the demo settings forget them.
/// </summary>
public class FreeplayDevice : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger(typeof(FreeplayDevice));

	public const float TIME_STEP = 30f;
	public const float MIN_TIME = 30f;
	public const float MAX_TIME = 600f;
	public const int MIN_MODULE_COUNT = 3;

	public Selectable TimeIncrement;
	public Selectable TimeDecrement;
	public Selectable ModuleCountIncrement;
	public Selectable ModuleCountDecrement;
	public ToggleSwitch NeedyToggle;
	public ToggleSwitch HardcoreToggle;
	public Selectable StartButton;

	public TextMeshPro TimeText;
	public TextMeshPro ModuleCountText;
	public DifficultyIndicator DifficultyIndicator;

	protected static FreeplaySettings lastSettings;

	public FreeplaySettings CurrentSettings { get; protected set; }

	void Awake()
	{
		if (lastSettings == null || DemoManager.Instance.Settings.ForgetLastGameSettings)
		{
			lastSettings = FreeplaySettings.CreateDefaultFreeplaySettings();
		}
		// Working on a clone keeps edits out of lastSettings until a game is actually started.
		CurrentSettings = (FreeplaySettings)lastSettings.Clone();

		TimeIncrement.OnInteract += () => ChangeTime(TIME_STEP);
		TimeDecrement.OnInteract += () => ChangeTime(-TIME_STEP);
		ModuleCountIncrement.OnInteract += () => ChangeModuleCount(1);
		ModuleCountDecrement.OnInteract += () => ChangeModuleCount(-1);
		StartButton.OnInteract += StartFreeplay;
		// Toggles write straight into the settings and redraw, without the button sound the step
		// buttons play.
		NeedyToggle.OnToggle += state => { CurrentSettings.HasNeedy = state; UpdateDisplay(); };
		HardcoreToggle.OnToggle += state => { CurrentSettings.IsHardCore = state; UpdateDisplay(); };
	}

	void Start()
	{
		NeedyToggle.SetInitialState(CurrentSettings.HasNeedy);
		HardcoreToggle.SetInitialState(CurrentSettings.IsHardCore);
		UpdateDisplay();
	}

	public int GetMaxModuleCount()
	{
		// Never below 11, even when the mod manager reports fewer.
		return Math.Max(11, ModManager.Instance.GetMaximumModules());
	}

	protected bool ChangeTime(float delta)
	{
		// For example, 570 + 30 gives 600, and pressing again stays at 600.
		CurrentSettings.Time = Mathf.Clamp(CurrentSettings.Time + delta, MIN_TIME, MAX_TIME);
		OnButtonPressed();
		return false;
	}

	protected bool ChangeModuleCount(int delta)
	{
		// For example, 3 - 1 clamps back to 3.
		CurrentSettings.ModuleCount = Mathf.Clamp(CurrentSettings.ModuleCount + delta, MIN_MODULE_COUNT, GetMaxModuleCount());
		OnButtonPressed();
		return false;
	}

	protected void OnButtonPressed()
	{
		MasterAudio.PlaySound3DAtTransformAndForget("menubuttonpressed", transform);
		UpdateDisplay();
	}

	protected void UpdateDisplay()
	{
		TimeSpan time = TimeSpan.FromSeconds(CurrentSettings.Time);
		// Shows whole minutes and two-digit seconds, so 330 shows as 5:30 and 600 as 10:00.
		TimeText.text = string.Format("{0}:{1:00}", (int)time.TotalMinutes, time.Seconds);
		ModuleCountText.text = CurrentSettings.ModuleCount.ToString();
		DifficultyIndicator.Configure(CurrentSettings.Time, CurrentSettings.ModuleCount, CurrentSettings.HasNeedy, CurrentSettings.IsHardCore);
	}

	protected bool StartFreeplay()
	{
		MasterAudio.PlaySound3DAtTransformAndForget("menubuttonpressed", transform);
		KTInputManager.Instance.AddInteractionPunch(StartButton.transform.position, AbstractHapticUtil.HapticType.BombBinderButton);
		// Only a started game is remembered, so leaving without starting drops the edits.
		lastSettings = (FreeplaySettings)CurrentSettings.Clone();
		logger.InfoFormat("Starting freeplay: {0}", CurrentSettings);

		ProgressionManager.Instance.RecordStartedAGame();
		GameplayState.MissionToLoad = FreeplayMissionGenerator.FREEPLAY_MISSION_ID;
		// A separate clone, so later edits to CurrentSettings can't reach the settings handed to
		// the round.
		GameplayState.FreeplaySettings = (FreeplaySettings)CurrentSettings.Clone();
		SceneManager.Instance.EnterGameplayState(false);
		return false;
	}
}
