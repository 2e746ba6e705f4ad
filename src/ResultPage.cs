/*
 * Base for the bomb binder results pages. Awake wires the continue or restart-demo button, the
 * retry button and a hidden stamp; ShowResultsPage stores the dismiss callback, hands input focus
 * to the binder's buttons immediately or after a delay, and starts the subclass's reveal
 * coroutine. A button press while that coroutine runs skips to the finished page; a press after it
 * ends calls the dismiss callback once with Continue or Retry. Subclasses must clear
 * displayRoutine when their coroutine finishes, or presses keep being treated as skips.
 */
using System.Collections;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Services;
using Assets.Scripts.Stats;
using Assets.Scripts.Utility;
using Assets.Scripts.BombBinder;
using Assets.Scripts.Input;

public abstract class ResultPage : MonoBehaviour, IAdditionalPageSelectable
{
	public enum UserAction
	{
		Continue, Retry
	}

	public delegate void OnDismissEvent(UserAction action);

	public BombBinder BombBinder;
	public Selectable ContinueButton, RetryButton, RestartDemoButton;
	public MissionIdentifierText MissionName;
	public float InitialDelay;
	public Transform StampSpawn;
	public BombBinderStamp.StampTypeEnum StampType;
	public float AfterStampPause;
	public LeaderboardPage Leaderboard;

	protected Coroutine displayRoutine;
	protected OnDismissEvent onDismiss;
	protected BombBinderStamp stamp;
	/// <summary>
	/// Guards so new achievements are announced at most once, whether the reveal finishes or is
	/// skipped.
	/// </summary>
	protected bool hasDisplayedAchievements;
	/// <summary>
	/// Captured when the page is shown; when true, dismissal waits one second.
	/// </summary>
	protected bool hasQueuedAchievements;

	public void Awake()
	{
		hasDisplayedAchievements = false;
		// In demo mode the restart-demo button takes the continue button's place and calls the
		// same Continue handler.
		if (DemoManager.Instance.Settings.ShowRestartDemoLabels)
		{
			if (ContinueButton != null)
			{
				ContinueButton.gameObject.SetActive(false);
			}
			if (RestartDemoButton != null)
			{
				RestartDemoButton.gameObject.SetActive(true);
				RestartDemoButton.OnInteract += Continue;
			}
		}
		else
		{
			if (RestartDemoButton != null)
			{
				RestartDemoButton.gameObject.SetActive(false);
			}
			if (ContinueButton != null)
			{
				ContinueButton.gameObject.SetActive(true);
				ContinueButton.OnInteract += Continue;
			}
		}

		if (RetryButton != null)
		{
			RetryButton.OnInteract += Retry;
		}

		if (StampSpawn != null)
		{
			// The stamp is created once and kept hidden until a subclass reveals it.
			stamp = Instantiate(BombBinder.StampPrefab, StampSpawn);
			stamp.Show(StampType);
			stamp.gameObject.SetActive(false);
		}
	}

	public virtual void DebugShowResultsPage()
	{
		stamp.gameObject.SetActive(false);
		ShowResultsPage(action => { }, 0);
	}

	public virtual void ShowResultsPage(OnDismissEvent onDismiss, float delayBeforeInteractionAllowed)
	{
		this.onDismiss = onDismiss;
		hasQueuedAchievements = AbstractServices.Instance.HasQueuedAchievements();
		// A delay of zero or less gives the buttons focus at once; otherwise focus waits so an
		// early press cannot dismiss the page.
		if (delayBeforeInteractionAllowed <= 0)
		{
			SetupSelectable();
		}
		else
		{
			StartCoroutine(Util.PerformDelegateAfterDelayRoutine(delayBeforeInteractionAllowed, () =>
			{
				SetupSelectable();
			}));
		}
		displayRoutine = StartCoroutine(DisplayCoroutine());
	}

