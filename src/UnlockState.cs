using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using log4net;
using UnityEngine;

/// <summary>
/// The room of the unlock screens: the game overview, the verification screen, the controls
/// tutorial and the language choice. Its room stays inactive outside the state.
/// </summary>
public class UnlockState : MonoBehaviour
{
	public enum DisplayType
	{
		/// <summary>
		/// Every screen still due, in the order a first start shows them: overview, verification,
		/// controls tutorial.
		/// </summary>
		AllApplicableScreens,
		GameOverview,
		Controls,
		LanguageSelect
	}

	/// <summary>
	/// The laser pointer reaches only this far in the small unlock room.
	/// </summary>
	public const float MaxLaserDistanceOverride = 3f;

	public GameObject Room;

	public MenuManager MenuManager;

	/// <summary>
	/// Moves the camera between the title view (target -1) and the tutorial views (0 and up).
	/// </summary>
	public Animator CameraAnimator;

	public float FadeInTime = 1f;

	protected MenuManager.ScreenType firstScreen;

	protected bool exiting;

	protected static ILog logger = LogManager.GetLogger(typeof(UnlockState));

	protected void Awake()
	{
		Room.SetActive(false);
	}

	public void EnterState(DisplayType type)
	{
		logger.InfoFormat("Entering unlock state ({0})", type);
		exiting = false;
		Room.SetActive(true);
		KTInputManager.Instance.SetMaxLaserDistance(MaxLaserDistanceOverride);
		SetCameraAnimationTarget(-1);
		MusicManager.Instance.PlayTitleMusic();
		firstScreen = MenuManager.ScreenType.None;
		switch (type)
		{
		case DisplayType.AllApplicableScreens:
			if (!ProgressionManager.Instance.HasWatchedGameOverview())
			{
				ShowGameOverview(LearnMoreScreen.State.FirstShowing);
			}
			else if (!ProgressionManager.Instance.HasUnlockedCurrentBombClass() && AbstractPlatformUtil.Instance.RequiresVerificationScreen())
			{
				firstScreen = MenuManager.ScreenType.VerificationScreen;
			}
			else if (!ProgressionManager.Instance.HasCompletedControlsTutorial() && AbstractPlatformUtil.Instance.IsControlsTutorialAvailable())
			{
				firstScreen = MenuManager.ScreenType.ControlsTutorialIntro;
			}
			break;
		case DisplayType.GameOverview:
			ShowGameOverview(LearnMoreScreen.State.FromSetupRoom);
			break;
		case DisplayType.Controls:
			firstScreen = MenuManager.ScreenType.ControlsTutorialIntro;
			break;
		case DisplayType.LanguageSelect:
			firstScreen = MenuManager.ScreenType.LanguageScreen;
			break;
		}
		if (firstScreen != MenuManager.ScreenType.None)
		{
			MenuManager.LoadScreen(firstScreen);
		}
	}

	protected void ShowGameOverview(LearnMoreScreen.State state)
	{
		firstScreen = MenuManager.ScreenType.LearnMoreScreen;
		LearnMoreScreen screen = (LearnMoreScreen)MenuManager.LoadScreen(firstScreen);
		screen.CurrentState = state;
	}

	/// <summary>
	/// The first screen enters once the picture has faded in.
	/// </summary>
	public void EnterTransitionComplete()
	{
		if (firstScreen != MenuManager.ScreenType.None)
		{
			MenuManager.TransitionToScreen(firstScreen, MenuManager.TransitionType.PushToDepth, null);
		}
		else
		{
			ExitTransition();
		}
	}

	/// <summary>
	/// Leaves the unlock screens for the setup room, which fades in.
	/// </summary>
	public void ExitTransition()
	{
		if (exiting)
		{
			return;
		}
		exiting = true;
		SceneManager.Instance.EnterSetupState();
	}

	public void ExitState()
	{
		MenuManager.Cleanup();
		KTInputManager.Instance.ClearMaxLaserDistance();
		Room.SetActive(false);
	}

	public void SetCameraAnimationTarget(int target)
	{
		if (CameraAnimator != null)
		{
			CameraAnimator.SetInteger("CameraTarget", target);
		}
	}
}
