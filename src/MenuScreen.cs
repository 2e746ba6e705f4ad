/*
 * Runs a menu screen's lifecycle through its child animation components. EnterScreen activates the
 * object, loads it once, and waits for every MenuAnimateInBase child to report back before calling
 * the caller's callback and EnterScreenComplete. LeaveScreen finishes any in-animations, pauses,
 * plays the MenuAnimateOutBase children, then cleans up and destroys the object. MoveToDepth
 * pushes the screen back in a stack by tweening its position, render queue offset and child alpha
 * from per-level tables on the menu manager. Pause stores non-opaque alphas in PausedTransparency
 * components for those fades, Resume removes them, and SetupSelection and ReleaseSelection switch
 * input between menu and normal controls.
 */
using System;
using UnityEngine;
using log4net;
using Assets.Scripts.Platform;
using Assets.Scripts.Input;
using Assets.Scripts.Utility;

public class MenuScreen : MonoBehaviour
{
    /// <summary>
    /// Stack level last passed to MoveToDepth.
    /// </summary>
    public int DepthLevel { get; protected set; }
    /// <summary>
    /// Enabled while this screen holds selection and disabled again in ReleaseSelection.
    /// </summary>
    public BoxCollider[] CrosshairOccluders;
    /// <summary>
    /// When true, Update lets the menu hotkey push the dossier screen on top of this one, but only
    /// while selection is active.
    /// </summary>
    public bool AllowDossierMenu; 
    /// <summary>
    /// Resolved on every read, so transitions and depth moves use whichever manager is current at
    /// the time of the call.
    /// </summary>
    public MenuManager ParentMenuManager
    {
        get
        {
            if (CustomMenuManager == null)
            {
                return MenuManager.Instance;
            }
            else
            {
                return CustomMenuManager;
            }
        }
    }
    public MenuManager CustomMenuManager; // Note: Should only be set when MenuScreen object is added to scene, else use MenuManager.Instance
    /// <summary>
    /// Set just before the caller's callback and Destroy, so out-animation callbacks that arrive
    /// after the transition has finished no longer count and cannot run transitionComplete a second
    /// time.
    /// </summary>
    protected bool thisHasBeenDestroyed = false;
    protected bool selectionActive = false;
    /// <summary>
    /// Set by the base Load, so Load runs on the first EnterScreen only.
    /// </summary>
    protected bool loaded = false;
    /// <summary>
    /// Completion counter pair shared by EnterScreen and LeaveScreen. Each resets the current count
    /// to zero and sets the target to the number of child animators it starts.
    /// </summary>
    private int onCompleteTargetCount = 0;
    private int onCompleteCurrentCount = 0;
    /// <summary>
    /// Separate counter pair for MoveToDepth, so a depth move does not disturb the enter or leave
    /// counts.
    /// </summary>
    private int depthChangeOnCompleteTargetCount = 0;
    private int depthChangeOnCompleteCurrentCount = 0;

    public bool ApplyRenderQueueOffsetToChildRenderers = true;

    protected static ILog logger = LogManager.GetLogger(typeof(MenuScreen));

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Editor context-menu hook that replays every child in-animation after a delay of 1, with no
    /// completion callback, so neither the counters nor EnterScreenComplete are touched.
    /// </summary>
    [ContextMenu("Test AnimateIn")]
    public virtual void TestAnimateIn()
    {
        StartCoroutine(Assets.Scripts.Utility.Util.PerformDelegateAfterDelayRoutine(1, () =>
        {
            var animators = GetComponentsInChildren<MenuAnimateInBase>();
            for (int i = 0; i < animators.Length; i++)
            {
                var animator = animators[i];
                animator.AnimateIn(null);

            }
        }));
    }

    /// <summary>
    /// Replays the out-animations only; LeaveScreen is not involved, so the screen is neither
    /// cleaned up nor destroyed.
    /// </summary>
    [ContextMenu("Test AnimateOut")]
    public virtual void TestAnimateOut()
    {
        StartCoroutine(Assets.Scripts.Utility.Util.PerformDelegateAfterDelayRoutine(1, () =>
        {
            var animators = GetComponentsInChildren<MenuAnimateOutBase>();
            for (int i = 0; i < animators.Length; i++)
            {
                var animator = animators[i];
                animator.AnimateOut(null);

            }
        }));
    }

