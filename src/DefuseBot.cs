using InControl;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.AutomatedTesting;
using Assets.Scripts.AutomatedTesting.Solvers;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using Assets.Scripts.Rules;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DefuseBot : MonoBehaviour
{
    protected ILog logger;

    protected KTVirtualGamepadDevice virtualDevice;

    protected DefuserActions actions;

    protected Dictionary<ComponentTypeEnum, AbstractSolver> solvers;

    protected TestMissionData currentMissionData;

    protected int waitFrames;

    protected BombComponent currentComponent;

    protected bool hasAssumedControl;

    [NonSerialized]
    public float DefaultTimeout = 60f;

    public DefuseBotScreenshotCapture ScreenshotCapture
    {
        get;
        protected set;
    }

    void Awake()
    {
        // Init logger
        this.logger = LogManager.GetLogger(string.Format("DefuseBot-{0}", gameObject.name));

        // Initialize screenshot capture
        this.ScreenshotCapture = new DefuseBotScreenshotCapture();

        // Initialize player actions
        this.actions = new DefuserActions();
        this.actions.ChangeSelectionLeft.AddDefaultBinding(InControl.InputControlType.DPadLeft);
        this.actions.ChangeSelectionUp.AddDefaultBinding(InControl.InputControlType.DPadUp);
        this.actions.ChangeSelectionRight.AddDefaultBinding(InControl.InputControlType.DPadRight);
        this.actions.ChangeSelectionDown.AddDefaultBinding(InControl.InputControlType.DPadDown);
        this.actions.RotateLeft.AddDefaultBinding(InControl.InputControlType.RightStickLeft);
        this.actions.RotateUp.AddDefaultBinding(InControl.InputControlType.RightStickUp);
        this.actions.RotateRight.AddDefaultBinding(InControl.InputControlType.RightStickRight);
        this.actions.RotateDown.AddDefaultBinding(InControl.InputControlType.RightStickDown);
        // Select and Deselect follow the platform's button swap, so the virtual pad presses the
        // button the game treats as confirm or back.
        this.actions.Select.AddDefaultBinding(AbstractPlatformUtil.Instance.SwapControllerButtons() ? InControl.InputControlType.Action2 : InControl.InputControlType.Action1);
        this.actions.Deselect.AddDefaultBinding(AbstractPlatformUtil.Instance.SwapControllerButtons() ? InControl.InputControlType.Action1 : InControl.InputControlType.Action2);

        // Initialize solvers
        this.solvers = new Dictionary<ComponentTypeEnum, AbstractSolver>();
        this.solvers.Add(ComponentTypeEnum.BigButton, new BigButtonSolver(this));
        this.solvers.Add(ComponentTypeEnum.Keypad, new KeypadSolver(this));
        this.solvers.Add(ComponentTypeEnum.Maze, new MazeSolver(this));
        this.solvers.Add(ComponentTypeEnum.Memory, new MemorySolver(this));
        this.solvers.Add(ComponentTypeEnum.Morse, new MorseCodeSolver(this));
        this.solvers.Add(ComponentTypeEnum.Password, new PasswordSolver(this));
        this.solvers.Add(ComponentTypeEnum.Simon, new SimonSolver(this));
        this.solvers.Add(ComponentTypeEnum.Venn, new VennSolver(this));
        this.solvers.Add(ComponentTypeEnum.WhosOnFirst, new WhosOnFirstSolver(this));
        this.solvers.Add(ComponentTypeEnum.WireSequence, new WireSequenceSolver(this));
        this.solvers.Add(ComponentTypeEnum.Wires, new WireSetSolver(this));
        
        // Initialize remaining solvers
        this.solvers.Add(ComponentTypeEnum.NeedyCapacitor, new NeedyDischargeSolver(this));
        this.solvers.Add(ComponentTypeEnum.NeedyKnob, new NeedyKnobSolver(this));
        this.solvers.Add(ComponentTypeEnum.NeedyVentGas, new NeedyVentSolver(this));
    }

    void OnEnable()
    {
        // Create the virtual device
        this.virtualDevice = new KTVirtualGamepadDevice();


        // The device is attached on every enable and detached on disable. A new device is created
        // each time, so one from an earlier enable is never attached again.
        InControl.InputManager.AttachDevice(this.virtualDevice);
    }

    void OnDisable()
    {
        // Remove the virtual device
        InControl.InputManager.DetachDevice(this.virtualDevice);
    }

    private void EnsureGamepadControl()
    {
        // Control is taken back if another device or control type became active. Once taken, each
        // later takeover logs a warning because inputs may have been dropped.
        if (KTInputManager.CurrentDevice != this.virtualDevice ||
            KTInputManager.Instance.CurrentControlType != ControlType.Gamepad ||
            InControl.InputManager.ActiveDevice != KTInputManager.CurrentDevice)
        {
            if (this.hasAssumedControl)
            {
                this.logger.WarnFormat("DefuseBot had to wrestle control back from {0} ({1})! Mistakes are possible since input has been interrupted!", KTInputManager.Instance.CurrentControlType, (KTInputManager.CurrentDevice == null) ? "null" : KTInputManager.CurrentDevice.Name);
            }

            // The control type is set before the device. Setting the device alone would leave the
            // input manager on a non-gamepad scheme.
            KTInputManager.Instance.SetControlType(ControlType.Gamepad, false);
            KTInputManager.Instance.SetCurrentDevice(this.virtualDevice);
            this.hasAssumedControl = true;
        }
    }

    protected void SetBombSeed()
    {
        if (this.currentMissionData.OverrideBombSeed)
        {
            GameplayState.BombSeedToUse = this.currentMissionData.RequestedBombSeed;
        }
        else
        {
            // A value of -1 asks the game to pick its own seed. Any other value forces a
            // reproducible bomb.
            GameplayState.BombSeedToUse = -1;
        }
    }

    /// <summary>
    /// Gets the component to solve, rotations may need to be performed for the component to become selectable.
    /// </summary>
    /// <param name="bomb">Bomb.</param>
    private BombComponent GetComponentToSolve(Bomb bomb)
    {
        //if we have a current component and it can't be interrupted, that's the component we should interact with.
        if (this.currentComponent != null && !this.currentComponent.IsSolved && !this.solvers[this.currentComponent.ComponentType].CanBeInterrupted())
        {
            return this.currentComponent;
        }

        //next we try to find any unsolvable unsolved components - we should try and solve those first since the bomb might
        //explode if we don't manage to get to them in time
        var unsolvables = bomb.BombComponents.Where(component => !component.IsSolvable && this.CanBeSolved(component));
        if (unsolvables.Count() > 0)
        {
            return unsolvables.First();
        }

        //failing that, we get any solvable unsolved components and try to solve them. It might be that the first component is not immediately
        //visible as it requires rotations, but it should get us there.
        //we do try to sort by face to minimize rotations though
        IEnumerable<BombComponent> solvables = bomb.BombComponents.Where(component => component.IsSolvable && !component.IsSolved && this.CanBeSolved(component));
        if (solvables.Count() > 0)
        {
            //we do a sort of faces
            Selectable currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
            // GetCurrentSelectable is dereferenced without a null check. This assumes something is
            // selected once the bomb is held.
            BombComponent currentParentBombComponent = currentSelectable.GetComponentInParent<BombComponent>();
            if (currentParentBombComponent != null)
            {
                BombFace face = this.GetBombFaceForBombComponent(currentParentBombComponent);
                if (face != null)
                {
                    List<BombComponent> solvableSortList = solvables.ToList();
                    // The list is sorted by face name, then the first component on the current
                    // face is picked. This keeps rotations low. If none is on the current face,
                    // the component on the first face by name is used.
                    solvableSortList.Sort((c1, c2) =>
                    {
                        return this.GetBombFaceForBombComponent(c1).name.CompareTo(this.GetBombFaceForBombComponent(c2).name);
                    });
                    for (int i = 0; i < solvableSortList.Count; ++i)
                    {
                        if (this.GetBombFaceForBombComponent(solvableSortList[i]).name.Equals(face.name))
                        {
                            return solvableSortList[i];
                        }
                    }
                    return solvableSortList[0];
                }
            }
            return solvables.First();
        }

        return null;
    }

    /// <summary>
    /// Gets the component to strike, rotations may need to be performed for the component to become selectable.
    /// </summary>
    /// <param name="bomb">Bomb.</param>
    private BombComponent GetComponentToStrike(Bomb bomb)
    {
        //if we have a current component and it can be struck, that's the component we should interact with.
        if (this.currentComponent != null && this.solvers[this.currentComponent.ComponentType].CanCauseStrike(this.currentComponent))
        {
            return this.currentComponent;
        }

        //now look for vulnerable modules
        IEnumerable<BombComponent> vulnerables = bomb.BombComponents.Where(component => this.CanBeSolved(component) && this.solvers[component.ComponentType].CanCauseStrike(component));
        if (vulnerables.Count() > 0)
        {
            //we do a sort of faces
            Selectable currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
            BombComponent currentParentBombComponent = currentSelectable.GetComponentInParent<BombComponent>();
            if (currentParentBombComponent != null)
            {
                BombFace face = this.GetBombFaceForBombComponent(currentParentBombComponent);
                if (face != null)
                {
                    List<BombComponent> vulnerableSortList = vulnerables.ToList();
                    vulnerableSortList.Sort((c1, c2) =>
                    {
                        return this.GetBombFaceForBombComponent(c1).name.CompareTo(this.GetBombFaceForBombComponent(c2).name);
                    });
                    for (int i = 0; i < vulnerableSortList.Count; ++i)
                    {
                        if (this.GetBombFaceForBombComponent(vulnerableSortList[i]).name.Equals(face.name))
                        {
                            return vulnerableSortList[i];
                        }
                    }
                    return vulnerableSortList[0];
                }
            }
            return vulnerables.First();
        }

        return null;
    }

    protected BombFace GetBombFaceForBombComponent(BombComponent component)
    {
        // The walk starts from the Selectable's Parent rather than the component itself. A
        // component's own GameObject is not a face, so its face is one level above.
        return component.GetComponent<Selectable>().Parent.GetComponentInParent<BombFace>();
    }

    protected IEnumerator SelectComponent(BombComponent desiredComponent)
    {
        Selectable currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
        // Takes the parent's enclosing BombComponent. When the component itself is selected, its
        // Parent is the face, so this yields null until the selection moves inside the component.
        BombComponent parentBombComponent = currentSelectable == null ? null : currentSelectable.Parent.gameObject.GetComponentInParent<BombComponent>();

        while (parentBombComponent != desiredComponent)
        {
            Selectable desiredSelectable = desiredComponent.GetComponent<Selectable>();
            // The component is highlighted but not entered yet. Selecting it moves into it, and
            // the loop then sees its children.
            if (currentSelectable == desiredSelectable)
            {
                //ope - we're actually here just hang on
                yield return this.Select();
            }
            else
            {
                bool currentSelectableIsBombFace = currentSelectable.GetComponent<BombFace>() != null;
                bool parentSelectableIsBombFace = currentSelectable.Parent.GetComponent<BombFace>() != null;
                if (currentSelectableIsBombFace)
                {
                    //we're at the face itself
                    yield return this.ChangeToFace(this.GetBombFaceForBombComponent(desiredComponent));
                }
                else if (parentSelectableIsBombFace)
                {
                    //we're on the element but we still gotta be on the face
                    if (currentSelectable.Parent != desiredSelectable.Parent)
                    {
                        yield return this.ChangeToFace(this.GetBombFaceForBombComponent(desiredComponent));
                    }
                    else
                    {
                        yield return this.ChangeSelectionTo(desiredSelectable.x, desiredSelectable.y);
                    }
                }
                else
                {
                    //so we're inside the component in question but we don't need to be, let go
                    yield return this.LetGo();
                }
            }
            currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
            parentBombComponent = currentSelectable == null ? null : currentSelectable.Parent.gameObject.GetComponentInParent<BombComponent>();
        }
    }

    private bool CanBeSolved(BombComponent component)
    {
        if (this.solvers.ContainsKey(component.ComponentType))
        {
            return this.solvers[component.ComponentType].IsReadyToBeSolved(component);
        }
        return false;
    }

    public IEnumerator ChangeSelectionTo(int desiredX, int desiredY)
    {
        this.logger.DebugFormat("ChangeSelectionTo: {0},{1}", desiredX, desiredY);
        Selectable currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
        // Each pass moves at most one step horizontally and one vertically, then reads the
        // selection again. Grid wrapping can overshoot, in which case the loop keeps correcting.
        while (currentSelectable.x != desiredX || currentSelectable.y != desiredY)
        {
            //this does have the potential for wrapping - so not optimal, but we assume that scenario is rare and we end up logging about it anyway
            if (currentSelectable.x > desiredX)
            {
                yield return this.ChangeSelectionLeft();
            }
            else if (currentSelectable.x < desiredX)
            {
                yield return this.ChangeSelectionRight();
            }
            currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
            if (currentSelectable.y > desiredY)
            {
                yield return this.ChangeSelectionUp();
            }
            else if (currentSelectable.y < desiredY)
            {
                yield return this.ChangeSelectionDown();
            }
            currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
        }
    }

    public IEnumerator ChangeToAndSelect(Selectable desiredSelectable)
    {
        yield return this.ChangeSelectionTo(desiredSelectable.x, desiredSelectable.y);
        yield return this.Select();
    }

    public IEnumerator RotateLeft()
    {
        yield return this.DoAction(this.actions.RotateLeft);
    }

    public IEnumerator RotateRight()
    {
        yield return this.DoAction(this.actions.RotateRight);
    }

    public IEnumerator ChangeToFace(BombFace targetFace)
    {
        Selectable currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
        BombComponent currentBombComponent = currentSelectable.GetComponentInParent<BombComponent>();
        BombFace currentFace = null;
        if (currentBombComponent != null)
        {
            currentFace = this.GetBombFaceForBombComponent(currentBombComponent);
        }

        // This loops forever if targetFace can never become current, for example when it is null
        // or belongs to another bomb. It also loops while the selectable has no parent component,
        // because currentFace is then left unchanged.
        while (currentFace != targetFace)
        {
            // Holds RotateLeft instead of tapping it, so the bomb keeps turning until the target
            // face is reached. The hold is cleared after the loop.
            yield return this.DoAction(this.actions.RotateLeft, true);
            currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
            currentBombComponent = currentSelectable.GetComponentInParent<BombComponent>();
            if (currentBombComponent != null)
            {
                currentFace = this.GetBombFaceForBombComponent(currentBombComponent);
            }
        }

        yield return this.ClearAction(this.actions.RotateLeft);
    }

    public IEnumerator LetGo()
    {
        yield return this.DoAction(this.actions.Deselect);
    }

    public IEnumerator Select()
    {
        this.logger.DebugFormat("Select: {0}", (KTInputManager.Instance.GetCurrentSelectable() == null) ? "None" : KTInputManager.Instance.GetCurrentSelectable().name);
        yield return this.DoAction(this.actions.Select);
    }

    public IEnumerator SelectAndHold()
    {
        yield return this.DoAction(this.actions.Select, true);
    }

    public IEnumerator ReleaseHeldSelection()
    {
        yield return this.ClearAction(this.actions.Select);
    }

    public IEnumerator ChangeSelectionLeft()
    {
        yield return this.DoAction(this.actions.ChangeSelectionLeft);
    }

    public IEnumerator ChangeSelectionRight()
    {
        yield return this.DoAction(this.actions.ChangeSelectionRight);
    }

    public IEnumerator ChangeSelectionUp()
    {
        yield return this.DoAction(this.actions.ChangeSelectionUp);
    }

    public IEnumerator ChangeSelectionDown()
    {
        yield return this.DoAction(this.actions.ChangeSelectionDown);
    }

    protected IEnumerator DoAction(PlayerAction action)
    {
        yield return this.DoAction(action, false);
    }

    protected IEnumerator DoAction(PlayerAction action, bool hold)
    {
        this.logger.DebugFormat("DoAction: {0} (held={1})", action.Name, hold);
        this.EnsureGamepadControl();
        this.virtualDevice.DoAction(action, hold);
        // Two end-of-frame waits let the game read the input on one frame and react to it on the
        // next. Input sent back to back without them could be merged or lost.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    protected IEnumerator ClearAction(PlayerAction action)
    {
        this.logger.DebugFormat("ClearAction: {0}", action.Name);
        // A held action stays down until it is cleared here. ChangeToFace and ReleaseHeldSelection
        // rely on this to end the hold.
        this.virtualDevice.ClearAction(action);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// The title screen has no SceneManager yet. Pressing Select is only valid then, and a later
    /// call only logs an error.
    /// </summary>
    public IEnumerator ProgressPastTitleScreen()
    {
        //we are on the title screen and it has to be dismissed
        // Do this check BEFORE waiting for game to load, because waiting for game to load takes a long time
        if (SceneManager.Instance == null)
        {
            // check to make sure that the scene manager still doesn't exist because the title screen stays active for a few seconds after scene manager boot up
            yield return this.Select();
        }
        else
        {
            this.logger.Error("ProgressPastTitleScreen was called, but a SceneManager exists so we aren't at the title screen anymore.");
        }
    }

    public IEnumerator HandleModWarningScreen(bool permitNoModWarningScreen)
    {
        this.logger.Debug("HandleModWarningScreen");
        bool willModWarningBeShown = AbstractPlatformUtil.Instance.AreModsSupported() && ModManager.Instance.ModsFound();
        // if mods are enabled, find the mod warning screen (only after unlock routine)
        if (willModWarningBeShown)
        {
            yield return this.WaitForState(SceneManager.State.ModManager);

            yield return this.WaitForScreen<ModWarningScreen>();

            this.logger.Info("HandleModWarningScreen: selecting default selectable.");
            yield return this.Select();
        }
        else if(permitNoModWarningScreen)
        {
            this.logger.DebugFormat("Mod warning is not going to be shown (ModSupported: {0}, ModsDetected: {1}. Skipping HandleModWarningScreen.", AbstractPlatformUtil.Instance.AreModsSupported(), ModManager.Instance.ModsFound());
        }
        else
        {
            this.logger.Error("Expected to wait on Mod Warnings screen, but mods are not enabled so the screen won't be shown!");
        }
    }

    /// <summary>
    /// This will do a best effort of glitching through any barriers to setup.
    /// </summary>
    public IEnumerator GoToSetupRoomRegardlessOfSaveData()
    {
        if (!ProgressionManager.Instance.HasCompletedControlsTutorial() ||
            !ProgressionManager.Instance.HasWatchedGameOverview())
        {
            yield return this.WaitForState(SceneManager.State.Unlock);

            //this is going to do "nothing" if the if conditions are not met - which means we probably messed up the waiting for state and will result in some odd behavior
            if (!ProgressionManager.Instance.HasWatchedGameOverview())
            {
                yield return this.HandleGameOverview();
            }
            if (!ProgressionManager.Instance.HasUnlockedCurrentBombClass())
            {
                yield return this.HandleVerificationScreen();
            }
            yield return this.HandleGamepadTutorial();
        }
        yield return this.GoToSetupRoom();
    }

    public IEnumerator GoToSetupRoom()
    {
        this.logger.Debug("GoToSetupRoom");
        // The loop also waits out the fader, because input sent during a state fade can go to the
        // old scene.
        while (SceneManager.Instance == null || SceneManager.Instance.CurrentState != SceneManager.State.Setup || ScreenFaderUtil.StateChangeFader.IsFading)
        {
            //this could be the title screen, which we need to progress past
            if (SceneManager.Instance == null)
            {
                yield return this.ProgressPastTitleScreen();
            }
            else
            {
                switch (SceneManager.Instance.CurrentState)
                {
                    case SceneManager.State.PostGame:
                        //we are probably at the PostGame screen, where we need to hop up a bit
                        Selectable currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();

                        if (currentSelectable != null)
                        {
                            // On the post-game screen the selection first moves to column 0 and is
                            // then selected. That selectable is assumed to lead back to setup.
                            if (currentSelectable.x != 0)
                            {
                                yield return this.ChangeSelectionTo(0, 0);
                            }
                            else
                            {
                                yield return this.Select();
                            }
                        }
                        else
                        {
                            yield return new WaitForEndOfFrame();
                        }
                        // The continue statements re-enter the while loop, which checks the state
                        // again after each action. Only the default case leaves through break, and
                        // that break exits just the switch, so the loop still repeats.
                        continue;
                    case SceneManager.State.Setup:
                        // We're at setup, leave
                        // Now wait for the state change to complete
                        while (ScreenFaderUtil.StateChangeFader.IsFading)
                        {
                            this.logger.Debug("Waiting for screen fader!");
                            yield return new WaitForEndOfFrame();
                        }
                        continue;
                    case SceneManager.State.Transitioning:
                        // plz dont transition too late
                        yield return new WaitForEndOfFrame();
                        continue;
                    case SceneManager.State.ModManager:
                        yield return this.Select();
                        continue;
                    case SceneManager.State.Gameplay:
                        // From gameplay, the bot picks up the dossier holdable and presses its
                        // return-to-setup entry.
                        yield return this.PickupHoldable(UnityEngine.Object.FindObjectOfType<MainMenu>().FloatingHoldable);
                        // Move to return to setup room button
                        yield return this.ChangeToAndSelect(GameObject.Find("ReturnToSetupRoom").GetComponent<Selectable>());
                        yield return new WaitForEndOfFrame();
                        continue;
                    case SceneManager.State.Unlock:
                        //make sure we're fully up to date on the game - we shouldn't end up here since the unlocking state (as of 8/12/2019) is super far into the very first game session
                        yield return HandleGameOverview();
                        yield return HandleVerificationScreen();
                        yield return HandleGamepadTutorial();
                        continue;
                    default:
                        this.logger.ErrorFormat("GoToSetupRoom but current state is {0}", SceneManager.Instance.CurrentState);
                        yield return new WaitForEndOfFrame();
                        break;
                }
            }
        }
    }

    public IEnumerator StartMission(TestMissionData missionData)
    {
        this.logger.DebugFormat("StartMission: {0}", missionData);
        this.currentMissionData = missionData;

        // Check the mission, see if we should start Freeplay or normal Bomb Binder Mission
        bool isFreeplay = currentMissionData.MissionID.Equals(FreeplayMissionGenerator.FREEPLAY_MISSION_ID);
        if (isFreeplay)
        {
            yield return StartFreeplayMission();
        }
        else
        {
            yield return this.StartBombBinderMission(false);
        }
    }

    public IEnumerator DropHoldable()
    {
        this.logger.Debug("DropHoldable");
        FloatingHoldable currentHoldable = KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable();
        // Let Go is repeated until nothing is held, since one press may only back out of a nested
        // selection.
        while (currentHoldable != null)
        {
            yield return this.LetGo();
            yield return new WaitForEndOfFrame();

            currentHoldable = KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable();
        }
    }

    public IEnumerator PickupHoldable(FloatingHoldable desiredHoldable)
    {
        this.logger.DebugFormat("PickupHoldable: {0}", desiredHoldable.name);
        FloatingHoldable currentHoldable = KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable();
        Selectable currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
        // When holding the wrong item, it is dropped first. On the next pass the desired one is
        // moved to and selected.
        while (currentHoldable != desiredHoldable)
        {
            if (currentHoldable == null)
            {
                //ope, we have nothing, let's see if we're on the desired holdable and select, otherwise let's go get it
                if (currentSelectable == desiredHoldable.GetComponent<Selectable>())
                {
                    yield return this.Select();
                }
                else
                {
                    yield return this.ChangeToAndSelect(desiredHoldable.GetComponent<Selectable>());
                }
            }
            else if (currentHoldable != desiredHoldable)
            {
                yield return this.LetGo();
            }
            currentHoldable = KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable();
            currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
        }
    }

    private IEnumerator StartFreeplayMission()
    {
        this.logger.DebugFormat("StartFreeplayMission with configuration: ModuleCount: {0} Time: {1} IsHardCore: {2} HasNeedy: {3} OnlyMods: {4}", currentMissionData.FreeplaySettings.ModuleCount, currentMissionData.FreeplaySettings.Time, currentMissionData.FreeplaySettings.IsHardCore, currentMissionData.FreeplaySettings.HasNeedy, currentMissionData.FreeplaySettings.OnlyMods);

        FreeplayDevice fpd = UnityEngine.Object.FindObjectOfType<FreeplayDevice>();
        yield return this.PickupHoldable(fpd.GetComponent<FloatingHoldable>());

        // Each setting is stepped one press at a time until it matches. The loops run in pairs, up
        // then down, so overshoot is corrected. A value the device cannot reach makes its loop run
        // forever.
        while (fpd.CurrentSettings.Time < currentMissionData.FreeplaySettings.Time)
        {
            yield return this.ChangeToAndSelect(fpd.TimeIncrement.GetComponent<Selectable>());
        }
        while (fpd.CurrentSettings.Time > currentMissionData.FreeplaySettings.Time)
        {
            yield return this.ChangeToAndSelect(fpd.TimeDecrement.GetComponent<Selectable>());
        }
        while (fpd.CurrentSettings.ModuleCount < currentMissionData.FreeplaySettings.ModuleCount)
        {
            yield return this.ChangeToAndSelect(fpd.ModuleCountIncrement.GetComponent<Selectable>());
        }
        while (fpd.CurrentSettings.ModuleCount > currentMissionData.FreeplaySettings.ModuleCount)
        {
            yield return this.ChangeToAndSelect(fpd.ModuleCountDecrement.GetComponent<Selectable>());
        }
        while (fpd.CurrentSettings.HasNeedy != currentMissionData.FreeplaySettings.HasNeedy)
        {
            yield return this.ChangeToAndSelect(fpd.NeedyToggle.GetComponent<Selectable>());
        }
        while (fpd.CurrentSettings.IsHardCore != currentMissionData.FreeplaySettings.IsHardCore)
        {
            yield return this.ChangeToAndSelect(fpd.HardcoreToggle.GetComponent<Selectable>());
        }

        // The seed is set just before Start, because the game reads BombSeedToUse when the bomb is
        // built.
        this.SetBombSeed();
        yield return this.ChangeToAndSelect(fpd.StartButton.GetComponent<Selectable>());
    }

    public IEnumerator GoToMissionDetailPage(TestMissionData missionData, bool shouldBeLocked)
    {
        this.logger.DebugFormat("GoToMissionDetailPage: {0}", missionData);
        this.currentMissionData = missionData;
        yield return this.GoToDetailPage(shouldBeLocked);
    }

    protected IEnumerator StartBombBinderMission(bool shouldBeLocked)
    {
        this.logger.Debug("StartBombBinderMission");
        BombBinder bombBinder = UnityEngine.Object.FindObjectOfType<BombBinder>();
        // IsTutorial is read before navigation. Tutorials use their own detail page and do not
        // take a seed.
        bool isTutorial = MissionManager.Instance.GetMission(this.currentMissionData.MissionID).IsTutorial;
        yield return this.GoToDetailPage(shouldBeLocked);
        if (isTutorial)
        {
            yield return this.ChangeToAndSelect(bombBinder.TutorialDetailPage.StartButton);
        }
        else
        {
            this.SetBombSeed();
            yield return this.ChangeToAndSelect(bombBinder.MissionDetailPage.StartButton);
        }
    }

    protected IEnumerator GoToDetailPage(bool shouldBeLocked)
    {
        this.logger.DebugFormat("GoToDetailPage: {0}", this.currentMissionData.MissionID);
        BombBinder bombBinder = UnityEngine.Object.FindObjectOfType<BombBinder>();
        yield return this.PickupHoldable(bombBinder.GetComponent<FloatingHoldable>());
        Selectable currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
        // When on a detail page rather than the table of contents, Back returns to the list first.
        if (currentSelectable.Parent.GetComponent<MissionTableOfContentsPage>() == null && currentSelectable.Parent.GetComponent<DetailPage>() != null)
        {
            yield return this.ChangeToAndSelect(currentSelectable.Parent.GetComponent<DetailPage>().BackButton);
            currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
        }
        bool isTutorial = MissionManager.Instance.GetMission(this.currentMissionData.MissionID).IsTutorial;
        // The && binds tighter than ||. The table is searched unless already on the detail page
        // that matches the mission's type.
        if (isTutorial && currentSelectable.Parent.GetComponent<TutorialDetailPage>() == null || !isTutorial && currentSelectable.Parent.GetComponent<MissionDetailPage>() == null)
        {
            //we are on the page listing all the missions
            int desiredToCIndex;
            int desiredPageIndex;
            MissionTableOfContentsMissionEntry missionEntry;
            bool foundMission = bombBinder.MissionTableOfContentsPageManager.FindMissionInBinder(this.currentMissionData.MissionID, out desiredToCIndex, out desiredPageIndex, out missionEntry);

            if (!foundMission)
            {
                this.logger.ErrorFormat("Failed to find mission in binder: {0}", this.currentMissionData.MissionID);
                yield break;
            }

            //we now have desired page index and desired mission index
            int currentPageIndex = bombBinder.MissionTableOfContentsPageManager.GetCurrentPage();
            //if it's less than just make it go back, otherwise change forward
            if (desiredPageIndex < currentPageIndex)
            {
                while (desiredPageIndex < currentPageIndex)
                {
                    yield return this.ChangeToAndSelect(bombBinder.MissionTableOfContentsPageManager.CurrentToCPage.PreviousButton.GetComponent<Selectable>());
                    currentPageIndex = bombBinder.MissionTableOfContentsPageManager.GetCurrentPage();
                }
            }
            else
            {
                while (desiredPageIndex > currentPageIndex)
                {
                    yield return this.ChangeToAndSelect(bombBinder.MissionTableOfContentsPageManager.CurrentToCPage.NextButton.GetComponent<Selectable>());
                    currentPageIndex = bombBinder.MissionTableOfContentsPageManager.GetCurrentPage();
                }
            }

            if (missionEntry == null)
            {
                this.logger.ErrorFormat("Failed to find mission in ToC: {0}", this.currentMissionData.MissionID);
                yield break;
            }

            // Locked-mission checks stop at the table of contents. They log the result without
            // opening the entry.
            if (shouldBeLocked)
            {
                if (missionEntry.IsUnlocked)
                {
                    this.logger.ErrorFormat("Mission {0} is unlocked but we expected to be locked!", this.currentMissionData.MissionID);
                    yield break;
                }
                this.logger.DebugFormat("Mission {0} is locked as expected!", this.currentMissionData.MissionID);
                yield break;
            }
            else
            {
                if (!missionEntry.IsUnlocked)
                {
                    this.logger.ErrorFormat("Mission is locked and cannot be run right now!: {0}", this.currentMissionData.MissionID);
                    yield break;
                }
                yield return this.ChangeToAndSelect(missionEntry.Selectable);
            }
        }
    }

    public IEnumerator WaitForUnityActiveScene(string sceneName)
    {
        this.logger.DebugFormat("WaitForUnityActiveScene: {0} (current: {1})", sceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The TimeoutCoroutine scope bounds each wait by DefaultTimeout, 60 seconds unless it is
        // changed.
        using (new TimeoutCoroutine(DefaultTimeout))
        {
            while (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(sceneName))
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public IEnumerator WaitForState(SceneManager.State state)
    {
        this.logger.DebugFormat("WaitForState: {0} (current: {1})", state, SceneManager.Instance == null ? "null" : SceneManager.Instance.CurrentState.ToString());
        using (new TimeoutCoroutine(DefaultTimeout))
        {
            while (SceneManager.Instance == null || SceneManager.Instance.CurrentState != state)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public IEnumerator WaitForLightsOn()
    {
        this.logger.DebugFormat("WaitForLightsOn");
        using (new TimeoutCoroutine(DefaultTimeout))
        {
            while (SceneManager.Instance == null || SceneManager.Instance.CurrentRoom == null || SceneManager.Instance.CurrentRoom.GetComponent<LightmapRoom>() == null || !SceneManager.Instance.CurrentRoom.GetComponent<LightmapRoom>().LightsOn)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public IEnumerator SolveBomb()
    {
        this.logger.Debug("SolveBomb");
        Bomb bomb = UnityEngine.Object.FindObjectOfType<Bomb>();

        if (this.currentMissionData != null)
        {
            // The seed actually used is recorded so a failed run can be replayed with the same
            // bomb.
            this.currentMissionData.ActualBombSeed = bomb.Seed;
        }

        // Instead of fetching the bomb when its been returned (which could lead to an invalid bomb)
        // we should directly pickup the holdable. It always exists within the scene, but may be far
        // away, which will cause selection issues when trying to pick it up, so try again until its
        // picked up.
        yield return this.PickupHoldable(bomb.GetComponent<FloatingHoldable>());

        //make sure we have a selectable in hand - probably the bomb itself
        while (!SceneManager.Instance.GameplayState.Bomb.IsSolved() && !SceneManager.Instance.GameplayState.Bomb.HasDetonated)
        {
            BombComponent component = this.GetComponentToSolve(bomb);
            if (component != null)
            {
                this.currentComponent = component;
                yield return this.SelectComponent(component);
                yield return this.solvers[component.ComponentType].PerformSolveStep(component);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public IEnumerator SolveSingleModule()
    {
        this.logger.Debug("SolveSingleModule");
        Bomb bomb = UnityEngine.Object.FindObjectOfType<Bomb>();

        yield return this.PickupHoldable(bomb.GetComponent<FloatingHoldable>());

        // When all modules are already solved, nothing is done.
        int solvableCount = bomb.GetSolvableComponentCount();
        int currentSolvedCount = bomb.GetSolvedComponentCount();
        if (solvableCount > currentSolvedCount)
        {
            // Runs until the solved count rises above its starting value, which means one more
            // module is solved. A needy module's handling may consume steps in between.
            while (bomb.GetSolvedComponentCount() <= currentSolvedCount && !SceneManager.Instance.GameplayState.Bomb.HasDetonated)
            {
                BombComponent component = this.GetComponentToSolve(bomb);
                if (component != null)
                {
                    this.currentComponent = component;
                    yield return this.SelectComponent(component);
                    yield return this.solvers[component.ComponentType].PerformSolveStep(component);
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }

    public IEnumerator StrikeExplodeBomb()
    {
        this.logger.Debug("StrikeExplodeBomb");
        Bomb bomb = UnityEngine.Object.FindObjectOfType<Bomb>();

        if (this.currentMissionData != null)
        {
            this.currentMissionData.ActualBombSeed = bomb.Seed;
        }

        // Instead of fetching the bomb when its been returned (which could lead to an invalid bomb)
        // we should directly pickup the holdable. It always exists within the scene, but may be far
        // away, which will cause selection issues when trying to pick it up, so try again until its
        // picked up.
        yield return this.PickupHoldable(bomb.GetComponent<FloatingHoldable>());

        //make sure we have a selectable in hand - probably the bomb itself
        while (!SceneManager.Instance.GameplayState.Bomb.IsSolved() && !SceneManager.Instance.GameplayState.Bomb.HasDetonated)
        {
            BombComponent component = this.GetComponentToStrike(bomb);
            if (component != null)
            {
                this.currentComponent = component;
                yield return this.SelectComponent(component);
                yield return this.solvers[component.ComponentType].PerformStrikeStep(component);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public IEnumerator TimeExplodeBomb()
    {
        this.logger.Debug("TimeExplodeBomb");
        Bomb bomb = UnityEngine.Object.FindObjectOfType<Bomb>();

        if (this.currentMissionData != null)
        {
            this.currentMissionData.ActualBombSeed = bomb.Seed;
        }

        // Instead of fetching the bomb when its been returned (which could lead to an invalid bomb)
        // we should directly pickup the holdable. It always exists within the scene, but may be far
        // away, which will cause selection issues when trying to pick it up, so try again until its
        // picked up.
        yield return this.PickupHoldable(bomb.GetComponent<FloatingHoldable>());

        //make sure we have a selectable in hand - probably the bomb itself
        while (!SceneManager.Instance.GameplayState.Bomb.IsSolved() && !SceneManager.Instance.GameplayState.Bomb.HasDetonated)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator HandleGameOverview()
    {
        this.logger.Debug("HandleGameOverview");
        this.VerifyState(SceneManager.State.Unlock);

        yield return this.WaitForScreen<LearnMoreScreen>();
        LearnMoreScreenVR vrScreen = MenuManager.Instance.CurrentScreen.GetComponent<LearnMoreScreenVR>();
        LearnMoreScreenNonVR nonVRScreen = MenuManager.Instance.CurrentScreen.GetComponent<LearnMoreScreenNonVR>();
        if (vrScreen != null)
        {
            while (vrScreen != null)
            {
                if (KTInputManager.Instance.SelectableManager.GetCurrentSelectable() != null &&
                    KTInputManager.Instance.SelectableManager.GetCurrentSelectable().Parent != null &&
                    KTInputManager.Instance.SelectableManager.GetCurrentSelectable().Parent == vrScreen.GetComponent<Selectable>())
                {
                    yield return this.ChangeToAndSelect(vrScreen.GetComponent<Selectable>().Children[0]);
                }
                else
                {
                    yield return new WaitForFixedUpdate();
                }

                // A null CurrentScreen during a transition ends the loop, which treats the screen
                // as dismissed.
                if (MenuManager.Instance.CurrentScreen != null)
                {
                    vrScreen = MenuManager.Instance.CurrentScreen.GetComponent<LearnMoreScreenVR>();
                }
                else
                {
                    break;
                }
            }
        }
        else if (nonVRScreen != null)
        {
            // In right-to-left languages the next button is the first child instead of the second.
            int nextButtonIndex = Localization.IsCurrentLanguageRTL() ? 0 : 1;

            while (nonVRScreen != null)
            {
                if (KTInputManager.Instance.SelectableManager.GetCurrentSelectable() != null &&
                        KTInputManager.Instance.SelectableManager.GetCurrentSelectable().Parent != null &&
                        KTInputManager.Instance.SelectableManager.GetCurrentSelectable().Parent == nonVRScreen.GetComponent<Selectable>())
                {
                    yield return this.ChangeToAndSelect(nonVRScreen.GetComponent<Selectable>().Children[nextButtonIndex]);
                }
                else
                {
                    yield return new WaitForFixedUpdate();
                }

                // Check to see if current screen is null (game will emit null during screen transitions)
                if (MenuManager.Instance.CurrentScreen != null)
                {
                    nonVRScreen = MenuManager.Instance.CurrentScreen.GetComponent<LearnMoreScreenNonVR>();
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            this.logger.Error("Unrecognized screen type!");
        }
    }

    // class type here ensures that we don't accidentally look for the interface and assume it, so no accidental warnings
    public IEnumerator WaitForScreen<T>() where T : class
    {
        this.logger.DebugFormat("Waiting for {0}", typeof(T));
        // The false argument changes how this timeout behaves compared with the plain waits above;
        // its effect is defined in TimeoutCoroutine.
        using (new TimeoutCoroutine(DefaultTimeout, false))
        {
            Selectable currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
            MenuScreen currentScreen = MenuManager.Instance.CurrentScreen;
            T desiredScreenComponent = MenuManager.Instance.CurrentScreen == null ? null : MenuManager.Instance.CurrentScreen.GetComponent<T>();
            while (currentSelectable == null || currentScreen == null || desiredScreenComponent == null)
            {
                yield return new WaitForEndOfFrame();
                currentSelectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();
                currentScreen = MenuManager.Instance.CurrentScreen;
                desiredScreenComponent = MenuManager.Instance.CurrentScreen == null ? null : MenuManager.Instance.CurrentScreen.GetComponent<T>();
            }
        }
    }

    public IEnumerator WaitForUnityScene(string unitySceneName)
    {
        this.logger.DebugFormat("Waiting for scene: {0}", unitySceneName);
        using (new TimeoutCoroutine(DefaultTimeout, false))
        {
            string currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            while (currentScene != unitySceneName)
            {
                yield return new WaitForEndOfFrame();
                currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            }
            this.logger.DebugFormat("Current scene is now: {0}", currentScene);
        }
    }

    public IEnumerator HandleGamepadTutorial()
    {
        this.logger.Debug("HandleGamepadTutorial");
        this.VerifyState(SceneManager.State.Unlock);

        //handling the intro screen so that nobody will be left behind
        yield return this.WaitForScreen<ControlsTutorialIntro>();
        // Waits until the selection is inside the intro screen, so the Select press lands on it.
        yield return new WaitUntil(() => {
            return KTInputManager.Instance.GetCurrentSelectable() != null &&
                   KTInputManager.Instance.GetCurrentSelectable().Parent != null &&
                   KTInputManager.Instance.GetCurrentSelectable().Parent == MenuManager.Instance.CurrentScreen.GetComponent<ControlsTutorialIntro>().GetComponent<Selectable>();
        });
        yield return this.Select();

        yield return this.WaitForScreen<ControlsTutorialScreen>();

        ControlsTutorialScreen tutorial = MenuManager.Instance.CurrentScreen.GetComponent<ControlsTutorialScreen>();

        //"Wait for screen to finish transitioning (draws in)"
        yield return new WaitUntil(() => {
            return tutorial.CurrentState == ControlsTutorialScreen.State.SelectBomb;
        });
        yield return this.ChangeToAndSelect(tutorial.Bomb1.GetComponent<Selectable>());

        //"Wait for transition to next state (open mission in)"
        yield return new WaitUntil(() => {
            return tutorial.CurrentState == ControlsTutorialScreen.State.CutWire;
        });
        TutorialWireSetComponent wires = tutorial.Bomb1.GetComponentInChildren<TutorialWireSetComponent>();
        yield return this.ChangeToAndSelect(wires.GetComponent<Selectable>());
        // Cuts the third wire, which is the tutorial's required cut.
        yield return this.ChangeToAndSelect(wires.wires[2].GetComponent<Selectable>());

        //"wait for solve mission transition"
        yield return new WaitUntil(() => {
            return tutorial.CurrentState == ControlsTutorialScreen.State.SelectNewBombA || tutorial.CurrentState == ControlsTutorialScreen.State.SelectNewBombB;
        });
        yield return this.PickupHoldable(tutorial.Bomb2.GetComponent<FloatingHoldable>());

        //there used to be a SelectNewBomb state but it appears to not be needed anymore. Ideally this would be a "while not press button" loop rather than this
        yield return new WaitUntil(() => {
            return tutorial.CurrentState == ControlsTutorialScreen.State.PressButton;
        });
        TutorialButtonComponent button = tutorial.Bomb2.GetComponentInChildren<TutorialButtonComponent>();
        yield return this.ChangeToAndSelect(button.GetComponent<Selectable>());
        yield return this.ChangeToAndSelect(button.button.GetComponent<Selectable>());
 
        //"wait for rotate"
        yield return new WaitUntil(() => {
            return tutorial.CurrentState == ControlsTutorialScreen.State.Rotate;
        });
        // Keeps rotating until the tutorial leaves its Rotate state.
        while (tutorial.CurrentState == ControlsTutorialScreen.State.Rotate)
        {
            //ideally we rotate to the face that has the module we need (Bomb 1, face 4, module 5
            yield return this.RotateLeft();
        }

        //"wait for deselect and finish" confusingly for a brief moment we select again with the current state, but that has no effect really
        yield return new WaitUntil(() => {
            return tutorial.CurrentState == ControlsTutorialScreen.State.DeselectAndFinish;
        });
        // The first Let Go leaves the module. The second drops the bomb.
        yield return this.LetGo();

        //finally we should drop the bomb we're currently holding
        yield return this.LetGo();

        // First, wait for the final tutorial screen to show up.
        yield return this.WaitForScreen<ControlsTutorialComplete>();

        // Find mission reviewer, wait until it's the current selectable
        yield return new WaitUntil(() => {
            return KTInputManager.Instance.GetCurrentSelectable() != null &&
                   KTInputManager.Instance.GetCurrentSelectable().Parent != null &&
                   KTInputManager.Instance.GetCurrentSelectable().Parent == MenuManager.Instance.CurrentScreen.GetComponent<ControlsTutorialComplete>().GetComponent<Selectable>();
        });

        // Make sure mission reviewer is selected so we can progress past it.
        yield return this.Select();
    }

    public IEnumerator HandleVerificationScreen()
    {
        this.logger.DebugFormat("HandleVerificationScreen (lang={0})", Localization.GetCurrentLanguageCode());
        this.VerifyState(SceneManager.State.Unlock);

        yield return this.WaitForScreen<VerificationScreen>();

        Selectable verificationSelectable = MenuManager.Instance.CurrentScreen.GetComponent<VerificationScreen>().GetComponent<Selectable>();

        //button map relative to Bombinese keypad graphics
        Dictionary<char, int> buttonMap = new Dictionary<char, int>()
        {
            { '1', 0 },
            { '2', 1 },
            { '3', 2 },
            { '4', 4 },
            { '5', 5 },
            { '6', 6 },
            { '7', 8 },
            { '8', 9 },
            { '9', 10 },
            { '0', 13 }
        };

        //"License plate code". Languages without capitalized letters have 3 digit codes. English has 3 digits but the letters are presumed capitalized, so they're still 3
        //While the list of non-latin codes is possibly non-exhaustive,  it is constant and en is seemingly always going to be '241'. If needed, possible to ask them to change it. Probably not though
        //Except for ro and fr, the languages listed here will be in their native characters
        Dictionary<string, string> languageCodeUnlockCodeMap = new Dictionary<string, string>()
        {
            { "en", "241" },
            { "ar", "463" },
            { "cs", "058" },
            { "da", "354" },
            { "de", "558" },
            { "eo", "547" },
            { "es", "925" },
            { "fi", "873" },
            { "fr", "750" },
            { "he", "614" },
            { "hu", "517" },
            { "it", "345" },
            { "ja", "122" },
            { "ko", "964" },
            { "nb", "477" },
            { "nl", "474" },
            { "pl", "856" },
            { "pt-BR", "622" },
            { "pt-PT", "806" },
            { "ro", "626" },
            { "ru", "317" },
            { "sv", "453" },
            { "th", "248" },
            { "tr", "993" },
            { "uk", "775" },
            { "zh-CN", "931" },
            { "zh-TW", "917" }
        };

        // Indexing the map throws KeyNotFoundException when the current language code has no
        // entry. Add a code here for every new language the game can be set to.
        string expectedCode = languageCodeUnlockCodeMap[Localization.GetCurrentLanguageCode()];

        // Each digit is entered by moving to its keypad child and selecting it. For "241" this
        // presses children 1, 4 and 0 in that order.
        foreach (char digit in expectedCode)
        {
            this.logger.DebugFormat("Entering code: {0}", digit);
            yield return this.ChangeToAndSelect(verificationSelectable.Children[buttonMap[digit]]);
        }

        // Child 15 is the key that submits the code. The three digit presses above fill the entry,
        // and this press confirms it.
        yield return this.ChangeToAndSelect(verificationSelectable.Children[15]);
    }

    public IEnumerator ChangeLanguage(string languageCode)
    {
        this.logger.DebugFormat("ChangeLanguage: {0}", languageCode);
        this.VerifyState(SceneManager.State.Setup);

        MainMenu dossier = UnityEngine.Object.FindObjectOfType<MainMenu>();
        yield return this.PickupHoldable(dossier.GetComponent<FloatingHoldable>());

        yield return this.ChangeToAndSelect(dossier.SetupMenuPage.LanguageEntry);
        yield return this.WaitForScreen<LanguageScreen>();
        LanguageScreen languageScreen = MenuManager.Instance.CurrentScreen.GetComponent<LanguageScreen>();

        bool foundButton = false;
        // Languages can span pages. When no later page exists, the search gives up and the confirm
        // wait times out.
        while (!foundButton)
        {
            foreach (LanguageSelectButton button in languageScreen.LanguageSelectButtons)
            {
                if (button.LangCode == languageCode)
                {
                    yield return this.ChangeToAndSelect(button.Selectable);
                    foundButton = true;
                    break;
                }
            }

            if (foundButton == false)
            {// Didnt find the button on the page, go to next page
                if (languageScreen.NextButton.gameObject.activeSelf)
                {
                    yield return this.ChangeToAndSelect(languageScreen.NextButton);
                }
                else
                {
                    // We searched through all buttons but couldnt find the language code, not an invalid code
                    this.logger.ErrorFormat("Could not find language button for language code \"{0}\"", languageCode);
                    break;
                }
            }
        }

        yield return this.WaitForScreen<LanguageConfirmScreen>();
        LanguageConfirmScreen languageConfirmScreen = MenuManager.Instance.CurrentScreen.GetComponent<LanguageConfirmScreen>();
        yield return this.ChangeToAndSelect(languageConfirmScreen.ContinueButton);
        // A language change reloads through the preloading scene, and the load is complete once
        // the loading manager waits for Continue.
        yield return this.WaitForUnityScene("preloadingScene");

        yield return new WaitUntil(() => UnityEngine.Object.FindObjectOfType<LoadingManager>() != null);
        LoadingManager loadingManager = UnityEngine.Object.FindObjectOfType<LoadingManager>();

        // Wait until the load finishes - this doesn't take super long, but is necessary
        yield return new WaitUntil(() => loadingManager.IsListeningForContinue);
    }

    public IEnumerator TakeScreenshot(int renderWidth, int renderHeight, string customFilename = null, bool disableHighlights = true, bool takeScreenshotsAllLanguages = false, Camera camPrefab = null, bool antialiasing = true, bool clearAlphaChannel = false, bool isPNG = true)
    {
        // The rect (0,0,1,1) is the full viewport in normalized coordinates.
        yield return this.TakeScreenshot(new Rect(0, 0, 1, 1), renderWidth, renderHeight, customFilename, disableHighlights, takeScreenshotsAllLanguages, camPrefab, antialiasing, clearAlphaChannel, isPNG);
    }

    public IEnumerator TakeScreenshot(Rect viewRect, int renderWidth, int renderHeight, string customFilename = null, bool disableHighlights = true, bool takeScreenshotsAllLanguages = false, Camera camPrefab = null, bool antialiasing = true, bool clearAlphaChannel = false, bool isPNG = true)
    {
        Camera cameraToCopy = camPrefab;
        bool prevTransparentBackground = this.ScreenshotCapture.TransparentBackground;
        DefuseBotScreenshotCapture.ImageTypeEnum prevImageType = this.ScreenshotCapture.ImageType;
        this.ScreenshotCapture.TransparentBackground &= !clearAlphaChannel;
        if (!isPNG)
        {
            this.ScreenshotCapture.ImageType = DefuseBotScreenshotCapture.ImageTypeEnum.JPEG;
        }

        // The overlay flag is restored after capture. An exception in between would leave it off.
        bool prevDrawOnGUI = TestManager.Instance.DrawOnGUI;

        // Disable overlays which would mess with the screenshot
        TestManager.Instance.DrawOnGUI = false;

        if (disableHighlights)
        {
            //this is a really helpful snippet especially for mission reviewer screenshots where the bomb binder has tons of highlightables
            //rendered - these are already rendered black and are obscured making highlightables kind of pointless
            UnityEngine.Object[] highlights = UnityEngine.Object.FindObjectsOfType(typeof(Highlightable));
            foreach (Highlightable h in highlights)
            {
                h.Off();
            }
        }

        yield return new WaitForEndOfFrame();

        if (takeScreenshotsAllLanguages)
        {
            // Captures across all languages start from English, so each switch starts from a known
            // language.
            Localization.ChangeLanguageByLanguageCode("en", true);
            // Some of the RuleManager screenshots were not in English otherwise.
            // This line explicitly triggers an event that replaces the description with an English equivalent
            // regardless of the language the user selects which bypasses Localization.
            RuleManager.Instance.Initialize();

            yield return this.ScreenshotCapture.TakeCroppedScreenshotAllLanguagesRoutine(viewRect, customFilename, cameraToCopy, renderWidth, renderHeight, antialiasing);
        }
        else
        {
            this.ScreenshotCapture.TakeCroppedScreenshot(viewRect, customFilename, cameraToCopy, renderWidth, renderHeight, antialiasing);
        }

        // re-enable overlays
        TestManager.Instance.DrawOnGUI = prevDrawOnGUI;
        this.ScreenshotCapture.TransparentBackground = prevTransparentBackground;
        this.ScreenshotCapture.ImageType = prevImageType;
    }

    protected void VerifyState(SceneManager.State expectedState)
    {
        // A wrong state is only logged. The caller continues anyway.
        if (SceneManager.Instance.CurrentState != expectedState)
        {
            this.logger.ErrorFormat("Wrong state! Expected: {0} Actual: {1}", expectedState, SceneManager.Instance.CurrentState);
        }
    }
}
