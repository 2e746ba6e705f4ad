/*
 * Runs the touch-controls tutorial screen as a forward-only state machine built into the
 * CurrentState setter. Each new state subscribes handlers on the bombs, the wire module, the
 * button or the input events, and those handlers advance the state only while it is still earlier,
 * so steps never go back except PressButtonDeselectWires returning to PressButton. Update turns
 * "held object became null" into OnLetGoOfAllObjects calls and tracks which holdable is being
 * rotated, while OnRotation measures the tilt change that finishes the Rotate step. Load prepares
 * and combines the bombs and, under touch control, spawns rotation and back UI whose visibility
 * follows the bombs' focus and let-go events. EnterScreenComplete starts the tutorial after a
 * delay or defers it to Resume when paused, and ReleaseSelection and SetupSelection save and
 * restore selection around pauses.
 */
using System.Collections;
using UnityEngine;
using Assets.Scripts.Input;
using Assets.Scripts.Utility;
using Assets.Scripts.Menu.ControlsTutorial;
using Assets.Scripts.Platform;
using System;

public class TouchControlsTutorialScreen : MenuScreen
{
	/// <summary>
	/// Declaration order matters: handlers compare states with &lt; to move only forward, and
	/// TouchControlsTutorialText maps each value to its prompt.
	/// </summary>
	public enum State
	{
		Waiting,
		SelectBomb,
		CutWire,
		PlacingNewBomb,
		SelectNewBombA,
		SelectNewBombB,
		Rotate,
		PressButton,
		PressButtonDeselectWires,
		DeselectAndFinish
	}

	public Color AmbientLight;

	public TouchControlsTutorialText TutorialTextNonVR;

	public Selectable Bomb1;

	public Selectable Bomb2;

	public Selectable Bomb2WireModule;

	public Transform Bomb1PlacementAnchor;

	public HoldableTarget Bomb1HoldableTarget;

	public TexturePacker PackedObjects;

	public ShadowInfo ShadowInfo;

	public BombRotationUI BombRotationUIPrefab;

	private BombRotationUI mBombRotationUI;

	/// <summary>
	/// Degrees by which the current tilt direction must differ from the baseline before OnRotation
	/// completes the Rotate step.
	/// </summary>
	protected float RotateAngleThreshold = 90f;

	protected bool focusedOnFullBomb;

	public BackUI BackUIPrefab;

	private BackUI mBackUI;

	protected bool hasStarted;

	protected bool monitoringRotation;

	protected bool hasRotatedHorizontal;

	protected FloatingHoldable lastRotationFloatingHoldable;

	protected FloatingHoldable currentFloatingHoldable;

	protected Vector3 initialTilt;

	protected bool monitoringInspect;

	protected FloatingHoldable lastInspectFloatingHoldable;

	protected Quaternion initialInspect;

	protected bool transitioningAway;

	protected bool paused;

	protected bool startTutorialOnResume;

	protected Selectable pausedRootSelectable;

	protected Selectable pausedParentSelectable;

	protected DossierTitleMenuScreen dossierScreen;

	protected FloatingHoldable oldHoldable;

	protected Quaternion oldRotation;

	/// <summary>
	/// Update invokes this whenever the held floating holdable goes from non-null to null; handlers
	/// added here are never removed, so they run again on every later let-go.
	/// </summary>
	private Action OnLetGoOfAllObjects;

	/// <summary>
	/// Set when Bomb1 is let go and cleared on any Bomb1 focus, on a back press or once DelayShowUI
	/// finishes; it makes DelayShowUI wait 0.7 s instead of 0.2 s.
	/// </summary>
	private bool wasBomb1LetGo;

	private Coroutine delayRotationUI;

	public float FirstPingDelay = 0.25f;

	protected State currentState;

	/// <summary>
	/// Assign through this property rather than the field so rotation UI visibility is re-evaluated
	/// on each change.
	/// </summary>
	protected bool FocusedOnFullBomb
	{
		get
		{
			return focusedOnFullBomb;
		}
		set
		{
			focusedOnFullBomb = value;
			UpdateBombRotationUIVisibility();
		}
	}

