/*
 * Brings up the game's global systems for a test scene. Awake sets the physics step and starts a
 * coroutine that initializes, in order, logging, services, player settings, the demo manager and
 * the mod settings manager, waiting frame by frame until each manager reports Initialized. It then
 * initializes stats and the platform utility, and finally creates the input manager from Resources
 * and wires it to the platform's player controller. Start is called by Unity independently of that
 * coroutine. It sets up the bomb binder if one is present, initializes camera rigs, and switches
 * all Selectables and the input manager to motion controls.
 */
using Assets.Scripts;
using Assets.Scripts.Missions;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using Assets.Scripts.Services;
using Assets.Scripts.Settings;
using Assets.Scripts.Stats;
using UnityEngine;
using System.Collections;

using Object = UnityEngine.Object;
using Assets.Scripts.Logging;

public class TestSceneBootstrap : MonoBehaviour
{
	public GlobalPrefabs GlobalPrefabsPrefab;

	// Use this for initialization
	private void Awake()
	{
		// We're bumping this up to a smoother 90fps, since our target platforms are so high-powered
		Time.fixedDeltaTime = 0.011111111f;

		StartCoroutine(Initialize());
	}

	protected IEnumerator Initialize()
	{
		LogMan.SetupInitialLogging();

		AbstractServices.Instance.Initialize();

		PlayerSettingsManager.Instance.Initialize();
		// Each manager is started and then awaited before the next one begins, so they come up one
		// at a time in this order.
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

		AbstractPlatformUtil.Instance.Initialize();

		GameObject inputManagerObject = Object.Instantiate(Resources.Load<GameObject>("All/Prefabs/KTInputManager"));
		inputManagerObject.GetComponent<KTInputManager>();
		// Clearing the root leaves nothing selected until a page assigns its own root, as
		// TextSizeTestPage.SetupSelectable does.
		KTInputManager.Instance.RootSelectable = null;
		KTInputManager.Instance.SetPlayerController(AbstractPlatformUtil.Instance.PlayerController);
		AbstractPlatformUtil.Instance.PlayerController.FloatingHoldableTargetTransform.Initialize();
		// Mouse control is set here, while Start sets Motion, so the final control type depends on
		// which of the two runs last.
		KTInputManager.Instance.SetControlType(ControlType.Mouse);
	}

	private void Start()
	{
		// Hooking up other things that need to occur once we're back in the scene.
		BombBinder bombBinder = FindObjectOfType<BombBinder>();
		// Progression and mission managers are only initialized when a BombBinder exists, and
		// before its table of contents is built.
		if (bombBinder != null)
		{
			ProgressionManager.Instance.Initialize();
			MissionManager.Instance.Initialize();
			bombBinder.MissionTableOfContentsPageManager.Init(false);
			bombBinder.ShowInitialPage(true);
		}

		AbstractCameraRig[] cameraRigs = FindObjectsOfType<AbstractCameraRig>();
		foreach (AbstractCameraRig rig in cameraRigs)
		{
			rig.Initialize();
		}

		// All current test views use the motion control mouse
		Selectable[] selectables = FindObjectsOfType<Selectable>();
		foreach (Selectable selectable in selectables)
		{
			selectable.ActivateMotionControls();
		}
		KTInputManager.Instance.SetControlType(ControlType.Motion);
	}
}