    /// <summary>
    /// onComplete is invoked without a null check, so callers must pass a callback.
    /// </summary>
    public virtual void EnterScreen(Action onComplete)
    {
        logger.InfoFormat("Entering screen {0}", GetType());
        this.gameObject.SetActive(true);
        if (!loaded)
        {
            Load();
        }

        onCompleteCurrentCount = 0;
        var childAnims = GetComponentsInChildren<MenuAnimateInBase>();
        onCompleteTargetCount = childAnims.Length;
        // With no animators, both completions run synchronously before EnterScreen returns.
        if (onCompleteTargetCount == 0)
        {
            onComplete();
            EnterScreenComplete();
            return;
        }

        for (int i = 0; i < childAnims.Length; i++)
        {
            var animIn = childAnims[i];
            // Each animator's callback bumps the shared count. For example, with three animators
            // the third report runs onComplete and then EnterScreenComplete, so the caller's
            // callback always comes first.
            animIn.AnimateIn(() =>
            {
                onCompleteCurrentCount++;
                if (onCompleteCurrentCount == onCompleteTargetCount)
                {
                    onComplete();
                    EnterScreenComplete();
                }
            });
        }
    }

    /// <summary>
    /// Unlike EnterScreen, onComplete may be null here. Passing animated as false skips the
    /// out-animations and destroys the screen at once.
    /// </summary>
    public virtual void LeaveScreen(Action onComplete, bool animated = true)
    {
        logger.InfoFormat("Leaving screen {0}", GetType());

        // Any in-animation still running is cancelled and completed before the out-animations
        // start, so the two do not drive the same elements at once.
        var childAnimsIn = GetComponentsInChildren<MenuAnimateInBase>();
        for (int i = 0; i < childAnimsIn.Length; i++)
        {
            childAnimsIn[i].CancelAndComplete();
        }        
        // Pausing captures the current alphas and stops ongoing in-animations for the rest of the
        // exit.
        Pause();
        onCompleteCurrentCount = 0;
        var childAnims = GetComponentsInChildren<MenuAnimateOutBase>();
        onCompleteTargetCount = childAnims.Length;

        // Order: Cleanup, then the destroyed flag, then the caller's callback, then Destroy.
        // Because Unity defers Destroy to the end of the frame, the callback still sees a live
        // object.
        Action transitionComplete = () =>
        {
            Cleanup();
            thisHasBeenDestroyed = true;
            if (onComplete != null)
            {
                onComplete();
            }
            Destroy(gameObject);
        };

        if (onCompleteTargetCount == 0 || !animated)
        {
            transitionComplete();
            return;
        }

        for (int i = 0; i < childAnims.Length; i++)
        {
            var animOut = childAnims[i];
            animOut.AnimateOut(() =>
            {
                if (!thisHasBeenDestroyed)
                {
                    onCompleteCurrentCount++;
                    if (onCompleteCurrentCount == onCompleteTargetCount)
                    {
                        transitionComplete();
                    }
                }
            });
        }
    }

