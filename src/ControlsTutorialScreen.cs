using System;
using Assets.Scripts.Input;
using Assets.Scripts.Menu.ControlsTutorial;
using Assets.Scripts.Platform;
using Assets.Scripts.Utility;
using UnityEngine;

/// <summary>
/// The gamepad controls tutorial: pick up a bomb, cut a wire, pick up a second bomb, press its
/// button, turn it over, then let everything go. Each state's setter branch subscribes the
/// handler that moves to the next state; handlers only move forward.
/// </summary>
public class ControlsTutorialScreen : MenuScreen
{
	/// <summary>
	/// Order matters: handlers compare states with &lt; to advance only forward.
	/// </summary>
	public enum State
	{
		NotRunning,
		Waiting,
		SelectBomb,
		CutWire,
		PlacingNewBomb,
		SelectNewBombA,
		SelectNewBombB,
		PressButton,
		PressButtonDeselectWires,
		Rotate,
		Inspect,
		DeselectAndFinish
	}

	public Selectable Bomb1;

	public Selectable Bomb2;

	public Selectable Bomb2WireModule;

	public Transform Bomb1PlacementAnchor;

	public HoldableTarget Bomb1HoldableTarget;

	protected State currentState;

	protected bool paused;

	protected bool hasStarted;

	protected bool startTutorialOnResume;

	protected bool transitioningAway;

	protected FloatingHoldable currentFloatingHoldable;

	protected FloatingHoldable rotateHoldable;

	protected FaceEnum rotateStartFace;

	/// <summary>
	/// Where the player was when the dossier came up: the selection and the bomb in hand with its
	/// turn, given back when the dossier is put down.
	/// </summary>
	protected Selectable pausedParentSelectable;

	protected FloatingHoldable oldHoldable;

	protected Quaternion oldBaseRotation;

	protected float oldZSpin;

	protected Vector3 oldTilt;

	/// <summary>
	/// Invoked from Update on the frame the held floating holdable goes from non-null to null.
	/// </summary>
	protected Action OnLetGoOfAllObjects;

	public State CurrentState
	{
		get
		{
			return currentState;
		}
		set
		{
			if (paused || currentState == value)
			{
				return;
			}
			State previous = currentState;
			currentState = value;
			logger.InfoFormat("Controls tutorial changed to state {0}", currentState);
			switch (currentState)
			{
			case State.SelectBomb:
				Bomb1.OnInteract += delegate
				{
					if (CurrentState < State.CutWire)
					{
						PlayCorrectSound();
						CurrentState = State.CutWire;
					}
					return true;
				};
				break;
			case State.CutWire:
				Bomb1.GetComponentInChildren<TutorialWireSetComponent>().OnWireSnipped += delegate(int wireIndex)
				{
					// Only the third wire finishes the step.
					if (wireIndex == 2 && CurrentState < State.PlacingNewBomb)
					{
						PlayCorrectSound();
						CurrentState = State.PlacingNewBomb;
					}
				};
				break;
			case State.PlacingNewBomb:
				PlaceNewBomb();
				break;
			case State.SelectNewBombA:
			case State.SelectNewBombB:
				if (previous != State.SelectNewBombA)
				{
					Bomb2.OnInteract += delegate
					{
						Bomb1.GetComponent<FloatingHoldable>().HoldableTarget = Bomb1HoldableTarget;
						if (CurrentState < State.PressButton)
						{
							PlayCorrectSound();
							CurrentState = State.PressButton;
						}
						return true;
					};
				}
				if (currentState == State.SelectNewBombA)
				{
					OnLetGoOfAllObjects += delegate
					{
						if (CurrentState < State.SelectNewBombB)
						{
							CurrentState = State.SelectNewBombB;
						}
					};
				}
				break;
			case State.PressButton:
				if (previous < State.PressButton)
				{
					Bomb2.GetComponentInChildren<TutorialButtonComponent>().OnReleaseAction += delegate
					{
						if (CurrentState < State.Rotate)
						{
							PlayCorrectSound();
							CurrentState = State.Rotate;
						}
					};
					if (Bomb2WireModule != null)
					{
						Bomb2WireModule.OnInteract += delegate
						{
							if (CurrentState < State.PressButtonDeselectWires)
							{
								CurrentState = State.PressButtonDeselectWires;
							}
							return true;
						};
						Bomb2WireModule.OnCancel += delegate
						{
							if (CurrentState == State.PressButtonDeselectWires)
							{
								CurrentState = State.PressButton;
							}
							return false;
						};
					}
				}
				break;
			case State.Rotate:
				rotateHoldable = Bomb2.GetComponent<FloatingHoldable>();
				rotateStartFace = rotateHoldable.ActiveFace;
				break;
			case State.DeselectAndFinish:
				OnLetGoOfAllObjects += Finish;
				break;
			}
		}
	}

