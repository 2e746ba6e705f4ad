using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Logging;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using Assets.Scripts.Rules;
using Assets.Scripts.Services;
using Assets.Scripts.Settings;
using Assets.Scripts.Stats;
using log4net;
using System.Collections;
using UnityEngine;

/// <summary>
/// The preloading scene: sets up logging and the managers, then shows the title screen until the
/// player presses continue, and loads the main scene.
/// </summary>
public class LoadingManager : MonoBehaviour
{
	public TitleScreen TitleScreen;

	public string MainSceneName = "mainScene";

	protected static ILog logger = LogManager.GetLogger(typeof(LoadingManager));

	public bool IsListeningForContinue { get; protected set; }

	private void Awake()
	{
		LogMan.SetupInitialLogging();
		BuildInfoManager.Instance.Initialize();
		logger.InfoFormat("Build version: {0}", BuildInfoManager.Instance.BuildInfo.Version);
		StartCoroutine(Load());
	}

	/// <summary>
	/// The managers start in the order TestSceneBootstrap gives; each is awaited before the next.
	/// </summary>
	private IEnumerator Load()
	{
		AbstractServices.Instance.Initialize();

		PlayerSettingsManager.Instance.Initialize();
		while (!PlayerSettingsManager.Instance.Initialized)
		{
			yield return null;
		}

		DemoManager.Instance.Initialize();
		while (!DemoManager.Instance.Initialized)
		{
			yield return null;
		}

		ModSettingsManager.Instance.Initialize();
		while (!ModSettingsManager.Instance.Initialized)
		{
			yield return null;
		}

		StatsIDs.Initialize();

		ProgressionManager.Instance.Initialize();
		RuleManager.Instance.Initialize();

		// The platform, its player and the command line are set up once per program run; a
		// language change loads this scene again.
		if (AbstractPlatformUtil.Instance.PlayerController == null)
		{
			AbstractPlatformUtil.Instance.Initialize();
		}

		if (KTInputManager.Instance == null)
		{
			DontDestroyOnLoad(Instantiate(Resources.Load<GameObject>("All/Prefabs/KTInputManager")));
		}
		if (MusicManager.Instance == null)
		{
			Instantiate(Resources.Load<GameObject>("All/Prefabs/MusicManager"));
		}
		KTInputManager.Instance.SetPlayerController(AbstractPlatformUtil.Instance.PlayerController);
		AbstractPlatformUtil.Instance.PlayerController.FloatingHoldableTargetTransform.Initialize();
		KTInputManager.Instance.SetControlType(ControlType.Gamepad);

		TitleScreen.Initialize();
		logger.Info("Title screen ready; waiting for continue.");
		IsListeningForContinue = true;
	}

	private void Update()
	{
		if (!IsListeningForContinue)
		{
			return;
		}
		bool skip = AbstractPlatformUtil.Instance.IsSkipTitleScreenSupported() && PlayerSettingsManager.Instance.PlayerSettings.SkipTitleScreen;
		if (skip || InControl.InputManager.AnyKeyIsPressed || KTInputManager.CurrentDevice.Action1.WasPressed)
		{
			IsListeningForContinue = false;
			logger.Info("Continue pressed; loading the main scene.");
			AbstractPlatformUtil.Instance.GetSceneLoader().LoadScene(MainSceneName);
		}
	}
}