	/// <summary>
	/// Rebuilds the binder's child selectables: slot 0 is continue or restart-demo, and slot 1 is
	/// retry when it exists. With retry the default is 1, so retry is focused first, unless demo
	/// mode resets it to 0.
	/// </summary>
	protected void SetupSelectable()
	{
		//Configure the interactable settings of the page
		if (RetryButton != null)
		{
			BombBinder.Selectable.Children = new Selectable[2];
			BombBinder.Selectable.DefaultSelectableIndex = 1;
			BombBinder.Selectable.Children[1] = RetryButton;
			RetryButton.Parent = BombBinder.Selectable;
			RetryButton.Init();
		}
		else
		{
			BombBinder.Selectable.Children = new Selectable[1];
			BombBinder.Selectable.DefaultSelectableIndex = 0;
		}

		if (DemoManager.Instance.Settings.ShowRestartDemoLabels)
		{
			BombBinder.Selectable.Children[0] = RestartDemoButton;
			RestartDemoButton.Parent = BombBinder.Selectable;
			RestartDemoButton.Init();
			BombBinder.Selectable.DefaultSelectableIndex = 0;
		}
		else
		{
			BombBinder.Selectable.Children[0] = ContinueButton;
			ContinueButton.Parent = BombBinder.Selectable;
			ContinueButton.Init();
		}

		// Handing the binder to the input manager as root makes these buttons the only navigable
		// targets.
		KTInputManager.Instance.RootSelectable = BombBinder.Selectable;
		KTInputManager.Instance.SelectRootDefault();
	}

	public bool Continue()
	{
		return ButtonPressed(UserAction.Continue);
	}

	public bool Retry()
	{
		return ButtonPressed(UserAction.Retry);
	}

	protected abstract IEnumerator DisplayCoroutine();
	protected abstract void ImmediatelyShow();

	/// <summary>
	/// Shared end step for the finished and the skipped reveal; the leaderboard is tried half a
	/// second later.
	/// </summary>
	protected void OnDisplayRoutineComplete()
	{
		if (!hasDisplayedAchievements)
		{
			StatsManager.Instance.DisplayNewAchievements();
			hasDisplayedAchievements = true;
		}
		StartCoroutine(Util.PerformDelegateAfterDelayRoutine(0.5f, () =>
		{
			if (Leaderboard != null)
			{
				Leaderboard.TryDisplayLeaderboard();
			}
		}));
	}

	/// <summary>
	/// Two-stage press: while the reveal runs, a press stops it, shows everything and briefly
	/// removes input focus; once it has ended, a press removes focus and invokes the dismiss
	/// callback. It always returns false.
	/// </summary>
	public bool ButtonPressed(UserAction action)
	{
		if (displayRoutine == null)
		{
			KTInputManager.Instance.RootSelectable = null;
			if (onDismiss != null)
			{
				if (hasQueuedAchievements)
				{
					StartCoroutine(Util.PerformDelegateAfterDelayRoutine(1, () =>
					{
                        onDismiss(action);
						// Clearing the callback after use means later presses dismiss nothing.
						onDismiss = null;
					}));
				}
				else
				{
					onDismiss(action);
					onDismiss = null;
				}
			}
		}
		else
		{
			StopCoroutine(displayRoutine);
			displayRoutine = null;
			ImmediatelyShow();
			OnDisplayRoutineComplete();
			// Focus is removed for 0.2 seconds and then restored, so the press that skipped the
			// reveal does not also dismiss the page.
			var rootSel = KTInputManager.Instance.RootSelectable;
			KTInputManager.Instance.RootSelectable = null;
			StartCoroutine(Util.PerformDelegateAfterDelayRoutine(0.2f, () =>
			{
				KTInputManager.Instance.RootSelectable = rootSel;
				KTInputManager.Instance.SelectRootDefault();
			}));
		}
        return false;
	}

	public Selectable ParentSelectable()
	{
		return BombBinder.Selectable;
	}

	public Selectable.OnCancelHandler OnCancel()
	{
		return null;
	}
}