	public State CurrentState
	{
		get
		{
			return currentState;
		}
		set
		{
			// While paused, assignments are dropped, not queued; re-assigning the current state is
			// also ignored, so its handlers are not subscribed a second time.
			if (paused || currentState == value)
			{
				return;
			}
			// Kept so SelectNewBombB and PressButton can tell which handlers an earlier state
			// already attached.
			State previousState = currentState;
			currentState = value;
			switch (currentState)
			{
			case State.Waiting:
				break;
			case State.SelectBomb:
				InteractionHint.Instance.StartHint();
				// The handler stays attached after this step; the < check stops later interactions
				// with Bomb1 from moving the state back.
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
				VisualPing();
				Bomb1.GetComponentInChildren<TutorialWireSetComponent>().OnWireSnipped += delegate(int wireIndex)
				{
					// Only the wire at index 2 completes the step; snipping any other wire leaves
					// the state unchanged.
					if (wireIndex == 2)
					{
						PlayCorrectSound();
						CurrentState = State.PlacingNewBomb;
					}
				};
				break;
			case State.PlacingNewBomb:
			{
				FloatingHoldable bomb1Holdable = Bomb1.GetComponent<FloatingHoldable>();
				// Moves Bomb1's rest pose to the placement anchor, so that is where it returns
				// instead of its first position.
				bomb1Holdable.OrigPosition = Bomb1PlacementAnchor.position;
				bomb1Holdable.OrigRotation = Bomb1PlacementAnchor.rotation;
				Bomb2.gameObject.SetActive(value: true);
				// Bomb2's selectable area stays off until every animate-in callback has arrived,
				// so it cannot be picked mid-animation.
				if (Bomb2.SelectableArea != null)
				{
					Bomb2.SelectableArea.DeactivateSelectableArea();
				}
				// The closures share this counter. With two animate-in components,
				// animationComplete runs on the second callback; with none, it runs at once below.
				int onCompleteCurrentCount = 0;
				MenuAnimateInBase[] components = Bomb2.GetComponents<MenuAnimateInBase>();
				int onCompleteTargetCount = components.Length;
				Action animationComplete = delegate
				{
					Selectable screenSelectable = GetComponent<Selectable>();
					Bomb2.Parent = screenSelectable;
					// Bomb2 is added to the screen's children and Init is called after the array
					// is replaced, so selection can reach both bombs.
					screenSelectable.Children = new Selectable[2] { Bomb1, Bomb2 };
					screenSelectable.Init();
					if (Bomb2.SelectableArea != null)
					{
						Bomb2.SelectableArea.ActivateSelectableArea();
					}
					// If selection is already at the screen level rather than inside a bomb, step
					// A is skipped; otherwise A waits for a let-go or a Bomb2 selection.
					if (KTInputManager.Instance.SelectableManager.GetCurrentParent() == screenSelectable)
					{
						CurrentState = State.SelectNewBombB;
					}
					else
					{
						CurrentState = State.SelectNewBombA;
					}
				};
				if (onCompleteTargetCount == 0)
				{
					animationComplete();
					break;
				}
				foreach (MenuAnimateInBase menuAnimateInBase in components)
				{
					menuAnimateInBase.AnimateIn(delegate
					{
						onCompleteCurrentCount++;
						if (onCompleteCurrentCount == onCompleteTargetCount)
						{
							animationComplete();
						}
					});
				}
				break;
			}
			case State.SelectNewBombA:
				logger.Info($"Touch Controls Tutorial changed to state {CurrentState}");
				VisualPing();
				// A let-go leads to B, but selecting Bomb2 directly jumps to Rotate. Both paths
				// restore Bomb1's holdable target.
				OnLetGoOfAllObjects += delegate
				{
					Bomb1.GetComponent<FloatingHoldable>().HoldableTarget = Bomb1HoldableTarget;
					if (CurrentState < State.SelectNewBombB)
					{
						CurrentState = State.SelectNewBombB;
					}
				};
				Bomb2.OnInteract += delegate
				{
					Bomb1.GetComponent<FloatingHoldable>().HoldableTarget = Bomb1HoldableTarget;
					if (CurrentState < State.Rotate)
					{
						PlayCorrectSound();
						CurrentState = State.Rotate;
					}
					return true;
				};
				break;
			case State.SelectNewBombB:
				logger.Info($"Touch Controls Tutorial changed to state {CurrentState}");
				VisualPing();
				// Coming from A, Bomb2's OnInteract handler is already attached, so only other
				// entries add it.
				if (previousState != State.SelectNewBombA)
				{
					Bomb2.OnInteract += delegate
					{
						if (CurrentState < State.Rotate)
						{
							PlayCorrectSound();
							CurrentState = State.Rotate;
						}
						return true;
					};
				}
				break;
			case State.Rotate:
				logger.Info($"Touch Controls Tutorial changed to state {CurrentState}");
				VisualPing();
				// Baseline for OnRotation: the holdable and tilt at entry. Update re-baselines if
				// a different holdable is picked up.
				lastRotationFloatingHoldable = KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable();
				initialTilt = KTInputManager.Instance.SelectableManager.GetHeldObjectTiltEulerAngles();
				monitoringRotation = true;
				hasRotatedHorizontal = false;
				break;
			case State.PressButton:
				logger.Info($"Touch Controls Tutorial changed to state {CurrentState}");
				VisualPing();
				// Returning here from PressButtonDeselectWires, which sorts later, skips this
				// block, so these handlers are attached only once.
				if (previousState < State.PressButton)
				{
					Bomb2.GetComponentInChildren<TutorialButtonComponent>().OnReleaseAction += delegate
					{
						if (CurrentState < State.DeselectAndFinish)
						{
							PlayCorrectSound();
							CurrentState = State.DeselectAndFinish;
						}
					};
					// Selecting the wire module swaps to the "deselect wires" prompt; the deselect
					// handler below returns to PressButton when selection moves anywhere other
					// than one of the module's children.
					Bomb2WireModule.OnInteract += delegate
					{
						if (CurrentState < State.PressButtonDeselectWires)
						{
							CurrentState = State.PressButtonDeselectWires;
						}
						return true;
					};
					Selectable.OnDeselectHandler handler = delegate(Selectable newSelectable)
					{
						bool movedToWireChild = false;
						foreach (Selectable child in Bomb2WireModule.Children)
						{
							if (newSelectable == child)
							{
								movedToWireChild = true;
							}
						}
						if (!movedToWireChild && CurrentState == State.PressButtonDeselectWires)
						{
							CurrentState = State.PressButton;
						}
					};
					foreach (Selectable child in Bomb2WireModule.Children)
					{
						// Null entries in the module's children are skipped when attaching the
						// handler.
						if (child != null)
						{
							child.OnDeselect += handler;
						}
					}
				}
				break;
			case State.PressButtonDeselectWires:
				logger.Info($"Touch Controls Tutorial changed to state {CurrentState}");
				break;
			// Any unlisted state also shares this branch.
			case State.DeselectAndFinish:
			default:
				VisualPing();
				OnLetGoOfAllObjects += delegate
				{
					// The handler remains on OnLetGoOfAllObjects and fires on every let-go, so
					// transitioningAway keeps the exit from starting twice; a let-go while paused
					// does nothing.
					if (!paused && !transitioningAway)
					{
						transitioningAway = true;
						ReleaseSelection();
						InteractionHint.Instance.StopHint();
						// After 0.5 s, hides the tutorial controller, sets the camera target to -1
						// and swaps to the completion screen.
						StartCoroutine(Util.PerformDelegateAfterDelayRoutine(0.5f, delegate
						{
							TutorialController tutorialController = AbstractPlatformUtil.Instance.PlayerController.TutorialController;
							if (tutorialController != null)
							{
								tutorialController.SetVisible(value: false);
							}
							SceneManager.Instance.UnlockState.SetCameraAnimationTarget(-1);
							ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ControlsTutorialComplete, MenuManager.TransitionType.Swap, null);
						}));
					}
				};
				break;
			}
		}
	}

	[ContextMenu("Load")]
	public override void Load()
	{
		// The loaded flag makes repeated Load calls no-ops.
		if (!loaded)
		{
			// Bomb2 is active only while components are prepared and the bombs are combined, then
			// hidden until PlacingNewBomb re-activates it.
			Bomb2.gameObject.SetActive(value: true);
			BombComponent[] bombComponents = gameObject.GetComponentsInChildren<BombComponent>(includeInactive: true);
			foreach (BombComponent bombComponent in bombComponents)
			{
				bombComponent.PrepareForBatch();
			}
			StaticCombiner.CombineStatic(Bomb1.gameObject);
			StaticCombiner.CombineStatic(Bomb2.gameObject);
			Bomb2.gameObject.SetActive(value: false);
			foreach (BombComponent bombComponent in bombComponents)
			{
				bombComponent.BatchComplete();
			}
			loaded = true;
			// The rotation and back UI, and the handlers that drive them, exist only if touch is
			// the control type at load time.
			if (KTInputManager.Instance.CurrentControlType == ControlType.Touch)
			{
				ListenToFloatingHoldables();
				SpawnUI();
			}
		}
	}

	protected void OnEnable()
	{
		// Resets to Waiting on each enable; if the screen is paused, the setter ignores this.
		CurrentState = State.Waiting;
		RenderSettings.ambientLight = AmbientLight;
		SceneManager.Instance.CurrentRoom.ShadowInfo = ShadowInfo;
		KTInputManager.Instance.TouchControls.TouchRotation.OnFreeRotate += OnFreeRotate;
		KTInputManager.Instance.ClearMaxLaserDistance();
		KTInputManager.Instance.SelectableManager.OnHeldObjectTiltChangedExternally += OnRotation;
	}

	protected void OnDisable()
	{
		// The null checks skip cleanup when the input manager or its selectable manager no longer
		// exists.
		if (!(KTInputManager.Instance == null))
		{
			KTInputManager.Instance.SetMaxLaserDistance(UnlockState.MaxLaserDistanceOverride);
			if (!(KTInputManager.Instance.SelectableManager == null))
			{
				KTInputManager.Instance.TouchControls.TouchRotation.OnFreeRotate -= OnFreeRotate;
				KTInputManager.Instance.SelectableManager.OnHeldObjectTiltChangedExternally -= OnRotation;
			}
		}
	}

	private void OnDestroy()
	{
		DisposeUI();
	}

	/// <summary>
	/// Reverses SpawnUI and the tilt subscription made in ListenToFloatingHoldables.
	/// </summary>
	private void DisposeUI()
	{
		KTInputManager.Instance.SelectableManager.OnHeldObjectTiltChangedExternally -= HandleOnBombRotated;
		if (mBombRotationUI != null)
		{
			mBombRotationUI.OnUp -= KTInputManager.Instance.TouchControls.HandleRotateUpPressed;
			mBombRotationUI.OnDown -= KTInputManager.Instance.TouchControls.HandleRotateDownPressed;
			mBombRotationUI.OnLeft -= KTInputManager.Instance.TouchControls.HandleRotateLeftPressed;
			mBombRotationUI.OnRight -= KTInputManager.Instance.TouchControls.HandleRotateRightPressed;
			mBombRotationUI.OnRollLeft -= KTInputManager.Instance.TouchControls.HandleRollLeftPressed;
			mBombRotationUI.OnRollRight -= KTInputManager.Instance.TouchControls.HandleRollRightPressed;
			UnityEngine.Object.Destroy(mBombRotationUI.gameObject);
		}
		if (mBackUI != null)
		{
			mBackUI.OnBack -= HandleOnBack;
			UnityEngine.Object.Destroy(mBackUI.gameObject);
		}
	}

	public override void EnterScreenComplete()
	{
		base.EnterScreenComplete();
		SceneManager.Instance.UnlockState.SetCameraAnimationTarget(0);
		TutorialController tutorialController = AbstractPlatformUtil.Instance.PlayerController.TutorialController;
		if (tutorialController != null)
		{
			tutorialController.SetVisible(value: true);
		}
		// Starts the tutorial 0.75 s after entry; if paused by then, the flag hands the start to
		// Resume.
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
		// Before the tutorial starts, only the base setup runs. Afterwards, selection saved by
		// ReleaseSelection is restored, or the screen's default child is selected if none was
		// saved.
		if (hasStarted)
		{
			Selectable screenSelectable = GetComponent<Selectable>();
			if (pausedRootSelectable == null || pausedParentSelectable == null)
			{
				KTInputManager.Instance.RootSelectable = screenSelectable;
				KTInputManager.Instance.Select(screenSelectable.Children[screenSelectable.DefaultSelectableIndex]);
			}
			else
			{
				KTInputManager.Instance.RootSelectable = pausedRootSelectable;
				KTInputManager.Instance.Select(pausedParentSelectable.GetCurrentChild());
			}
		}
	}

	public override void ReleaseSelection()
	{
		if (hasStarted)
		{
			// Saves the root and current parent so SetupSelection can put the player back where
			// they were.
			pausedRootSelectable = KTInputManager.Instance.RootSelectable;
			pausedParentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentParent();
		}
		base.ReleaseSelection();
		KTInputManager.Instance.RootSelectable = null;
	}

	public override void Pause()
	{
		base.Pause();
		paused = true;
		TutorialTextNonVR.Pause();
	}

	public override void Resume()
	{
		base.Resume();
		paused = false;
		TutorialTextNonVR.Resume();
		if (startTutorialOnResume)
		{
			startTutorialOnResume = false;
			StartTutorial();
		}
	}

	private void StartTutorial()
	{
		// Entering SelectBomb attaches Bomb1's handler; selection is taken only if this screen
		// currently has selection active.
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
		// Let-go is detected by comparing the held holdable with the one from the previous frame.
		FloatingHoldable previousFloatingHoldable = currentFloatingHoldable;
		currentFloatingHoldable = KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable();
		if (previousFloatingHoldable != null && currentFloatingHoldable == null && OnLetGoOfAllObjects != null)
		{
			OnLetGoOfAllObjects();
		}
		// During Rotate, picking up a different holdable resets the baseline; holdables carrying a
		// MainMenu component are ignored.
		if (monitoringRotation && lastRotationFloatingHoldable != currentFloatingHoldable && currentFloatingHoldable != null && currentFloatingHoldable.GetComponent<MainMenu>() == null)
		{
			lastRotationFloatingHoldable = currentFloatingHoldable;
			initialTilt = KTInputManager.Instance.SelectableManager.GetHeldObjectTiltEulerAngles();
		}
		base.Update();
	}

	protected void OnRotation(Vector3 newValue)
	{
		if (!monitoringRotation || !(KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable() == lastRotationFloatingHoldable))
		{
			return;
		}
		// Both tilts rotate the same vector (1,1,1). For example, a change from (0,0,0) to
		// (0,180,0) gives (-1,1,-1): x differs by 2, which counts as horizontal, and the angle is
		// about 109.5°, which is over 90°, so the step completes.
		Vector3 initialDirection = Quaternion.Euler(initialTilt) * Vector3.one;
		Vector3 newDirection = Quaternion.Euler(newValue) * Vector3.one;
		if (!Mathf.Approximately(initialDirection.x - newDirection.x, 0f))
		{
			hasRotatedHorizontal = true;
		}
		// hasRotatedHorizontal latches across calls, so horizontal movement and a large total
		// angle may come from different events.
		if (Vector3.Angle(initialDirection, newDirection) > RotateAngleThreshold && hasRotatedHorizontal && CurrentState < State.PressButton)
		{
			monitoringRotation = false;
			hasRotatedHorizontal = false;
			PlayCorrectSound();
			CurrentState = State.PressButton;
		}
	}

	protected void PlayCorrectSound()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound("CorrectDigitalChime");
	}

	protected void VisualPing()
	{
	}

	/// <summary>
	/// Called only from Load under touch control. Bomb1 and Bomb2 use different focus-child events.
	/// </summary>
	private void ListenToFloatingHoldables()
	{
		FloatingHoldable bomb1Holdable = Bomb1.GetComponent<FloatingHoldable>();
		bomb1Holdable.OnFocusSelfComplete += HandleOnBomb1FocusSelf;
		bomb1Holdable.OnFocusChildComplete += HandleOnBomb1FocusChild;
		bomb1Holdable.OnLetGo += HandleOnBomb1LetGo;
		FloatingHoldable bomb2Holdable = Bomb2.GetComponent<FloatingHoldable>();
		bomb2Holdable.OnFocusSelfComplete += HandleOnBomb2FocusSelf;
		bomb2Holdable.OnFocusChild += HandleOnBomb2FocusChild;
		bomb2Holdable.OnLetGo += HandleOnBomb2LetGo;
		KTInputManager.Instance.SelectableManager.OnHeldObjectTiltChangedExternally += HandleOnBombRotated;
	}

	private void HandleOnBomb1FocusChild(GameObject focusedObject)
	{
		wasBomb1LetGo = false;
		if (mBackUI != null)
		{
			mBackUI.FadeIn();
		}
	}

	private void HandleOnBomb1FocusSelf()
	{
		wasBomb1LetGo = false;
		if (mBackUI != null)
		{
			mBackUI.FadeIn();
		}
	}

	private void HandleOnBomb1LetGo()
	{
		wasBomb1LetGo = true;
		if (mBackUI != null)
		{
			mBackUI.FadeOut();
		}
	}

	private void HandleOnBomb2FocusChild(GameObject focusedObject)
	{
		IFocusable focusable = focusedObject.GetComponent<IFocusable>();
		if (mBackUI != null)
		{
			mBackUI.FadeIn();
		}
		FocusedOnFullBomb = false;
	}

	private void HandleOnBomb2FocusSelf()
	{
		// Restarting cancels any pending show, so only the latest focus on Bomb2 leads to the UI
		// appearing.
		if (delayRotationUI != null)
		{
			StopCoroutine(delayRotationUI);
		}
		delayRotationUI = StartCoroutine(DelayShowUI());
	}

	private IEnumerator DelayShowUI()
	{
		float delay = (wasBomb1LetGo ? 0.7f : 0.2f);
		yield return new WaitForSeconds(delay);
		wasBomb1LetGo = false;
		FocusedOnFullBomb = true;
		if (mBackUI != null)
		{
			mBackUI.FadeIn();
		}
	}

	private void HandleOnBomb2LetGo()
	{
		// Cancelling here stops a pending DelayShowUI from showing the UI after release.
		if (delayRotationUI != null)
		{
			StopCoroutine(delayRotationUI);
		}
		FocusedOnFullBomb = false;
		if (mBackUI != null)
		{
			mBackUI.FadeOut();
		}
	}

	private void OnFreeRotate(bool freeRotating)
	{
		UpdateBombRotationUIVisibility();
	}

	private void UpdateBombRotationUIVisibility()
	{
		if (mBombRotationUI != null)
		{
			// Shown only while focused on the whole of Bomb2 and not free-rotating; the
			// FocusedOnFullBomb setter and OnFreeRotate both re-run this.
			bool showRotationUI = focusedOnFullBomb && !KTInputManager.Instance.TouchControls.TouchRotation.FreeRotating;
			if (showRotationUI)
			{
				mBombRotationUI.FadeIn();
			}
			else
			{
				mBombRotationUI.FadeOut();
			}
		}
	}

	private void HandleOnHoldableFocusSelf()
	{
		if (mBackUI != null)
		{
			mBackUI.FadeIn();
		}
	}

	private void HandleOnHoldableLetGo()
	{
		if (mBackUI != null)
		{
			mBackUI.FadeOut();
		}
	}

	private void HandleOnBombRotated(Vector3 newEulerAngles)
	{
		if (mBombRotationUI != null)
		{
			// Feeds the held object's pitch and z spin into the rotation UI.
			mBombRotationUI.HandlePitchChanged(KTInputManager.Instance.SelectableManager.GetHeldObjectTiltEulerAngles().x);
			mBombRotationUI.HandleYawChanged(KTInputManager.Instance.SelectableManager.GetZSpin());
		}
	}

	private void SpawnUI()
	{
		mBombRotationUI = UnityEngine.Object.Instantiate(BombRotationUIPrefab);
		// Both UIs start inactive, and focus events fade them in and out.
		mBombRotationUI.gameObject.SetActive(value: false);
		mBombRotationUI.OnUp += KTInputManager.Instance.TouchControls.HandleRotateUpPressed;
		mBombRotationUI.OnDown += KTInputManager.Instance.TouchControls.HandleRotateDownPressed;
		mBombRotationUI.OnLeft += KTInputManager.Instance.TouchControls.HandleRotateLeftPressed;
		mBombRotationUI.OnRight += KTInputManager.Instance.TouchControls.HandleRotateRightPressed;
		mBombRotationUI.OnRollLeft += KTInputManager.Instance.TouchControls.HandleRollLeftPressed;
		mBombRotationUI.OnRollRight += KTInputManager.Instance.TouchControls.HandleRollRightPressed;
		// Fixed positions for the six rotation buttons.
		mBombRotationUI.SetButtonPositions(new RotationButtonPositions
		{
			Up = new ButtonPosition(new Vector2(77f, 228f)),
			Down = new ButtonPosition(new Vector2(75f, -327f)),
			Left = new ButtonPosition(new Vector2(-365f, -94f)),
			Right = new ButtonPosition(new Vector2(429f, -104f)),
			RollLeft = new ButtonPosition(new Vector2(-382f, -81f)),
			RollRight = new ButtonPosition(new Vector2(479f, -94f))
		});
		mBackUI = UnityEngine.Object.Instantiate(BackUIPrefab);
		mBackUI.gameObject.SetActive(value: false);
		mBackUI.OnBack += HandleOnBack;
	}

	private void HandleOnBack(object sender, EventArgs e)
	{
		KTInputManager.Instance.TouchControls.HandleBackButtonPress();
		// Clearing the flag makes the next Bomb2 focus use the short 0.2 s delay.
		wasBomb1LetGo = false;
	}
}
