using log4net;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Platform;

/// <summary>
/// The mod manager's room and screens. At start (with the setup room in the scene) it shows the
/// mod warning once when mods are installed and goes on to setup; in the mod manager scene (opened
/// from setup, no setup room) it opens on the mod manager's main menu. Leaving loads the mods.
/// </summary>
public class ModManagerState : MonoBehaviour
{
	public Room Room;
	public MenuManager MenuManager;
	public float FadeInTime = 1f;
	public float FadeOutTime = 1f;

	protected static ILog logger = LogManager.GetLogger(typeof(ModManagerState));

	/// <summary>
	/// The warning is shown once per session, not again when coming back from the mod manager.
	/// </summary>
	protected static bool warningShown;

	protected MenuManager.ScreenType firstScreen;
	protected bool exiting;

	protected void Awake()
	{
		Room.gameObject.SetActive(false);
	}

	public void EnterState()
	{
		exiting = false;
		firstScreen = MenuManager.ScreenType.None;
		if (SceneManager.Instance.SetupState == null)
		{
			firstScreen = MenuManager.ScreenType.ModManagerLoadingScreen;
		}
		else if (!warningShown && AbstractPlatformUtil.Instance.AreModsSupported() && ModManager.Instance.ModsFound())
		{
			warningShown = true;
			firstScreen = MenuManager.ScreenType.ModWarningScreen;
		}
		logger.InfoFormat("Entering mod manager state ({0})", firstScreen);
		if (firstScreen != MenuManager.ScreenType.None)
		{
			// The room holds the state's menu manager, which wakes (and so becomes
			// MenuManager.Instance) only here, when it has a screen to show.
			Room.gameObject.SetActive(true);
			MenuManager.LoadScreen(firstScreen);
		}
	}

	public void EnterTransitionComplete()
	{
		if (firstScreen != MenuManager.ScreenType.None)
		{
			MenuManager.TransitionToScreen(firstScreen, MenuManager.TransitionType.PushToDepth, null);
		}
		else
		{
			// Nothing to show: straight on to the setup room.
			SceneManager.Instance.EnterSetupState();
		}
	}

	/// <summary>
	/// Fades out and loads the main scene again, whose setup room is then built with what the mods
	/// now loaded bring (their holdables and missions).
	/// </summary>
	public void ExitTransition()
	{
		if (exiting)
		{
			return;
		}
		exiting = true;
		SceneManager.Instance.FadeOut(FadeOutTime, delegate
		{
			ExitState();
			AbstractPlatformUtil.Instance.GetSceneLoader().LoadScene("mainScene");
		});
	}

	public void ExitState()
	{
		MenuManager.Cleanup();
		Room.gameObject.SetActive(false);
	}
}