    /// <summary>
    /// The level indexes each manager table, clamped to its last entry, so deeper levels reuse the
    /// final step; with three entries, level 5 reads index 2. Completion waits for one position
    /// tween plus one alpha tween per text and per vertex color. For example, 4 texts and 2 vertex
    /// colors give a target of 7.
    /// </summary>
    public virtual void MoveToDepth(int level, Action onComplete)
    {
        var menuManager = ParentMenuManager;
        DepthLevel = level;
        var childTexts = GetComponentsInChildren<TMPro.TextMeshPro>(true);
        var childVertColors = GetComponentsInChildren<VertexColor>(true);
        depthChangeOnCompleteCurrentCount = 0;

        // The +1 accounts for the position tween.
        depthChangeOnCompleteTargetCount = childVertColors.Length + childTexts.Length + 1;
        if (depthChangeOnCompleteTargetCount == 0)
        {
            if (onComplete != null)
            {
                onComplete();
            }
            return;
        }

        Action onCompleteForSubAnimation = () =>
        {
            depthChangeOnCompleteCurrentCount++;
            if (depthChangeOnCompleteCurrentCount == depthChangeOnCompleteTargetCount)
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        };

        // The render queue offset is applied immediately to the whole hierarchy rather than
        // tweened.
        int queueOffset = menuManager.StackRenderQueueOffsets[Mathf.Min(level, menuManager.StackRenderQueueOffsets.Length - 1)];
        SetRenderQueueTemporaryOffset(this.transform, queueOffset);

        Vector3 localPos = menuManager.StackLocalPositionSteps[Mathf.Min(level, menuManager.StackLocalPositionSteps.Length - 1)];
        LeanTween.moveLocal(gameObject, localPos, menuManager.StackMoveDuration).setEase(LeanTweenType.easeInOutQuad).setOnComplete(onCompleteForSubAnimation);

        float alpha = menuManager.StackTransparencySteps[Mathf.Min(level, menuManager.StackTransparencySteps.Length - 1)];
        for (int i = 0; i < childTexts.Length; i++)
        {
            var child = childTexts[i];
            // An alpha recorded by Pause multiplies the level alpha, so relative transparency
            // survives the fade. An element at 0.5 with a level alpha of 0.6 ends at 0.3; without
            // a PausedTransparency the factor is 1.
            float pausedAlpha = 1;
            var paused = child.GetComponent<PausedTransparency>();
            if (paused)
            {
                pausedAlpha = paused.Transparency;
            }

            // Start and end share RGB, so only alpha changes over StackMoveDuration.
            Color start = child.color;
            Color end = child.color;
            end.a = alpha * pausedAlpha;

            LeanTween.value(child.gameObject, start, end, menuManager.StackMoveDuration).setEase(LeanTweenType.linear)
                .setOnComplete(onCompleteForSubAnimation).setOnUpdate((Color newColor) =>
                {
                    child.color = newColor;
                });
        }

        // Vertex-colored elements get the same fade as the texts and count toward the same target.
        for (int i = 0; i < childVertColors.Length; i++)
        {
            var child = childVertColors[i];
            float pausedAlpha = 1;
            var paused = child.GetComponent<PausedTransparency>();
            if (paused)
            {
                pausedAlpha = paused.Transparency;
            }

            Color start = child.VertColor;
            Color end = child.VertColor;
            end.a = alpha * pausedAlpha;

            LeanTween.value(child.gameObject, start, end, menuManager.StackMoveDuration).setEase(LeanTweenType.linear)
                .setOnComplete(onCompleteForSubAnimation).setOnUpdate((Color newColor) =>
                {
                    child.VertColor = newColor;
                });
        }
    }

    /// <summary>
    /// Walks the transform hierarchy depth-first, including inactive children, and sets the
    /// temporary offset on each RenderQueueOffeset found. Those components add it to their queue in
    /// LateUpdate.
    /// </summary>
    protected static void SetRenderQueueTemporaryOffset(Transform t, int tempQueueOffset)
    {
        var r = t.GetComponent<RenderQueueOffeset>();
        if (r != null)
        {
            r.TemporaryOffset = tempQueueOffset;
        }

        for (int i = 0, len = t.childCount; i < len; ++i)
        {
            SetRenderQueueTemporaryOffset(t.GetChild(i), tempQueueOffset);
        }
    }

    /// <summary>
    /// Overrides should call base or set loaded themselves; otherwise EnterScreen calls Load again
    /// on every entry.
    /// </summary>
    public virtual void Load()
    {
        loaded = true;
    }

    public virtual void EnterScreenComplete()
    {
        // Used for "post-animation" tasks for screens, such as starting animations or unlocking input
    }

