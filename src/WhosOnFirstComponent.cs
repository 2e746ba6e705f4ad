/*
 * Runs a three-stage button-press puzzle: on activation it shows a random display term and a
 * shuffled keypad layout, then raises the buttons. Each press is judged by the rule set. A correct
 * press advances the stage and a wrong one gives a strike; either way, unless the module is solved
 * or the bomb has gone off, SetNextState clears the display, sinks, relabels and re-raises the
 * buttons and picks a new display term. ButtonsEmerged blocks input during these transitions, and
 * an optional timeout coroutine regenerates the stage if nothing is pressed.
 */
using Assets.Scripts;
using Assets.Scripts.Missions;
using Assets.Scripts.Rules;
using Assets.Scripts.Records;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using BombGame;
using UnityEngine;
using TMPro;

public class WhosOnFirstComponent : BombComponent, IButtonParent
{
    /// <summary>
    /// Reaching this many correct presses solves the module; CurrentStage starts at 0, so the third
    /// correct press reaches 3.
    /// </summary>
    protected static readonly int NUM_STAGES = 3;
    protected static readonly float TIMEOUT_IN_SECONDS = 45f;
    public float TimeBetweenStages = 1f;
    public bool RefreshAfterTimeout;
    public bool ButtonsEmerged { get; protected set; }
    public int CurrentDisplayTermIndex { get; protected set; }
    public Transform ButtonParent;
    public KeypadButton[] Buttons;
    public TextMeshPro DisplayText;
    public StageIndicatorBar StageIndicator;
    protected int currentStage;
    /// <summary>
    /// Setting through this property also refreshes the indicator bar; writing currentStage
    /// directly would leave the bar stale.
    /// </summary>
    public int CurrentStage
    {
        get
        {
            return currentStage;
        }
        protected set
        {
            currentStage = value;
            StageIndicator.SetStage(currentStage);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        ButtonsEmerged = false;
        ComponentType = ComponentTypeEnum.WhosOnFirst;
        // Buttons start blank and sunk without tweening so they are hidden before activation; each
        // stores its index, which ButtonDown receives back.
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].ParentComponent = this;
            Buttons[i].ButtonIndex = i;
            Buttons[i].SetTerm("General/EMPTY");
            Buttons[i].SetAnimationNoTween(KeypadButton.AnimationState.Sink);
        }
        Localization.SetTerm("General/EMPTY", DisplayText.gameObject);
    }

    public override void Activate()
    {
        base.Activate();
        if (!Bomb.HasDetonated)
        {
            ShuffleButtonLabels();
            SetRandomState();
            // The timeout and the emerge run side by side; presses stay ignored until
            // EmergeButtons sets ButtonsEmerged.
            StartCoroutine(TimeoutRoutine());
            StartCoroutine(EmergeButtons());
        }
    }

    protected IEnumerator SinkButtons()
    {
        ButtonsEmerged = false;
        for (int i = 0; i < Buttons.Length; i++)
        {
            // Each button waits 0.05 s before animating, giving a ripple; the final 1 s wait lets
            // the last sink finish before the caller relabels.
            yield return new WaitForSeconds(0.05f);
            KeypadButton button = Buttons[i];
            button.SetAnimation(KeypadButton.AnimationState.Sink);
        }
        yield return new WaitForSeconds(1f);
    }

    protected IEnumerator EmergeButtons()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            yield return new WaitForSeconds(0.05f);
            KeypadButton button = Buttons[i];
            button.IsStayingDown = false;
            button.SetAnimation(KeypadButton.AnimationState.Emerge);
        }
        yield return new WaitForSeconds(0.75f);
        ButtonsEmerged = true;
    }

    protected void SetRandomState()
    {
        CurrentDisplayTermIndex = UnityEngine.Random.Range(0, WhosOnFirstRuleSet.DisplayTerms.Count);
        Localization.SetTerm(WhosOnFirstRuleSet.DisplayTerms[CurrentDisplayTermIndex], DisplayText.gameObject);
        logger.DebugFormat("State randomized: Display: {0} (\"{1}\"), DisplayTermIndex: {2}, Phase: {3}", WhosOnFirstRuleSet.DisplayTerms[CurrentDisplayTermIndex], DisplayText.text, CurrentDisplayTermIndex, currentStage);
    }

    private void ShuffleButtonLabels()
    {
        // One layout is picked at random and copied before shuffling, so the rule set's list keeps
        // its order; it must hold at least as many terms as there are buttons.
        List<string> buttonLayout = WhosOnFirstRuleSet.KeypadTerms[UnityEngine.Random.Range(0, WhosOnFirstRuleSet.KeypadTerms.Count)];
        List<string> shuffledTerms = new List<string>(buttonLayout);
        shuffledTerms.Shuffle();
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].SetTerm(shuffledTerms[i]);
        }
        logger.DebugFormat("State randomized: Phase: {0}, Buttons: {1}", currentStage, string.Join(",", Buttons.Select(x => string.Format("{0} (\"{1}\")", x.GetTerm(), x.Text.text)).ToArray()));
    }

    protected IEnumerator SetNextState()
    {
        // -1 marks that no display term is current while the stage changes.
        CurrentDisplayTermIndex = -1;
        ButtonsEmerged = false;
        DisplayText.text = string.Empty;
        yield return new WaitForSeconds(0.75f);
        yield return StartCoroutine(SinkButtons());
        ShuffleButtonLabels();
        yield return StartCoroutine(EmergeButtons());
        SetRandomState();
        // The timeout restarts only once the new state is visible.
        StartCoroutine(TimeoutRoutine());
    }

    protected IEnumerator TimeoutRoutine()
    {
        // With RefreshAfterTimeout off the coroutine ends at once and a stage waits indefinitely.
        if (RefreshAfterTimeout)
        {
            yield return new WaitForSeconds(TIMEOUT_IN_SECONDS);
            StartCoroutine(SetNextState());
        }
    }

    public bool ButtonDown(int index)
    {
        if (!IsActive || !ButtonsEmerged)
        {
            return false;
        }
        // Cancels the pending timeout and any running transition, so an old timer cannot reshuffle
        // the stage that follows this press.
        StopAllCoroutines();
        logger.DebugFormat("Button index {0} pressed: {1} (\"{2}\")", index, Buttons[index].GetTerm(), Localization.GetLocalizedString(Buttons[index].GetTerm(), true));
        bool correct = RuleManager.Instance.WhosOnFirstRuleSet.ButtonPushed(this, index);
        if (correct)
        {
            CurrentStage++;
            // For example, a correct press at stage 2 makes it 3, which equals NUM_STAGES, so the
            // module passes instead of starting a new state.
            if (currentStage == NUM_STAGES)
            {
                CurrentDisplayTermIndex = -1;
                HandlePass();
            }
            else
            {
                StartCoroutine(SetNextState());
            }
        }
        else
        {
            HandleStrike(InteractionTypeEnum.PushButton);
            // After a strike the stage count is kept but the display and buttons are regenerated,
            // unless the strike detonated the bomb.
            if (!Bomb.HasDetonated && currentStage < NUM_STAGES)
            {
                StartCoroutine(SetNextState());
            }
        }
        // Returns false once the module is solved.
        return !IsSolved;
    }

    public bool ButtonUp(int index)
    {
        return false;
    }

    public bool IsLocked()
    {
        return Bomb.HasDetonated;
    }
}
