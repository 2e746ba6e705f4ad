/*
 * Runs a needy module that asks a yes/no question, usually the vent prompt but the detonate prompt
 * on a 10% draw. After the player answers, it types the chosen word one letter at a time and then
 * acts on it. ResetAndStart picks the question and shows its prompt. ButtonDown starts ShowYes or
 * ShowNo, and the shared displayChanging flag blocks other presses while a sequence runs. Yes on
 * vent, or No on detonate, solves the module; Yes on detonate records a strike and then solves. No
 * on vent flashes a warning and shows the prompt again, so the module keeps running. When the
 * timer expires, it records a strike and clears the displays.
 */
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using System.Collections;
using TMPro;
using UnityEngine;

public class NeedyVentComponent : NeedyComponent, IButtonParent
{
    public GameObject VentText;
    public GameObject DetonateText;
    public GameObject VentingCompleteText;
    public GameObject PreventsText;
    public TextMeshPro InputText;

    public KeypadButton YesButton;
    public KeypadButton NoButton;

    /// <summary>
    /// Chosen in ResetAndStart and read by the coroutines only after the typing has finished.
    /// </summary>
    public QuestionEnum Question { get; protected set; }
    private const float KEY_SPEED = 0.5f;
    private const float BLINK_SPEED = 0.4f;
    private const float DETONATE_CHANCE = 0.1f;

    public enum QuestionEnum
    {
        VENT,
        DETONATE
    }

    /// <summary>
    /// True while a coroutine is typing or flashing; ButtonDown returns early until it clears, so
    /// two answers cannot run at once.
    /// </summary>
    private bool displayChanging;

    protected override void Awake()
    {
        base.Awake();
        ComponentType = ComponentTypeEnum.NeedyVentGas;
    }

    protected override void Start()
    {
        base.Start();
        YesButton.ParentComponent = this;
        YesButton.ButtonIndex = 0;

        NoButton.ParentComponent = this;
        NoButton.ButtonIndex = 1;

        DetonateText.SetActive(false);
        PreventsText.SetActive(false);
        VentText.SetActive(false);
        VentingCompleteText.SetActive(false);

        timer.WarnTime = 3.0f;
        InputText.text = string.Empty;
    }

    [ContextMenu("Start")]
    protected override void ResetAndStart()
    {
        base.ResetAndStart();

        // Every display and the typed text are cleared first, since the last round may have left a
        // prompt, the completion text or part of a word on screen.
        PreventsText.SetActive(false);
        VentingCompleteText.SetActive(false);
        VentText.SetActive(false);
        DetonateText.SetActive(false);
        InputText.text = string.Empty;

        // Has a chance to detonate the bomb! 10% chance
        if (UnityEngine.Random.value < DETONATE_CHANCE)
        {
            Question = QuestionEnum.DETONATE;
        }
        else
        {
            Question = QuestionEnum.VENT;
        }

        // Only the prompt that matches the drawn question is shown.
        switch (Question)
        {
            case QuestionEnum.VENT:
                VentText.SetActive(true);
                break;
            case QuestionEnum.DETONATE:
                DetonateText.SetActive(true);
                break;
        }
    }

    protected override void OnTimerExpired()
    {
        base.OnTimerExpired();
        // The module records its own strike after the base handles expiry.
        HandleStrike(InteractionTypeEnum.Needy);

        PreventsText.SetActive(false);
        VentText.SetActive(false);
        VentingCompleteText.SetActive(false);
    }

    private IEnumerator ShowYes()
    {
        displayChanging = true;
        string yesString = Localization.GetLocalizedString("NeedyVentComponent/label_yes", true).ToUpper();
        if (Localization.IsCurrentLanguageRTL())
        {
            // In right-to-left languages the word is reversed before its characters are appended.
            yesString = Localization.ReverseWord(yesString);
        }
        // Typing takes 1.5 seconds whatever the localized length is: a three-letter word gets 0.5
        // s per letter and a five-letter word gets 0.3 s.
        var totalKeyTimeInEnglish = 1.5f;
        var normalizedTimePerKey = totalKeyTimeInEnglish / yesString.Length;
        for (int i = 0; i < yesString.Length; i++)
        {
            InputText.text += yesString[i];
            yield return new WaitForSeconds(normalizedTimePerKey);
        }
        yield return new WaitForSeconds(KEY_SPEED);
        // Cleared before the outcome runs, because every branch below finishes at once.
        displayChanging = false;

        switch (Question)
        {
            case QuestionEnum.DETONATE:
                HandleStrike(InteractionTypeEnum.PushButton);
                OnSolved();

                // Reset
                DetonateText.SetActive(false);
                InputText.text = string.Empty;

                break;
            case QuestionEnum.VENT:
                VentingCompleteText.SetActive(true);
                VentText.SetActive(false);
                InputText.text = string.Empty;

                OnSolved();
                break;
        }
    }

    private IEnumerator ShowNo()
    {
        displayChanging = true;

        string noString = Localization.GetLocalizedString("NeedyVentComponent/label_no", true).ToUpper();
        if (Localization.IsCurrentLanguageRTL())
        {
            noString = Localization.ReverseWord(noString);
        }
        // The no word gets 1 second in total, so two letters take 0.5 s each.
        var totalKeyTimeInEnglish = 1f;
        var normalizedTimePerKey = totalKeyTimeInEnglish / noString.Length;
        for (int i = 0; i < noString.Length; i++)
        {
            InputText.text += noString[i];
            yield return new WaitForSeconds(normalizedTimePerKey);
        }
        yield return new WaitForSeconds(KEY_SPEED);

        // On the vent path displayChanging stays true through the whole blink sequence, so presses
        // are ignored until the prompt is back.
        switch (Question)
        {
            case QuestionEnum.VENT:
                VentText.SetActive(false);
                InputText.text = string.Empty;

                // Stage A
                PreventsText.SetActive(true);
                // The warning shows for 0.75 s, 0.4 s off, 0.75 s, 0.4 s off, then 1 s, which adds
                // up to about 3.3 s before the vent prompt returns.
                yield return new WaitForSeconds(0.75f);

                // Stage B
                PreventsText.SetActive(false);
                yield return new WaitForSeconds(BLINK_SPEED);

                // Stage C
                PreventsText.SetActive(true);
                yield return new WaitForSeconds(0.75f);

                // Stage D
                PreventsText.SetActive(false);
                yield return new WaitForSeconds(BLINK_SPEED);

                // Stage E
                PreventsText.SetActive(true);

                yield return new WaitForSeconds(1f);
                VentText.SetActive(true);
                PreventsText.SetActive(false);
                displayChanging = false;
                break;
            case QuestionEnum.DETONATE:
                DetonateText.SetActive(false);
                displayChanging = false;
                InputText.text = string.Empty;

                OnSolved();
                break;
        }
    }

    public bool ButtonDown(int index)
    {
        if (displayChanging)
            return false;

        // Presses while the module is not Running do nothing.
        if (State == NeedyStateEnum.Running)
        {
            if (index == 0) // Yes
            {
                StartCoroutine(ShowYes());
            }
            else // No
            {
                StartCoroutine(ShowNo());
            }
        }
        // Returns false whatever happens.
        return false;
    }

    public bool ButtonUp(int index)
    {
        return false;
    }

    public bool IsLocked()
    {
        // Buttons lock once the bomb has detonated.
        return Bomb.HasDetonated;
    }

    public override void TurnOff(bool solved)
    {
        base.TurnOff(solved);
        VentText.SetActive(false);
        VentingCompleteText.SetActive(false);
        PreventsText.SetActive(false);
        InputText.text = string.Empty;
    }
}