	public override void Load()
	{
		if (!loaded)
		{
			// Bomb2 stays hidden until the first bomb has been dealt with.
			Bomb2.gameObject.SetActive(false);
			loaded = true;
		}
	}

	protected void OnEnable()
	{
		CurrentState = State.Waiting;
	}

	public override void EnterScreenComplete()
	{
		base.EnterScreenComplete();
		SceneManager.Instance.UnlockState.SetCameraAnimationTarget(0);
		SetTutorialControllerVisible(true);
		foreach (ControllerCallouts callouts in FindObjectsOfType<ControllerCallouts>())
		{
			callouts.Screen = this;
		}
		StartCoroutine(Util.PerformDelegateAfterDelayRoutine(0.75f, delegate
		{
			if (!paused)
			{
				StartTutorial();
			}
			else
			{
				startTutorialOnResume = true;
			}
		}));
	}

	public override void SetupSelection()
	{
		base.SetupSelection();
		if (hasStarted)
		{
			KTInputManager.Instance.RootSelectable = GetComponent<Selectable>();
			KTInputManager.Instance.SelectRootDefault();
		}
	}

	public override void ReleaseSelection()
	{
		base.ReleaseSelection();
		KTInputManager.Instance.RootSelectable = null;
	}

	public override void Pause()
	{
		base.Pause();
		paused = true;
		foreach (ControllerCallouts callouts in FindObjectsOfType<ControllerCallouts>())
		{
			callouts.Pause();
		}
	}

	public override void Resume()
	{
		base.Resume();
		paused = false;
		foreach (ControllerCallouts callouts in FindObjectsOfType<ControllerCallouts>())
		{
			callouts.Resume();
		}
		if (startTutorialOnResume)
		{
			startTutorialOnResume = false;
			StartTutorial();
		}
	}

	protected override void Cleanup()
	{
		foreach (ControllerCallouts callouts in FindObjectsOfType<ControllerCallouts>())
		{
			callouts.Reset();
		}
		base.Cleanup();
	}

	protected void StartTutorial()
	{
		CurrentState = State.SelectBomb;
		if (selectionActive)
		{
			KTInputManager.Instance.RootSelectable = GetComponent<Selectable>();
			KTInputManager.Instance.SelectRootDefault();
		}
		hasStarted = true;
	}

	protected override void Update()
	{
		FloatingHoldable previousHoldable = currentFloatingHoldable;
		currentFloatingHoldable = GetHeldHoldable();
		if (currentFloatingHoldable != null && currentFloatingHoldable != previousHoldable)
		{
			OnHeld(currentFloatingHoldable);
		}
		if (previousHoldable != null && currentFloatingHoldable == null && OnLetGoOfAllObjects != null)
		{
			OnLetGoOfAllObjects();
		}
		// Turning the held bomb over to its other face finishes the Rotate step.
		if (currentState == State.Rotate && !paused && currentFloatingHoldable == rotateHoldable && HasTurnedOver())
		{
			PlayCorrectSound();
			CurrentState = State.DeselectAndFinish;
		}
		// The dossier comes up through the tutorial's own menu manager; the base check then finds
		// the selection released and pushes nothing onto the title's menus.
		if (hasStarted && selectionActive && AllowDossierMenu && AbstractPlatformUtil.Instance.AllowMenuHotkey() && KTInputManager.Instance.MenuHotkeyDown())
		{
			ShowDossier();
		}
		base.Update();
	}

	protected virtual FloatingHoldable GetHeldHoldable()
	{
		return KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable();
	}

	/// <summary>
	/// Called on the frame a holdable comes into hand; the gamepad's own interaction already drives
	/// the steps.
	/// </summary>
	protected virtual void OnHeld(FloatingHoldable holdable)
	{
	}

	protected virtual bool HasTurnedOver()
	{
		return rotateHoldable.ActiveFace != rotateStartFace;
	}

