/*
 * Runs one gameplay round. Awake builds a hidden room (the override prefab or a random pool pick),
 * a PaceMaker and a bomb generator. EnterState resolves the mission, spawns the bomb, wires the
 * room's selection grid and, under touch control, builds the touch UI, then starts the StartRound
 * coroutine, which reveals the timer, activates bombs and lights, and finally starts timers and
 * pacing. A round ends through OnBombSolved, once every bomb is solved, or through OnDetonate;
 * both reach OnRoundEnd, which freezes the real-time clock and disposes the UI. ExitState then
 * hides the room and bombs. The static fields carry settings into EnterState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Missions;
using Assets.Scripts.Platform;
using Assets.Scripts.Pacing;
using Assets.Scripts.Progression;
using Assets.Scripts.Props;
using Assets.Scripts.Records;
using Assets.Scripts.Settings;
using UnityEngine;

public class GameplayState : MonoBehaviour
{
    /// <summary>
    /// -1 means "use a random seed". Any other value, including 0 or other negatives, replaces the
    /// random seed in EnterState as-is.
    /// </summary>
    public static int BombSeedToUse = -1;
    public static FreeplaySettings FreeplaySettings;
    /// <summary>
    /// A null or empty value leaves the Mission field as it already is. The freeplay id generates a
    /// mission from FreeplaySettings, the custom id takes CustomMission, and any other id is looked
    /// up in MissionManager.
    /// </summary>
    public static string MissionToLoad = null;
    public static Mission CustomMission;
    /// <summary>
    /// Invoked once per round in StartRound, right after the ceiling lights are activated. Being
    /// static, it is shared by every GameplayState instance.
    /// </summary>
    public static Action OnLightsOnEvent;
    /// <summary>
    /// When set, it takes precedence over the random pick from GameplayRoomPool in Awake.
    /// </summary>
    public static GameObject GameplayRoomPrefabOverride;

    /// <summary>
    /// If true, the player is focused on the whole bomb rather than on one of its components.
    /// </summary>
    protected bool focusedOnFullBomb = false;

    /// <summary>
    /// If true, the round has started and the bomb timers are running.
    /// </summary>
    public bool RoundStarted { get; protected set; }
    /// <summary>
    /// Index 0 is the player's main bomb: the Bomb property, the timer reveal, AdjustTime and the
    /// defused result all read that entry. Other entries only share activation, timer start,
    /// GetTimeRemaining and the all-solved check.
    /// </summary>
    public List<Bomb> Bombs { get; protected set; }

    /// <summary>
    /// Null when the list is null or empty. EnterState and StartRound dereference it without a
    /// check, so a bomb must be spawned first.
    /// </summary>
    public Bomb Bomb
    {
        get
        {
            if (Bombs != null && Bombs.Count > 0)
            {
                return Bombs[0];
            }
            else
            {
                return null;
            }
        }
    }

    public Mission Mission;
    public ObjectPool GameplayRoomPool;
    
    public GameplayRoom Room { get; protected set; }
    protected GameObject roomGO;
    /// <summary>
    /// Both stay null until StartRound stamps the start and OnRoundEnd stamps the end.
    /// GetElapsedRealTime picks its case from which of them has a value.
    /// </summary>
    protected float? realTimeRoundStart;
    protected float? realTimeRoundEnd;
    protected GameObject lightBulb;
    protected static log4net.ILog Logger = log4net.LogManager.GetLogger("State");

    protected PaceMaker paceMaker;
    protected BombGenerator bombGenerator;

    public BombRotationUI BombRotationUIPrefab;
    private BombRotationUI mBombRotationUI;

    public NeedyActivationUI NeedyActivationUIPrefab;
    private NeedyActivationUI mNeedyActivationUI;
    public NeedyActivationUI NeedyActivationUI
    {
        get { return mNeedyActivationUI; }
    }

    /// <summary>
    /// Writing through the property re-evaluates the rotation UI. Assigning focusedOnFullBomb
    /// directly would leave that UI in its old state.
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

    public BackUI BackUIPrefab;
    private BackUI mBackUI;

    public float FadeInTime = 2f;
    public float FadeOutTime = 2f;

    public PostGameDefusedOverlayAnimation DefusedUIPrefab;
    private PostGameDefusedOverlayAnimation mDefusedAnimationUI;

    private void Awake()
    {
        var roomPrefab = GameplayRoomPrefabOverride != null ? GameplayRoomPrefabOverride : GameplayRoomPool.GetRandomObject();
        // The room is instantiated active, so GameObject.Find, which skips inactive objects, can
        // still locate the light bulb inside it before the room is hidden.
        roomGO = Instantiate(roomPrefab, Vector3.zero, Quaternion.identity);
        roomGO.transform.parent = transform;
        roomGO.transform.localScale = Vector3.one;

        // Find the global scene lightbulb, which is hidden in the gameplay room.
        lightBulb = GameObject.Find("LightBulb");


        // Hide the room.
        roomGO.SetActive(false);
        
        // The PaceMaker and the bomb generator are parented under this object, so they share its
        // lifetime. The generator takes its bomb prefab override from the newly created room.
        paceMaker = new GameObject("PaceMaker").AddComponent<PaceMaker>();
        paceMaker.transform.parent = transform;

        realTimeRoundStart = null;
        realTimeRoundEnd = null;

        MusicManager.Instance.LoadRandomGameplayMusic();

        bombGenerator = Instantiate(Prefabs.Instance.BombGenerator);
        bombGenerator.transform.parent = transform;
        bombGenerator.BombPrefabOverride = roomGO.GetComponent<GameplayRoom>().BombPrefabOverride;
        // Starts empty. SpawnBomb appends to it, so the first bomb spawned becomes the main bomb.
        Bombs = new List<Bomb>();
    }

    /// <summary>
    /// Requires Awake to have run and Mission to be non-null after resolution, because SpawnBomb
    /// reads Mission.GeneratorSetting.
    /// </summary>
    public void EnterState()
    {
        Logger.Info("Enter GameplayState");
        roomGO.SetActive(true);

        RoundStarted = false;

        Room = roomGO.GetComponent<GameplayRoom>();

        if (!String.IsNullOrEmpty(MissionToLoad))
        {
            if (MissionToLoad.Equals(FreeplayMissionGenerator.FREEPLAY_MISSION_ID))
            {
                Mission = FreeplayMissionGenerator.Generate(FreeplaySettings);
            }
            else if (MissionToLoad.Equals(ModMission.CUSTOM_MISSION_ID))
            {
                Mission = CustomMission;
            }
            else
            {
                Mission = MissionManager.Instance.GetMission(MissionToLoad);
            }
        }

        // Bomb generation.
        System.Random rand = new System.Random();
        // System.Random.Next returns a non-negative int. It is replaced only when a custom seed is
        // set.
        int seed = rand.Next(); 
        var useCustomSeed = BombSeedToUse != -1;
        
        if (useCustomSeed)
        {
            seed = BombSeedToUse;
            Logger.InfoFormat("Using custom bomb seed: {0}", BombSeedToUse);
        }
        
        SpawnBomb(Mission.GeneratorSetting, Room.BombSpawnPosition, seed);

        // The free-rotate, holdable and rotation subscriptions and the touch UI exist only under
        // touch control. Every UI handler null-checks its UI, so other control types skip them
        // safely.
        if (KTInputManager.Instance.CurrentControlType == Assets.Scripts.Input.ControlType.Touch)
        {
            KTInputManager.Instance.TouchControls.TouchRotation.OnFreeRotate += OnFreeRotate;

            ListenToFloatingHoldables();

            SpawnUI();
        }

        // Set up the selection hierarchy for this room.
        Selectable roomSelectable = roomGO.GetComponent<Selectable>();

        ///////////////////////////////////////////////////
        // Set the bomb as the default selectable.  
        int defaultSelectableIndex = roomSelectable.ChildRowLength * Room.BombSpawnPosition.SelectableIndexY + Room.BombSpawnPosition.SelectableIndexX;
        // Children is a row-major grid. For example, ChildRowLength 3 with the spawn point at X=2,
        // Y=1 gives index 3*1+2=5, so slot 5 becomes the bomb and the default selection.
        roomSelectable.Children[defaultSelectableIndex] = Bomb.GetComponent<Selectable>();// Bomb should already have Selectable attached.
        roomSelectable.DefaultSelectableIndex = defaultSelectableIndex;

        ///////////////////////////////////////////////////
        // Set the dossier/mission selector.
        int dossierSelectableIndex = roomSelectable.ChildRowLength * Room.DossierSpawn.SelectableIndexY + Room.DossierSpawn.SelectableIndexX;
        // The dossier's grid slot is filled with the main menu's selectable.
        roomSelectable.Children[dossierSelectableIndex] = Room.MainMenu.Selectable;

        // Mod holdables are matched to spawn points in order. Once the spawn points run out, the
        // remaining holdables are not spawned.
        if (ModManager.Instance.AreModsEnabled())
        {
            int index = 0;
            foreach (ModHoldable prop in ModManager.Instance.GetGameplayRoomHoldables())
            {
                if (index >= Room.HoldableSpawnPoints.Count)
                {
                    break;
                }

                //Get the position as defined by the level.
                HoldableSpawnPoint spawnPoint = Room.HoldableSpawnPoints[index];

                //spawns the prefab in the gameplay room.
                ModHoldable instance = Instantiate(prop, spawnPoint.transform.position, spawnPoint.transform.rotation);
                instance.GetComponent<Selectable>().Parent = Room.GetComponent<Selectable>();
                instance.transform.parent = Room.transform;
                instance.transform.localScale = UnityEngine.Vector3.one;
                instance.HoldableTarget = spawnPoint.HoldableTarget;

                // Uses the same row-major index as the bomb, so a holdable whose spawn point
                // shares a grid cell overwrites that slot.
                int holdableSelectableIndex = roomSelectable.ChildRowLength * spawnPoint.SelectableIndexY + spawnPoint.SelectableIndexX;
                roomSelectable.Children[holdableSelectableIndex] = instance.GetComponent<Selectable>();

                index++;
            }
        }


        SceneManager.Instance.PlayerController.SetPosition(Room.PlayerSpawnPosition.position, false);

        // Runs after the bomb and all props are placed, so every object is in position when
        // batching happens.
        Room.CombineStaticBatches();
        Room.SetInitialState();

        // Hide the timer text until the countdown has completed
        Bomb.GetTimer().text.gameObject.SetActive(false);
        // The timer display stays dark through the first two seconds of StartRound, which turns it
        // back on.
        Bomb.GetTimer().LightGlow.enabled = false;

        Bomb.GetComponent<Selectable>().Parent = roomSelectable;

        InteractionHint.Instance.DisableHints();

        // Set the default selection.
        KTInputManager.Instance.RootSelectable = roomSelectable;
        // Only after RootSelectable is set can the default slot (the bomb, set above) be selected.
        // The highlight is then cleared below, so the round opens with nothing lit.
        KTInputManager.Instance.SelectRootDefault();

        InteractionHint.Instance.EnableHints();

        // Set the default selection as not highlighted.
        KTInputManager.Instance.SelectableManager.GetCurrentSelectable().SetHighlight(false);

        // Fade in gameplay music.
        MusicManager.Instance.PlayGameplayMusic();
        // Fades music to full volume over FadeInTime seconds.
        MusicManager.Instance.FadeToVolume(1, FadeInTime);

        // Create a new record.
        RecordManager.Instance.StartNewRound(Mission, Bomb, FreeplaySettings);

        // StopAllCoroutines in ExitState and OnDetonate cancels this countdown, so leaving
        // mid-countdown never starts the timers.
        StartCoroutine(StartRound());
    }

    /// <summary>
    /// Room holdables only drive the back button. Bomb holdables also drive the full-bomb focus
    /// flag, which controls the rotation UI.
    /// </summary>
    private void ListenToFloatingHoldables()
    {
        // Floating Holdables are stuff the user interacts with.
        FloatingHoldable[] floatingHoldables = Room.GetComponentsInChildren<FloatingHoldable>();

        foreach (var fh in floatingHoldables)
        {
            fh.OnFocusSelfComplete += HandleOnHoldableFocusSelf;
            fh.OnLetGo += HandleOnHoldableLetGo;
        }

        // Grab the main Bomb's FloatingHoldables
        foreach (Bomb bombToProcess in Bombs)
        {
            FloatingHoldable bombFloatingHoldable = bombToProcess.GetComponent<FloatingHoldable>();
            bombFloatingHoldable.OnFocusSelfComplete += HandleOnBombFocusSelf;
            bombFloatingHoldable.OnFocusChild += HandleOnBombFocusChild;
            bombFloatingHoldable.OnLetGo += HandleOnBombLetGo;
        }   

        // Bomb rotation.
        KTInputManager.Instance.SelectableManager.OnHeldObjectTiltChangedExternally += HandleOnBombRotated;
    }

    /// <summary>
    /// Focusing a component moves focus off the whole bomb, which hides the rotation UI, while the
    /// back button is shown.
    /// </summary>
    private void HandleOnBombFocusChild(GameObject focusedObject)
    {
        // Get the bomb component that has been focused
        BombComponent selectedComponent = focusedObject.GetComponent<BombComponent>();
        
        if (mBackUI != null)
        {
            mBackUI.FadeIn();
        }
        FocusedOnFullBomb = false;
    }

    /// <summary>
    /// Holding the whole bomb shows both the back button and, unless free-rotating, the rotation
    /// UI.
    /// </summary>
    private void HandleOnBombFocusSelf()
    {
        FocusedOnFullBomb = true;

        if (mBackUI != null)
        {
            mBackUI.FadeIn();
        }
    }

    /// <summary>
    /// Letting go hides both the rotation UI (through the property) and the back button.
    /// </summary>
    private void HandleOnBombLetGo()
    {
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

    /// <summary>
    /// The UI is shown only under touch control, with the whole bomb focused and no free rotation.
    /// For example, focused and free-rotating gives FadeOut; focused and not free-rotating gives
    /// FadeIn.
    /// </summary>
    private void UpdateBombRotationUIVisibility()
    {
        if (mBombRotationUI != null && KTInputManager.Instance.CurrentControlType == Assets.Scripts.Input.ControlType.Touch)
        {
            bool fadeInVisible = focusedOnFullBomb && !KTInputManager.Instance.TouchControls.TouchRotation.FreeRotating;
            if (fadeInVisible)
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

    /// <summary>
    /// The event's angles are ignored. Pitch (the x tilt) and z spin are read back from the
    /// SelectableManager instead.
    /// </summary>
    private void HandleOnBombRotated(Vector3 newEulerAngles)
    {
        if (mBombRotationUI != null)
        {
            mBombRotationUI.HandlePitchChanged(KTInputManager.Instance.SelectableManager.GetHeldObjectTiltEulerAngles().x);
            mBombRotationUI.HandleYawChanged(KTInputManager.Instance.SelectableManager.GetZSpin());
        }
    }

    /// <summary>
    /// The rotation and back UIs start inactive and become visible through FadeIn. The defused
    /// animation is created only when the demo setting allows it. The needy activation UI stays
    /// active as instantiated.
    /// </summary>
    private void SpawnUI()
    {
        // Bomb rotation screen
        mBombRotationUI = Instantiate(BombRotationUIPrefab);
        mBombRotationUI.gameObject.SetActive(false);

        mBombRotationUI.OnUp += KTInputManager.Instance.TouchControls.HandleRotateUpPressed;
        mBombRotationUI.OnDown += KTInputManager.Instance.TouchControls.HandleRotateDownPressed;
        mBombRotationUI.OnLeft += KTInputManager.Instance.TouchControls.HandleRotateLeftPressed;
        mBombRotationUI.OnRight += KTInputManager.Instance.TouchControls.HandleRotateRightPressed;

        mBombRotationUI.OnRollLeft += KTInputManager.Instance.TouchControls.HandleRollLeftPressed;
        mBombRotationUI.OnRollRight += KTInputManager.Instance.TouchControls.HandleRollRightPressed;

        // Back button
        mBackUI = Instantiate(BackUIPrefab);
        mBackUI.gameObject.SetActive(false);

        mBackUI.OnBack += HandleOnBack;

        // When this is off, mDefusedAnimationUI stays null, so OnBombSolved and ExitState skip the
        // animation.
        if (DemoManager.Instance.Settings.ShowPostGameAnimation)
        {
            mDefusedAnimationUI = Instantiate(DefusedUIPrefab);
            mDefusedAnimationUI.gameObject.SetActive(false);
        }

        mNeedyActivationUI = Instantiate(NeedyActivationUIPrefab);
    }

    private void HandleOnBack(object sender, EventArgs e)
    {
        KTInputManager.Instance.TouchControls.HandleBackButtonPress();
    }
    
    /// <summary>
    /// This can run several times in one round (OnRoundEnd, OnBombSolved, OnDetonate, ExitState,
    /// ClearUI). Removing a handler that is no longer subscribed does nothing, and a destroyed
    /// Unity object compares equal to null, so repeat calls skip the destroy blocks.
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

            Destroy(mBombRotationUI.gameObject);
        }

        if (mBackUI != null)
        {
            mBackUI.OnBack -= HandleOnBack;
            Destroy(mBackUI.gameObject);
        }

        // FindObjectsOfType returns only active objects. Every active AbstractUI in the scene is
        // faded, not only the ones SpawnUI created.
        AbstractUI[] rootUIObjects = FindObjectsOfType<AbstractUI>();
        foreach (var rootUIObject in rootUIObjects)
        {
            rootUIObject.FadeOut();
        }
    }

    /// <summary>
    /// This is called before losing or doing anything with the current Bomb.
    /// </summary>
    public void ExitState()
    {
        // Stops StartRound if the player leaves before the countdown finishes.
        StopAllCoroutines();

        DisposeUI();

        // Re-enables the interaction that OnBombSolved may have disabled while the defused
        // animation played.
        if (AbstractPlatformUtil.Instance.PlayAnimationOnDefusedAndLockControls() && DemoManager.Instance.Settings.ShowPostGameAnimation)
        {
            KTInputManager.Instance.EnableInteraction();
        }
        if (mDefusedAnimationUI != null)
        {
            Destroy(mDefusedAnimationUI.gameObject);
        }

        roomGO.SetActive(false);

        foreach (Bomb bombToProcess in Bombs)
        {
            bombToProcess.gameObject.SetActive(false);
        }

        // Also called from OnRoundEnd, so this can be a second EndRound for the same round.
        paceMaker.EndRound();

        KTInputManager.Instance.LetGo();
        KTInputManager.Instance.ClearSelection();

        InteractionHint.Instance.StopHint();

        if (KTInputManager.Instance.CurrentControlType == Assets.Scripts.Input.ControlType.Touch)
        {
            KTInputManager.Instance.TouchControls.TouchRotation.OnFreeRotate -= OnFreeRotate;
        }
    }
    /// <summary>
    /// The bomb is appended after creation. The type is always BombTypeEnum.Default.
    /// </summary>
    public Bomb SpawnBomb(GeneratorSetting generatorSetting, HoldableSpawnPoint spawnPoint, int seed)
    {
        var newBomb = bombGenerator.CreateBomb(generatorSetting, spawnPoint, seed, BombTypeEnum.Default);
        Bombs.Add(newBomb);
        return newBomb;
    }

    /// <summary>
    /// Removes a bomb from the game. Destroys the object if it is not the player's bomb.
    /// </summary>
    /// <param name="bomb"></param>
    /// <returns>True if it was removed, false otherwise.</returns>
    public bool RemoveBomb(Bomb bomb)
    {
        // An unsolved bomb returns false. A solved extra bomb is removed and destroyed, and a
        // solved main bomb is only deactivated so it keeps index 0. A solved bomb not in the list
        // is left untouched but still returns true.
        if (bomb.IsSolved())
        {
            // We don't want to destroy the player's bomb because it is still needed for reset time.
            if (Bombs.IndexOf(bomb) > 0)
            {
                Bombs.Remove(bomb);
                Destroy(bomb.gameObject);
            }
            else if (Bombs.IndexOf(bomb) == 0)
            {
                bomb.gameObject.SetActive(false);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Timeline in scaled time: at 0 s, start stamp and room start; at 2 s, the timer display turns
    /// on; at 6 s, widgets, components and lights activate; at 8 s, all timers start, RoundStarted
    /// becomes true and pacing begins.
    /// </summary>
    protected IEnumerator StartRound()
    {
        // Show warning
        MirroredDisplayOverlay mirroredOverlay = SceneManager.Instance.PlayerController.CameraRig.GetMirroredDisplayOverlay();
        if (mirroredOverlay != null)
        {
            mirroredOverlay.ShowSpectatorWarning();
        }

        // Stamped before the waits, so real elapsed time includes the countdown.
        realTimeRoundStart = Time.realtimeSinceStartup;
        
        Room.StartRound();
        SceneManager.Instance.PlayerController.CameraRig.EnableOrthogonalCamera(false);

        yield return new WaitForSeconds(2f);

        // Turn on timer after 2 seconds
        Bomb.GetTimer().text.gameObject.SetActive(true);
        Bomb.GetTimer().LightGlow.enabled = true;

        yield return new WaitForSeconds(4f);

        foreach (Bomb bombToProcess in Bombs)
        {
            // Activate widgets and components
            bombToProcess.WidgetManager.ActivateAllWidgets();
            bombToProcess.ActivateComponents();
        }

        Room.ActivateCeilingLights();

        // The hint starts only if the player is still browsing at room level, not holding
        // anything.
        if (KTInputManager.Instance.RootSelectable == KTInputManager.Instance.SelectableManager.GetCurrentParent())
        {
            InteractionHint.Instance.StartHint();
        }

        if (OnLightsOnEvent != null)
        {
            OnLightsOnEvent.Invoke();
        }

        // Restores the bomb as the default selection if nothing is selected or the selection is a
        // room-level child. Motion control is skipped here and enabled instead.
        if (KTInputManager.Instance.GetCurrentSelectable() == null || KTInputManager.Instance.GetCurrentSelectable().Parent == KTInputManager.Instance.RootSelectable)
        {
            if (!KTInputManager.Instance.IsMotionControlMode())
            {
                KTInputManager.Instance.SelectRootDefault();
            }
        }

        if (KTInputManager.Instance.IsMotionControlMode())
        {
            KTInputManager.Instance.SelectableManager.EnableMotionControls();
        }

        yield return new WaitForSeconds(2f);
        
        foreach (Bomb bombToProcess in Bombs)
        {
            // Start timer
            bombToProcess.GetTimer().StartTimer();
        }

        // Set only after every timer has started.
        RoundStarted = true;

        // Start the pacing
        paceMaker.StartRound(Mission);
    }

    /// <summary>
    /// In a rate-changed world, this is the game's time till [timer end]. If the timer is going at 1/2 speed, this will be double the real amount. 
    /// </summary>
    public float GetTimeRemaining()
    {
        // Returns the smallest remaining time across all bombs. For example, 120 and 45 give 45,
        // and an empty list gives Infinity.
        float timeRemaining = Mathf.Infinity; 

        foreach (var bombToProcess in Bombs)
        {
            timeRemaining = Mathf.Min(timeRemaining, bombToProcess.GetTimer().TimeRemaining);
        }

        return timeRemaining;
    }
    
    /// <summary>
    /// Returns the amount of time that has passed in the game (including rate change), based on realtime.
    /// </summary>
    public float AdjustTime(float realTime)
    {
        // Scales by the main bomb's timer rate only. For example, rate 2 and 10 s of real time
        // give 20.
        return Bomb.GetTimer().GetRate() * realTime;
    }  
    
    /// <summary>
    /// Returns the total amount of game time for the round, which is JUST the mission settings. This will be different than if the users were to snooze to accumulate time.
    /// </summary>
    public float GetTotalRoundTime()
    {
        // Reads the mission's configured limit, not any bomb's current timer.
        return Mission.GeneratorSetting.TimeLimit;
    }

    /// <summary>
    /// Returns the amount of realtime that has passed since the game started, including paused time.
    /// </summary>
    public float GetElapsedRealTime()
    {
        // Gives 0 before the round starts, now minus start while it runs, and a frozen end minus
        // start after OnRoundEnd.
        if (realTimeRoundStart.HasValue)
        {
            if(realTimeRoundEnd.HasValue)
            {
                return realTimeRoundEnd.Value - realTimeRoundStart.Value;
            }
            
            return Time.realtimeSinceStartup - realTimeRoundStart.Value;
        }

        return 0;
    }

    public void OnBombSolved()
    {
        // Any unsolved bomb leaves allSolved false, and the method then does nothing.
        bool allSolved = true;
        foreach (var bomb in Bombs)
        {
            if (!bomb.IsSolved())
            {
                allSolved = false;
            }
        }

        if (allSolved)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("GameOver_Fanfare");

            // OnRoundEnd already disposes the UI, so the later DisposeUI only skips its destroyed
            // objects and re-fades the remaining active UIs.
            OnRoundEnd();

            // Interaction is disabled for the animation. ExitState re-enables it under the
            // platform and demo-setting conditions.
            if (mDefusedAnimationUI != null && AbstractPlatformUtil.Instance.PlayAnimationOnDefusedAndLockControls() &&
                DemoManager.Instance.Settings.ShowPostGameAnimation)
            {
                DisposeUI();
                KTInputManager.Instance.DisableInteraction();

                mDefusedAnimationUI.gameObject.SetActive(true);
                mDefusedAnimationUI.DimScreenAndPlayAnimation(0f);
            }

            // Real elapsed time is frozen here because OnRoundEnd has just stamped the end.
            RecordManager.Instance.SetResult(GameResultEnum.Defused, this.Bomb.GetTimer().TimeElapsed, SceneManager.Instance.GameplayState.GetElapsedRealTime());

            DarkTonic.MasterAudio.MasterAudio.MuteBus("Distraction");

            // The delegate ends the room's round and marks the mission as beaten, in that order.
            SceneManager.Instance.BombDefused(delegate()
            {
                roomGO.GetComponent<Room>().OnRoundEnd();

                // Record that the bomb has been defused.
                ProgressionManager.Instance.RecordBeatMission(Mission.ID);
            });
        }
    }

    /// <summary>
    /// Coroutines are stopped so an unfinished countdown cannot start timers after the explosion.
    /// Unlike a defusal, both the Distraction and Normal buses are muted.
    /// </summary>
    public void OnDetonate()
    {
        DisposeUI();
        StopAllCoroutines();

        OnRoundEnd();
        roomGO.GetComponent<Room>().OnRoundEnd();

        DarkTonic.MasterAudio.MasterAudio.MuteBus("Distraction");

        DarkTonic.MasterAudio.MasterAudio.MuteBus("Normal");

        SceneManager.Instance.BombExploded();
    }

    /// <summary>
    /// Called when the game is done, either due to detonation or defusal.
    /// </summary>
    protected void OnRoundEnd()
    {
        // Shared by defusal and detonation.
        Logger.Info("OnRoundEnd()");

        // Fixes the value that GetElapsedRealTime returns from now on.
        realTimeRoundEnd = Time.realtimeSinceStartup;

        // Stop the background music.
        MusicManager.Instance.StopMusic();

        // Terminate the pacemaker and display the round results.
        paceMaker.EndRound();

        // Stop the interaction hints.
        InteractionHint.Instance.DisableHints();

        DisposeUI();
    }

    /// <summary>
    /// Returns the instance created in Awake.
    /// </summary>
    public PaceMaker GetPaceMaker()
    {
        return paceMaker;
    }

    /// <summary>
    /// Exposes DisposeUI. It can be called any number of times.
    /// </summary>
    public void ClearUI()
    {
        DisposeUI();
    }
}
