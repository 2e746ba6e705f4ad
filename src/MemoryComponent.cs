/*
 * Runs a five-stage memory module in which the memory rule set judges each press. Each stage shows
 * a digit from 1 to 4 and shuffles the labels 1 to 4 across the buttons. Presses are recorded by
 * button index and label, so the rule set can query earlier stages through the GetIndexOf methods.
 * A correct entry runs a timed sequence: blank the display, sink the buttons, relabel them and
 * raise them again; after the last stage the module passes. A wrong entry strikes and restarts
 * from stage 0 with a new sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DarkTonic.MasterAudio;
using Assets.Scripts;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using Assets.Scripts.Input;
using Assets.Scripts.Components;


public class MemoryComponent : BombComponent, IButtonParent {
    public static readonly int NUM_STAGES = 5;

    public KeypadButton[] Buttons;
    public TextMeshPro DisplayText;
    public StageIndicatorBar StageIndicator;

    /// <summary>
    /// Five digits from 1 to 4, one per stage, indexed by CurrentStage.
    /// </summary>
    public string DisplaySequence { get; protected set; }

    /// <summary>
    /// False from the start of a sink until the next emerge begins; ButtonDown refuses presses
    /// while it is false.
    /// </summary>
    bool buttonsEmerged = false;

    protected int currentStage;
    public int CurrentStage {
        get {
            return currentStage;
        }
        // Setting the stage also moves the indicator bar.
        protected set {
            currentStage = value;
            StageIndicator.SetStage( currentStage);
        }
    }

    /// <summary>
    /// Entry k holds the press made in stage k; both lists are cleared whenever a new sequence is
    /// drawn.
    /// </summary>
    protected List<int> buttonIndicesPressed = new List<int>();
    protected List<string> buttonLabelsPressed = new List<string>();

    /// <summary>
    /// False during stage transitions and after a wrong entry, so presses made then are ignored.
    /// </summary>
    public bool IsInputValid { get; protected set; }

    protected override void Awake() {
        base.Awake();
        buttonsEmerged = false;
        ComponentType = ComponentTypeEnum.Memory;

        for( int i = 0; i < Buttons.Length; i++) {
            Buttons[i].ParentComponent = this;
            Buttons[i].ButtonIndex = i;
            Buttons[i].SetTerm( "General/EMPTY");
            // Buttons start sunk with blank labels, and the display stays hidden until Activate.
            Buttons[i].SetAnimationNoTween( KeypadButton.AnimationState.Sink);
        }

        DisplayText.GetComponent<Renderer>().enabled = false;
    }

    public override void Activate() {
        base.Activate();

        DisplayText.GetComponent<Renderer>().enabled = true;
        SetRandomState();

        StartCoroutine( EmergeButtons());
    }

    protected IEnumerator SinkButtons() {
        buttonsEmerged = false;

        // Buttons move one after another, 0.05 s apart; the final wait lets the 0.75 s sink tween
        // finish before the labels change.
        for( int i = 0; i < Buttons.Length; i++) {
            yield return new WaitForSeconds( 0.05f);
            KeypadButton button = Buttons[i];
            button.SetAnimation( KeypadButton.AnimationState.Sink);
        }

        yield return new WaitForSeconds( 1f);
    }

    protected IEnumerator EmergeButtons() {
        buttonsEmerged = true;

        for( int i = 0; i < Buttons.Length; i++) {
            yield return new WaitForSeconds( 0.05f);
            KeypadButton button = Buttons[i];
            // Clears the hold left by accepted presses so that every button can be pressed again.
            button.IsStayingDown = false;
            button.SetAnimation( KeypadButton.AnimationState.Emerge);
        }

        yield return new WaitForSeconds( 0.75f);
    }

    protected void SetRandomState() {
        CurrentStage = 0;

        buttonIndicesPressed.Clear();
        buttonLabelsPressed.Clear();
        DisplaySequence = string.Empty;

        for( int i = 0; i < NUM_STAGES; i++) {
            // The integer form of Random.Range excludes its upper bound, so each digit is 1, 2, 3
            // or 4; five are appended, giving a string such as "31442".
            DisplaySequence += UnityEngine.Random.Range( 1, 5);
        }

        Localization.SetTerm( ConstructTermForDigit( DisplaySequence[CurrentStage].ToString()), DisplayText.gameObject);

        ShuffleButtonLabels();

        logger.DebugFormat( "Display set to {0}", Localization.GetTerm( DisplayText.gameObject));
        IsInputValid = true;
    }

    protected string ConstructTermForDigit( string digitLabel) {
        return "MemoryComponent/label_" + digitLabel;
    }

    private void ShuffleButtonLabels() {
        List<string> buttonLabelIndices = new List<string>() { "1", "2", "3", "4" };
        // Only four labels exist, so Buttons.Length must not exceed four.
        buttonLabelIndices.Shuffle();

        for( int i = 0; i < Buttons.Length; i++) {
            Buttons[i].SetTerm( ConstructTermForDigit( buttonLabelIndices[i]));
        }

        logger.DebugFormat("Button labels are {0}", string.Join(",", buttonLabelIndices.ToArray()));
    }

    public void HandleCorrectEntry() {
        if( IsSolved) {
            return;
        }

        IsInputValid = false;
        // Stages 0 to 3 continue to the next stage; a correct entry in stage 4 fills the indicator
        // and passes.
        if( CurrentStage < NUM_STAGES-1) {
            StartCoroutine( GoToNextStage());
        } else {
            StageIndicator.SetStage( StageIndicator.NumStages + 1);
            HandlePass();
        }
    }

    protected IEnumerator GoToNextStage() {
        Localization.SetTerm( "General/EMPTY", DisplayText.gameObject);
        // The stage rises before the delay, so the indicator updates at once while input stays
        // blocked until the routine ends.
        CurrentStage++;
        yield return new WaitForSeconds( 0.75f);

        yield return StartCoroutine( SinkButtons());

        ShuffleButtonLabels();

        yield return StartCoroutine( EmergeButtons());

        Localization.SetTerm( ConstructTermForDigit( DisplaySequence[CurrentStage].ToString()), DisplayText.gameObject);
        logger.DebugFormat( "Display set to {0}", DisplayText.text);
        IsInputValid = true;
    }

    public void HandleIncorrectEntry() {
        // Stops any stage transition in progress before striking.
        StopAllCoroutines();
        IsInputValid = false;
        HandleStrike(InteractionTypeEnum.PushButton);
        if( !IsSolved && !Bomb.HasDetonated) {
            StartCoroutine( IncorrectEntryRoutine());
        }
    }

    protected IEnumerator IncorrectEntryRoutine() {
        Localization.SetTerm( "General/EMPTY", DisplayText.gameObject);
        yield return new WaitForSeconds( 0.75f);

        yield return StartCoroutine( SinkButtons());

        // A new sequence and new labels are set while the buttons are sunk, so the player sees
        // them only once the buttons rise.
        SetRandomState();

        yield return StartCoroutine( EmergeButtons());
    }

    public bool ButtonDown( int index) {
        // A press counts only when the buttons are up, input is open, the module is active and the
        // bomb is intact.
        if( !buttonsEmerged || !IsInputValid || !IsActive || Bomb.HasDetonated) {
            logger.Debug( "Button pressed while input is invalid!");
            return false;
        }

        buttonIndicesPressed.Add( index);
        buttonLabelsPressed.Add( Buttons[index].GetTerm());
        logger.DebugFormat( "Memory button {0} pushed (label: {1}).", index, Localization.GetLocalizedString( Buttons[index].GetTerm()));
        // The index and label are stored before the rule set judges the press.
        RuleManager.Instance.MemoryRuleSet.ButtonPushed( this, index);
        // True keeps the pressed button down until the next emerge; once the module is solved,
        // this returns false.
        return !IsSolved;
    }

    /// <summary>
    /// Finds the button whose current term matches the term for that digit; returns -1 if there is
    /// none.
    /// </summary>
    internal int GetIndexOfButtonLabelled( int digit) {
        for( int i = 0; i < Buttons.Length; i++) {
            if( Buttons[i].GetTerm().Equals( ConstructTermForDigit( digit.ToString()))) {
                return i;
            }
        }

        logger.ErrorFormat( "Could not find button labelled {0}", digit);
        return -1;
    }

    public int GetIndexOfButtonPressedInStage( int displayStage) {
        // Stages are 1-based here, and only finished stages can be asked for. At CurrentStage 2,
        // stage 2 maps to entry 1, while stage 3 gives -1.
        int requestedStageIndex = displayStage - 1;
        if( requestedStageIndex >= CurrentStage) {
            logger.ErrorFormat( "Asked for button pressed in stage {0}, but current stage is {1}!", requestedStageIndex, CurrentStage);
            return -1;
        }

        return buttonIndicesPressed[requestedStageIndex];
    }

    public int GetIndexOfButtonWithSameLabelPressedInStage( int displayStage) {
        int requestedStageIndex = displayStage - 1;
        if( requestedStageIndex >= CurrentStage) {
            logger.ErrorFormat( "Asked for label pressed in stage {0}, but current stage is {1}!", requestedStageIndex, CurrentStage);
            return -1;
        }

        // Labels are reshuffled every stage, so the label pressed back then is looked up among the
        // buttons' current terms.
        string labelPressed = buttonLabelsPressed[requestedStageIndex];

        for( int i = 0; i < Buttons.Length; i++) {
            if( Buttons[i].GetTerm().Equals( labelPressed)) {
                return i;
            }
        }

        logger.ErrorFormat( "Asked for label pressed in stage {0}, no button with label {1} found!", requestedStageIndex, labelPressed);
        return -1;
    }

    /// <summary>
    /// Handles the ButtonUp event. The Memory module does not care as it has no stay-down buttons. Buttons are cleared and reused
    /// after each set is pressed. So we just return false and don't bother doing anything on button up.
    /// </summary>
    public bool ButtonUp( int index) {
        return false;
    }

    public bool IsLocked() {
        return Bomb.HasDetonated;
    }
}