    /// <summary>
    /// Alpha is captured only for elements that are not fully opaque. Elements at exactly 1 get no
    /// component and are treated as 1 by MoveToDepth.
    /// </summary>
    public virtual void Pause()
    {
        // In some cases, screens are left onscreen, but no longer actively receive input (either they're not selected or a "modal" dialog has been opened above them)
        // We need to prevent the screen from responding to input, but also visually modify menu elements to indicate they can't be interacted with while paused
        var childTexts = GetComponentsInChildren<TMPro.TextMeshPro>(true);
        for (int i = 0; i < childTexts.Length; i++)
        {
            var child = childTexts[i];
            float originalAlpha = child.color.a;
            if (originalAlpha != 1)
            {
                var p = child.gameObject.AddComponent<PausedTransparency>();
                p.Transparency = originalAlpha;
            }
        }

        var childVertColors = GetComponentsInChildren<VertexColor>(true);
        for (int i = 0; i < childVertColors.Length; i++)
        {
            var child = childVertColors[i];
            float originalAlpha = child.VertColor.a;
            if (originalAlpha != 1)
            {
                var p = child.gameObject.AddComponent<PausedTransparency>();
                p.Transparency = originalAlpha;
            }
        }

        // Some animate ins have 'ongoing' animations - we need to pause these
        var childAnimsIn = GetComponentsInChildren<MenuAnimateInBase>(true);
        for (int i = 0; i < childAnimsIn.Length; i++)
        {
            childAnimsIn[i].Pause();
        }
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so a MoveToDepth in the same frame still reads
    /// the old pause factors.
    /// </summary>
    public virtual void Resume()
    {
        var paused = GetComponentsInChildren<PausedTransparency>(true);
        for (int i = 0; i < paused.Length; i++)
        {
            Destroy(paused[i]);
        }

        // Some animate ins have 'ongoing' animations - we need to resume these
        var childAnimsIn = GetComponentsInChildren<MenuAnimateInBase>(true);
        for (int i = 0; i < childAnimsIn.Length; i++)
        {
            childAnimsIn[i].Resume();
        }
    }

    /// <summary>
    /// Switches the input manager to menu controls; Update's hotkey check depends on the
    /// selectionActive flag set here.
    /// </summary>
    public virtual void SetupSelection()
    {
        if (CrosshairOccluders != null)
        {
            for (int i = 0; i < CrosshairOccluders.Length; ++i)
            {
                CrosshairOccluders[i].gameObject.SetActive(true);
            }
        }
        selectionActive = true;

        KTInputManager.Instance.SetControlsMode(AbstractControls.ControlsMode.Menu);
    }

    /// <summary>
    /// Deactivates the current root's child areas before anything else. Subclasses that clear
    /// RootSelectable should do so after calling base, as VerificationScreen does.
    /// </summary>
    public virtual void ReleaseSelection()
    {
        if (KTInputManager.Instance.RootSelectable != null)
        {
            KTInputManager.Instance.RootSelectable.DeactivateImmediateChildSelectableAreas();
        }

        if (CrosshairOccluders != null)
        {
            for (int i = 0; i < CrosshairOccluders.Length; ++i)
            {
                CrosshairOccluders[i].gameObject.SetActive(false);
            }
        }
        selectionActive = false;

        KTInputManager.Instance.SetControlsMode(AbstractControls.ControlsMode.Normal);
       
    }

    /// <summary>
    /// The hotkey pushes the dossier screen with PushToDepth and no callback.
    /// </summary>
    protected virtual void Update()
    {
        if(selectionActive && AllowDossierMenu && AbstractPlatformUtil.Instance.AllowMenuHotkey() && KTInputManager.Instance.MenuHotkeyDown())
        {
            ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.DossierMenuScreen, MenuManager.TransitionType.PushToDepth, null);
        }
    }

    /// <summary>
    /// Runs inside LeaveScreen before the caller's callback and Destroy.
    /// </summary>
    protected virtual void Cleanup()
    {
        // This is for work that done after menu screen completes animateout and is being destroyed, if required 
    }
}