	/// <summary>
	/// Pauses the tutorial and brings up the dossier in front of it. The bomb in hand is taken out
	/// of the hand without letting go, so picking up the dossier leaves it where it is.
	/// </summary>
	protected void ShowDossier()
	{
		pausedParentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentParent();
		oldHoldable = KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable();
		oldBaseRotation = KTInputManager.Instance.SelectableManager.GetBaseHeldObjectTransform().rotation;
		oldZSpin = KTInputManager.Instance.SelectableManager.GetZSpin();
		oldTilt = KTInputManager.Instance.SelectableManager.GetHeldObjectTiltEulerAngles();
		Pause();
		ReleaseSelection();
		KTInputManager.Instance.SelectableManager.TutorialSetHoldable(null);

		MenuManagerControlsTutorialDossier dossierManager = new GameObject("ControlsTutorialDossier").AddComponent<MenuManagerControlsTutorialDossier>();
		dossierManager.transform.parent = ParentMenuManager.transform;
		dossierManager.transform.localPosition = Vector3.zero;
		dossierManager.TutorialScreen = this;
		dossierManager.OnScreenExitComplete = HideDossier;
		dossierManager.TransitionToScreen(MenuManager.ScreenType.DossierMenuScreen, MenuManager.TransitionType.PushToDepth);
	}

	/// <summary>
	/// Once the dossier is put down, the bomb is back in hand as it was turned and the selection
	/// where it was: picking up the dossier set the held pose, spin and tilt for the dossier, and
	/// the controls turn the bomb from what is restored here.
	/// </summary>
	protected void HideDossier()
	{
		KTInputManager.Instance.SelectableManager.TutorialSetHoldable(oldHoldable);
		KTInputManager.Instance.SelectableManager.SetBaseHeldObjectTransformRotation(oldBaseRotation);
		KTInputManager.Instance.SelectableManager.SetZSpin(oldZSpin);
		KTInputManager.Instance.SelectableManager.SetHeldObjectTiltEulerAngles(oldTilt);
		Resume();
		SetupSelection();
		KTInputManager.Instance.Select(pausedParentSelectable.GetCurrentChild());
	}

	/// <summary>
	/// Sends Bomb1 to its placement anchor when let go and brings in Bomb2 beside it.
	/// </summary>
	protected void PlaceNewBomb()
	{
		FloatingHoldable bomb1Holdable = Bomb1.GetComponent<FloatingHoldable>();
		bomb1Holdable.OrigPosition = Bomb1PlacementAnchor.position;
		bomb1Holdable.OrigRotation = Bomb1PlacementAnchor.rotation;
		Bomb2.gameObject.SetActive(true);
		int onCompleteCurrentCount = 0;
		MenuAnimateInBase[] animations = Bomb2.GetComponents<MenuAnimateInBase>();
		Action animationComplete = delegate
		{
			Selectable screenSelectable = GetComponent<Selectable>();
			Bomb2.Parent = screenSelectable;
			screenSelectable.Children = new Selectable[] { Bomb1, Bomb2 };
			screenSelectable.Init();
			// Already back at this screen's level: go straight to B; otherwise A waits for a
			// let-go first.
			if (KTInputManager.Instance.SelectableManager.GetCurrentParent() == screenSelectable)
			{
				CurrentState = State.SelectNewBombB;
			}
			else
			{
				CurrentState = State.SelectNewBombA;
			}
		};
		if (animations.Length == 0)
		{
			animationComplete();
			return;
		}
		foreach (MenuAnimateInBase animation in animations)
		{
			animation.AnimateIn(delegate
			{
				onCompleteCurrentCount++;
				if (onCompleteCurrentCount == animations.Length)
				{
					animationComplete();
				}
			});
		}
	}

	/// <summary>
	/// Leaves for the completion screen once everything is let go.
	/// </summary>
	protected void Finish()
	{
		if (paused || transitioningAway)
		{
			return;
		}
		transitioningAway = true;
		ReleaseSelection();
		StartCoroutine(Util.PerformDelegateAfterDelayRoutine(0.5f, delegate
		{
			SetTutorialControllerVisible(false);
			SceneManager.Instance.UnlockState.SetCameraAnimationTarget(-1);
			ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ControlsTutorialComplete, MenuManager.TransitionType.Swap, null);
		}));
	}

	protected void SetTutorialControllerVisible(bool visible)
	{
		TutorialController tutorialController = AbstractPlatformUtil.Instance.PlayerController.TutorialController;
		if (tutorialController != null)
		{
			tutorialController.SetVisible(visible);
		}
	}

	protected void PlayCorrectSound()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound("CorrectDigitalChime");
	}
}
