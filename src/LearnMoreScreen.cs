/*
 * Abstract base for the game-overview screens. Subclasses supply the buttons and the CurrentState
 * property, and this class handles root selection, back input and finishing. Finish records the
 * overview as watched and its mission as beaten, then routes by currentState. On the first showing
 * it goes to verification, then the controls tutorial intro, then the unlock exit. From the
 * verification screen it pops back; in any other state it releases input and exits the transition.
 * During FirstShowing, back input is ignored, so only a subclass button can finish.
 */
using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using DarkTonic.MasterAudio;
using I2.Loc;
using InControl;
using TMPro;
using UnityEngine;

public abstract class LearnMoreScreen : MenuScreen
{
	public enum State
	{
		FirstShowing,
		VerificationScreenLearnMore,
		FromSetupRoom
	}

	/// <summary>
	/// Defaults to VerificationScreenLearnMore until something sets another state.
	/// </summary>
	protected LearnMoreScreen.State currentState = LearnMoreScreen.State.VerificationScreenLearnMore;
	public TextMeshPro NextButtonText;
	public GameObject NextButton;

	protected override void Awake()
	{
		base.Awake();
		this.SetupButtons(base.GetComponent<Selectable>());
	}

	public override void SetupSelection()
	{
		base.SetupSelection();
		KTInputManager.Instance.RootSelectable = base.GetComponent<Selectable>();
		KTInputManager.Instance.SelectRootDefault();
	}

	public override void ReleaseSelection()
	{
		base.ReleaseSelection();
		KTInputManager.Instance.RootSelectable = null;
	}

	protected abstract void SetupButtons(Selectable buttonParent);

	protected override void Update()
	{
		base.Update();
		if (this.selectionActive)
		{
			InputControl action = (!AbstractPlatformUtil.Instance.SwapControllerButtons()) ? KTInputManager.CurrentDevice.Action2 : KTInputManager.CurrentDevice.Action1;
			if (this.currentState != LearnMoreScreen.State.FirstShowing && action.WasPressed)
			{
				this.Finish();
			}
			else if (Input.GetKeyDown(KeyCode.Escape) && KTInputManager.Instance.CurrentControlType == ControlType.Touch && this.currentState != LearnMoreScreen.State.FirstShowing)
			{
				this.Finish();
			}
		}
	}

	protected void Finish()
	{
		// Record that we completed the game overview info
		ProgressionManager.Instance.RecordHasWatchedGameOverview();
		ProgressionManager.Instance.RecordBeatMission(Assets.Scripts.Missions.MissionManager.GAME_OVERVIEW_MISSION_ID);

		switch (this.currentState)
		{
		case LearnMoreScreen.State.FirstShowing:
			// In demo mode the current bomb classification is unlocked first, so the next check
			// skips verification.
			if (DemoManager.Instance.Settings.SkipVerificationFlow)
			{
				logger.InfoFormat("DemoMode: {0}. Skipping verification flow by unlocking the current bomb classification.", DemoManager.Instance.Settings.Mode);
				ProgressionManager.Instance.RecordUnlockedBombClass(Assets.Scripts.Rules.RuleManager.Instance.GetManualVersion());
			}
			// Verification takes priority; the controls tutorial is offered only when no
			// verification is needed.
			if (!ProgressionManager.Instance.HasUnlockedCurrentBombClass() && AbstractPlatformUtil.Instance.RequiresVerificationScreen())
			{
				this.ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.VerificationScreen, MenuManager.TransitionType.Swap, null);
			}
			else if (!ProgressionManager.Instance.HasCompletedControlsTutorial() && AbstractPlatformUtil.Instance.IsControlsTutorialAvailable())
			{
				this.ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ControlsTutorialIntro, MenuManager.TransitionType.Swap, null);
			}
			else
			{
				SceneManager.Instance.UnlockState.ExitTransition();
			}
			break;
		case LearnMoreScreen.State.VerificationScreenLearnMore:
			this.ParentMenuManager.PopScreen(null);
			break;
		case LearnMoreScreen.State.FromSetupRoom:
		// Any unlisted state is handled the same way as FromSetupRoom.
		default:
			this.ReleaseSelection();
			SceneManager.Instance.UnlockState.ExitTransition();
			break;
		}
	}

	public abstract LearnMoreScreen.State CurrentState
	{
		get;
		set;
	}
}
