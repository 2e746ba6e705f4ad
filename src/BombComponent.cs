using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using log4net;

using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using Assets.Scripts.Progression;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;
using Assets.Scripts.Stats;

using Assets.Scripts.Events;


/// <summary>
/// The base representation of a bomb component or standard module.
/// </summary>
public class BombComponent : MonoBehaviour, IFocusable
{
    /// <summary>
    /// The ILog instance for this component, initialized with the specific run-time type.
    /// </summary>
    protected log4net.ILog logger;

    /// <summary>
    /// Whether this component is solvable. Defaults to true.
    /// </summary>
    public bool IsSolvable = true;

    /// <summary>
    /// The reference to this component's parent bomb.
    /// </summary>
    public Bomb Bomb;

    /// <summary>
    /// Which type of component this is, for stats purposes.
    /// </summary>
    public ComponentTypeEnum ComponentType;

    /// <summary>
    /// The callback to invoke on a strike, meant for internal component use.
    /// </summary>
    public StrikeEvent OnStrike;

    /// <summary>
    /// The callback to invoke on a pass, meant for internal component use.
    /// </summary>
    public PassEvent OnPass;

    /// <summary>
    /// The status light reference for the component, used for some games.
    /// </summary>
    public StatusLightParent StatusLightParent;

    /// <summary>
    /// The component's optional touch UI prefab.
    /// </summary>
    public ModuleTouchUI TouchUIPrefab;

    /// <summary>
    /// Whether or not the component is actively being used in a properly initialized bomb.
    /// Gameplay based CanvasGroup visibility are not reliable; use this.
    /// </summary>
    public bool IsActive;

    /// <summary>
    /// Whether or not the component has been solved.
    /// </summary>
    public bool IsSolved;

    /// <summary>
    /// Whether this module should be placed only in bomb holders with a handle.
    /// </summary>
    public bool RequiresTimerVisibility;

    /// <summary>
    /// Whether this module should be placed only on the backing with deeper geometry.
    /// </summary>
    public bool RequiresDeepBackingGeometry;

    /// <summary>
    /// A dictionary of shared counts for each module type. Although this class stores the data,
    /// most access is done through AssignNextModuleIndex.
    /// </summary>
    protected static Dictionary<Type, int> moduleCounts = new Dictionary<Type, int>();

    /// <summary>
    /// Whether the component currently has focus.
    /// </summary>
    protected bool isFocused;

    /// <summary>
    /// The instantiated reference to the component's touch UI, if it has one.
    /// </summary>
    protected ModuleTouchUI touchUI;

    /// <summary>
    /// The reference to the coroutine that shows the touch UI if one is in progress.
    /// </summary>
    protected Coroutine touchUiCoroutine;

