/*
 * Runs the password module. Awake keeps only the spinner layout for the current input control type
 * and destroys the other. Activate lights that layout, asks the password rule set for a word and
 * for the characters each spinner may show, and loads them into the spinners. Pressing submit
 * compares the word the spinners spell against the correct word: a match solves the module, and
 * anything else records a strike.
 */
using Assets.Scripts.Components;
using Assets.Scripts.Input;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component associated with the password widget
/// </summary>
public class PasswordComponent : BombComponent, IButtonParent
{
    public GameObject DisplayGlow;
    public KeypadButton SubmitButton;
    public PasswordLayout TouchLayout;
    public PasswordLayout DefaultLayout;

    private PasswordRuleSet ruleSet;
    public List<CharSpinner> Spinners
    {
        get
        {
            return m_Spinners;
        }
    }
    private List<CharSpinner> m_Spinners;
    private PasswordLayout m_CurrentLayout;

    public string CorrectWord { get; protected set; }
    public PasswordLayout CurrentLayout
    {
        set
        {
            m_CurrentLayout = value;
            if(m_CurrentLayout == null)
                return;

            // The layout's own list is stored, not copied; assigning null keeps the spinners that
            // were there before.
            m_Spinners = value.Spinners;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        ComponentType = Assets.Scripts.Missions.ComponentTypeEnum.Password;

        if(KTInputManager.Instance.CurrentControlType == ControlType.Touch)
        {   
            CurrentLayout = TouchLayout;
            // The unused layout is destroyed, so its spinners and selectables play no part in the
            // module.
            Destroy(DefaultLayout.gameObject);
        }
        else
        {
            CurrentLayout = DefaultLayout;
            Destroy(TouchLayout.gameObject);
        }

        // This overload only wires the layout's selectables into the module; the spinner
        // characters are loaded later, by Init on activation.
        m_CurrentLayout.Init();
    }

    protected override void Start()
    {
        base.Start();

        // Don't use GetComponent here as we enable/disable multiple times
        DisplayGlow.SetActive(false);
    }

    public override void Activate()
    {
        base.Activate();
        m_CurrentLayout.Activate();
        DisplayGlow.SetActive(true);

        // The word is chosen only when the module is activated, not at load.
        Init();
    }

    /// <summary>
    /// Build the set of possible characters per spinner
    /// </summary>
    private void Init()
    {

        ruleSet = RuleManager.Instance.PasswordRuleSet;
        CorrectWord = ruleSet.GetWord();
        List<List<char>> characterValues = ruleSet.GetCharacterValues(CorrectWord);

        m_CurrentLayout.Init(characterValues);

        // Hook up the submit button
        SubmitButton.ParentComponent = this;
    }

    /// <summary>
    /// Handles a button push consistent with the KeypadButton(anonymous) public class
    /// </summary>
    /// <param name="index">Unused in PasswordComponent</param>
    public bool ButtonDown(int index)
    {
        string currentChars = m_CurrentLayout.GetCurrentWord();
        // An exact ordinal comparison, so case and every character must match.
        if(currentChars == CorrectWord)
        {
            logger.Debug(string.Format("Password Pass Input: {0} Real Password: {1}", currentChars, CorrectWord));
            // Correct Password
            HandlePass();
        }
        else
        {
            logger.Debug(string.Format("Password Strike Input: {0} Real Password: {1}", currentChars, CorrectWord));
            // Wrong Password
            HandleStrike(InteractionTypeEnum.PushButton);
        }

        // Returns false in both cases.
        return false;
    }
    /// <summary>
    /// Unused in PasswordComponent
    /// </summary>
    public bool ButtonUp(int index)
    {
        return false;
    }

    public bool IsLocked()
    {
        return Bomb.HasDetonated;
    }
 }