    /// <summary>
    /// Whether this component can show its touch UI. Subclasses can override this.
    /// </summary>
    protected virtual bool CanShowTouchUi
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Displatches to all necessary initializion methods.
    /// </summary>
    protected virtual void Awake()
    {
        // The logger name is the runtime type plus a per-type counter starting at 1, so the second
        // instance of a type logs as "#2".
        logger = log4net.LogManager.GetLogger(GetType() + " #" + AssignNextModuleIndex(GetType()));

        // The touch overlay is created only under touch control, so touchUI stays null otherwise
        // and every touch helper checks it first.
        if (TouchUIPrefab != null && KTInputManager.Instance.CurrentControlType == ControlType.Touch)
        {
            touchUI = Instantiate<ModuleTouchUI>(TouchUIPrefab, transform);
            // The overlay starts hidden; ShowTouchUi fades it in only while it is inactive.
            touchUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Cleans up the instantiated touch UI when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {

        if (touchUI != null)
        {
            // The show coroutine is stopped before the overlay is destroyed, so it can never fade
            // in a destroyed object.
            CancelTouchUi();
            Destroy(touchUI.gameObject);
        }
    }

    /// <summary>
    /// Assings and stores the next available id for a specified module type. Requires that &lt;paramref name="type"/&gt;
    /// be a subclass of BombComponent.
    /// </summary>
    protected int AssignNextModuleIndex(Type type)
    {
        // The first call for a type seeds its count at 0, so it returns 1.
        if (!moduleCounts.ContainsKey(type))
        {
            moduleCounts.Add(type, 0);
        }

        // The static counts are shared by every instance of a type and are never reset here, so
        // indices keep rising across bombs.
        return moduleCounts[type] = moduleCounts[type] + 1;
    }

    /// <summary>
    /// Initializes generic references to required components and bomb ownership.
    /// </summary>
    protected virtual void Start()
    {
        Selectable s = GetComponent<Selectable>();

        if (s != null)
        {
            s.FocusOnInteraction = true;
        }

        // The holdable events are only hooked when a parent bomb is set; without them the overlay
        // never appears or hides from bomb focus.
        if (Bomb != null)
        {
            FloatingHoldable fh = Bomb.GetComponent<FloatingHoldable>();

            if (fh != null)
            {
                fh.OnLetGo += OnBombLetGo;
                fh.OnFocusChild += OnBombChildFocused;
                fh.OnFocusChildComplete += OnBombChildFocusedComplete;
            }
        }
    }

    /// <summary>
    /// An empty hook that subclasses can extend when the component is enabled.
    /// </summary>
    protected virtual void OnEnable()
    {
        return;
    }

    /// <summary>
    /// Stops all running coroutines when the component is disabled.
    /// </summary>
    protected virtual void OnDisable()
    {
        // This also ends any pending touch coroutine without clearing touchUiCoroutine, so
        // CancelTouchUi may later stop a coroutine that has already ended.
        StopAllCoroutines();
    }

    /// <summary>
    /// Dummy code, all it does is set IsActive to true. Should overridden in subclasses.
    /// </summary>
    public virtual void Activate()
    {
        if (!IsActive)
        {
            IsActive = true;
        }
    }

    /// <summary>
    /// A utility method to handle a strike. Records the strike, then invokes OnStrike and
    /// BombComponentEvents.OnComponentStrike if not null.
    /// </summary>
    protected void HandleStrike(InteractionTypeEnum interactionType)
    {
        // Bomb must be set here, because the strike time is read from its timer; only mod types
        // record a display name.
        RecordManager.Instance.RecordStrike(new StrikeSource()
        {
            ComponentType = ComponentType,
            InteractionType = interactionType,
            Time = Bomb.GetTimer().TimeElapsed,
            ComponentName = (ComponentType == ComponentTypeEnum.Mod || ComponentType == ComponentTypeEnum.NeedyMod)
                ? GetModuleDisplayName()
                : null
        });

        bool solved = false;

        if (OnStrike != null)
        {
            // The status light flashes only when an OnStrike handler exists, and the result
            // reported to listeners is whatever that handler returned.
            solved = OnStrike.Invoke(this);

            if (StatusLightParent != null)
            {
                StatusLightParent.StatusLight.FlashStrike();
            }
        }

        if (BombComponentEvents.OnComponentStrike != null)
        {
            BombComponentEvents.OnComponentStrike(this, solved);
        }

        StatsManager.Instance.RecordStatChange(StatsIDs.STAT_STRIKES, 1);
    }

    /// <summary>
    /// A utility method to handle a pass. Invokes OnPass and BombComponentEvents.OnComponentPass if not null.
    /// Once a pass is handled, IsSolved is set to true and will return on additional calls.
    /// </summary>
    [ContextMenu("HandlePass")]
    protected void HandlePass()
    {
        // A component that is already solved ignores repeated passes, so no stats are counted
        // twice.
        if (!IsSolved)
        {
            // An unsolvable component still reports the pass to listeners but never becomes solved
            // and never adds to progression or stats.
            if (IsSolvable)
            {
                IsSolved = true;
            }

            logger.Info("Pass");
            bool solved = false;

            if (OnPass != null)
            {
                if (StatusLightParent != null)
                {
                    StatusLightParent.StatusLight.SetPass();
                }
                solved = OnPass.Invoke(this);
            }

            if (BombComponentEvents.OnComponentPass != null)
            {
                BombComponentEvents.OnComponentPass(this, solved);
            }

            if (IsSolvable)
            {
                ProgressionManager.Instance.RecordDisarmedComponent(ComponentType);
                StatsManager.Instance.RecordStatChange(StatsIDs.STAT_MODULES_DISARMED, 1);
                // The progress stat is replaced with the count of distinct disarmed types rather
                // than incremented.
                StatsManager.Instance.ReplaceStatValue(StatsIDs.STAT_MODULE_TYPE_PROGRESS, ProgressionManager.Instance.GetDisarmedComponentTypes().Length);
            }
        }
    }

    /// <summary>
    /// Basic implementation of IInteractable.Focused. Required for compliance.
    /// </summary>
    public void Focused()
    {
        return;
    }

    /// <summary>
    /// Basic implementation of IInteractable.Unfocused. Required for compliance.
    /// </summary>
    public void Defocused()
    {
        HideTouchUi();
        isFocused = false;
    }

    /// <summary>
    /// If a component is a neighbor, it gets a method to take advantage of batching.
    /// </summary>
    public virtual void PrepareForBatch()
    { }

    /// <summary>
    /// Also called when a component is a neighbor. Alerts the component that the batch is complete.
    /// </summary>
    public virtual void BatchComplete()
    { }

    /// <summary>
    /// A utility method to fetch localized module names for the stats manager and handling log messages.
    /// </summary>
    public virtual string GetModuleDisplayName()
    {
        return MissionUtil.GetLocalizedModuleName(ComponentType);
    }

    /// <summary>
    /// Handles cleanup that doesn't affect logic when the bomb is let go.
    /// </summary>
    private void OnBombLetGo()
    {
        HideTouchUi();
        isFocused = false;
    }

    /// <summary>
    /// Handles cleanup that doesn't affect logic when the module is deselected.
    /// </summary>
    private void OnBombChildFocused(GameObject focusedObject)
    {
        // Focusing any other child of the bomb hides this component's overlay.
        if (focusedObject != gameObject)
        {
            HideTouchUi();
            isFocused = false;
        }
    }

    /// <summary>
    /// Handles showing the module touch UI when fully focused.
    /// </summary>
    private void OnBombChildFocusedComplete(GameObject focusedObject)
    {
        if (focusedObject == gameObject)
        {
            isFocused = true;

            if (touchUI != null)
            {
                // Any earlier show coroutine is cancelled first, so at most one runs at a time.
                CancelTouchUi();

                if (CanShowTouchUi)
                {
                    touchUiCoroutine = StartCoroutine(ShowTouchUi());
                }
            }
        }
    }

    /// <summary>
    /// Completely hides the component's touch UI.
    /// </summary>
    private void HideTouchUi()
    {
        if (touchUI != null)
        {
            CancelTouchUi();

            if (touchUI.isActiveAndEnabled)
            {
                touchUI.FadeOut();
            }
        }
    }

    /// <summary>
    /// A coroutine to deal with showing the touch UI when necessary.
    /// </summary>
    private IEnumerator ShowTouchUi()
    {
        if (touchUI != null && !touchUI.isActiveAndEnabled)
        {
            bool transitionFromBomb = false;

            // Fading in waits until the camera stops zooming.
            while(SceneManager.Instance.PlayerController.CameraRig.IsZooming())
            {
                transitionFromBomb = true;
                yield return null;
            }

            // Both branches wait zero seconds, so this only delays by a frame.
            yield return new WaitForSeconds(transitionFromBomb ? 0f : 0f);
            touchUI.FadeIn();
        }

        // The handle is cleared so a later CancelTouchUi does not stop a finished coroutine or
        // cancel tweens.
        touchUiCoroutine = null;
    }

    /// <summary>
    /// Cancels the coroutine controlling the touch UI, aborting it in its current state.
    /// </summary>
    protected void CancelTouchUi()
    {
        if (touchUiCoroutine != null)
        {
            StopCoroutine(touchUiCoroutine);
            touchUiCoroutine = null;
            // touchUI is not checked here; callers check it, or the handle is null.
            touchUI.CancelTweens();
        }
    }
}
