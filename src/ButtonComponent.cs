using System;
using System.Collections.Generic;
using Assets.Scripts.Input;
using Assets.Scripts.Rules;
using UnityEngine;

/// <summary>
/// The bomb's big button module.
/// </summary>
public class ButtonComponent : BombComponent, PressableButton.IParent
{
	// A public reference to the main button itself.
	public PressableButton button;
	public GameObject LED_Off;
	public GameObject LED_Red;
	public GameObject LED_White;
    public GameObject LED_Blue;
	public GameObject LED_Yellow;
    public Animator LidAnimator;

	///// The following values are generated seed-safe upon initialization.
	/// <summary>
	/// The color of the big button
	/// </summary>
    public BombGame.ButtonColor ButtonColor { get; protected set; }
	/// <summary>
	/// The current instruction on the big button
	/// </summary>
    public BombGame.ButtonInstruction ButtonInstruction { get; protected set; }
	/// <summary>
	/// The LED indicator color on the big button
	/// </summary>
    public BombGame.BigButtonLEDColor IndicatorColor { get; protected set; }

	/// <summary>
	/// whether the big button is being currently held down
	/// </summary>
    public bool IsHolding { get; protected set; }

    /// <summary>
    /// This decides whether the lid opens when the module is selected or when it is interacted
    /// with.
    /// </summary>
    public OpenLidBehaviour LidBehaviour = OpenLidBehaviour.OnInteraction;

    /// <summary>
    /// The amount of seconds to determine whether the player has pressed the button or actually held it down for a duration.  Default is 0.5 seconds.
    /// </summary>
    protected float pressThreshold = 0.5f;

    /// <summary>
    /// The duration for which this button was held down.  -1 is used to represent that it has not been held down.
    /// </summary>
    protected float heldDuration;

    protected bool isLidOpen;

    /// <summary>
    /// Selectable for the overall component.
    /// </summary>
    protected Selectable moduleSelectable;

    /// <summary>
    /// Selectable for the button itself, which is actually what gets interacted with.
    /// </summary>
    protected Selectable buttonSelectable;

    /// <summary>
    /// All possible LED colors that can be lit up when holding down the button.
    /// </summary>
    protected List<BombGame.BigButtonLEDColor> ValidLightUpColors;

    /// <summary>
    /// Assign the correct component type on awake
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        ComponentType = Assets.Scripts.Missions.ComponentTypeEnum.BigButton;
    }

    public enum OpenLidBehaviour
    {
        OnSelection,
        OnInteraction
    }

	// Performs initialization seed-safe.
	protected override void Start()
    {
		base.Start();

        // -1 means the button is not pressed; Update only adds time while heldDuration is greater
        // than -1.
        heldDuration = -1.0f;

        // Register ourselves as parent of the button.
        button.parentComponent = this;

		// Generate starting state seed-safe.
		int idx;

		// generate the button instruction
        idx = UnityEngine.Random.Range(0, Enum.GetNames(typeof(BombGame.ButtonInstruction)).Length);
		// The cast assumes the enum values run 0..N-1 with no gaps, because the index comes from a
		// count of names.
		SetButtonInstruction((BombGame.ButtonInstruction)idx);

		// generate the button color
        idx = UnityEngine.Random.Range(0, Enum.GetNames(typeof(BombGame.ButtonColor)).Length);
        // This uses the same contiguous-enum assumption as the instruction.
        ButtonColor = (BombGame.ButtonColor)idx;
        button.SetColor(ButtonColor);

		// not holding
		IsHolding = false;

		// turn off indicator
		SetIndicatorOff();

		// The module and the button each need a Selectable; Start throws if either is missing.
		moduleSelectable = GetComponent<Selectable>();
        moduleSelectable.OnSelect += OnModuleSelect;
        moduleSelectable.OnDeselect += OnModuleDeselect;
        moduleSelectable.OnInteract += OnModuleInteract;

        buttonSelectable = button.GetComponent<Selectable>();
        buttonSelectable.OnDeselect += OnButtonDeselect;
        buttonSelectable.OnCancel += OnButtonCancel;

        // Make a list of all possible light up colors to choose from.
        ValidLightUpColors = new List<BombGame.BigButtonLEDColor>();
        // Every LED colour is a candidate, including any value that has no case in
        // SetIndicatorColor, so that value would leave all lights off.
        for (int i = 0; i < Enum.GetNames(typeof(BombGame.BigButtonLEDColor)).Length; i++)
        {
            ValidLightUpColors.Add((BombGame.BigButtonLEDColor)i);
        }
    }

    private void Update()
    {
        // A press becomes a hold once it passes 0.5 s; IsHolding makes StartHolding run only once
        // for each press.
        if(heldDuration > pressThreshold && !IsHolding)
        {
            IsHolding = true;
            StartHolding();
        }

        if(heldDuration > -1.0f)
        {
            // With the 0.5 s threshold, the light picks its colour on the first frame after 0.5 s
            // of holding.
            heldDuration += Time.deltaTime;
        }

        if(KTInputManager.Instance.IsMotionControlMode())
        {
            // In motion control mode the lid follows the button highlight every frame, overriding
            // isLidOpen.
            LidAnimator.SetBool("IsLidOpen", buttonSelectable.Highlight.IsOn());
        }
    }

    /// <summary>
    /// Event to open the button's lid when focused or after interact as a fallback.
    /// </summary>
    protected bool OnModuleInteract()
    {
        if (LidBehaviour == OpenLidBehaviour.OnInteraction)
        {
            OpenLid();
        }

        return true;
    }

    public void OnModuleSelect()
    {
        if(LidBehaviour == OpenLidBehaviour.OnSelection)
        {
            OpenLid();
        }
    }

    public void OnModuleDeselect(Selectable newSelectable)
    {
        // The lid stays open when focus moves from the module to one of its own child selectables.
        if (LidBehaviour == OpenLidBehaviour.OnSelection && isLidOpen)
        {
            // If the button on this module was selected, don't close the lid.
            bool foundButton = false;
            if (newSelectable != null)
            {
                for (int i = 0; i < moduleSelectable.Children.Length; i++)
                {
                    if (moduleSelectable.Children[i] == newSelectable)
                    {
                        foundButton = true;
                        break;
                    }
                }
            }

            if (!foundButton)
            {
                CloseLid();
            }
        }
    }

    /// <summary>
    /// Closes the lid when exiting the button.
    /// </summary>
    public void OnButtonDeselect(Selectable newSelectable)
    {
        // Moving from the button back to its module keeps the lid open; any other move closes it.
        if (newSelectable != moduleSelectable)
        {
            CloseLid();
        }
    }

    /// <summary>
    /// Simulates an "Exit" interaction by closing the lid.
    /// </summary>
    public bool OnButtonCancel()
    {
        if (LidBehaviour == OpenLidBehaviour.OnInteraction)
        {
            CloseLid();
        }

        return true;
    }

    /// <summary>
    /// Opens the button's lid via animation.
    /// </summary>
    private void OpenLid()
    {
        if (!isLidOpen)
        {
            isLidOpen = true;
            logger.Info("open lid");
            LidAnimator.SetBool("IsLidOpen", isLidOpen);
        }
    }

    /// <summary>
    /// Closes the button's lid via animation.
    /// </summary>
    private void CloseLid()
    {
        if (isLidOpen)
        {
            isLidOpen = false;
            logger.Info("close lid");
            LidAnimator.SetBool("IsLidOpen", isLidOpen);
        }
    }

	/// <summary>
	/// Returns the term for the button's current instruction
	/// </summary>
    private string GetButtonInstructionTerm(BombGame.ButtonInstruction instruction)
    {
        switch (instruction)
        {
            case BombGame.ButtonInstruction.Detonate:
                return "BigButton/rule_detonate";
            case BombGame.ButtonInstruction.Press:
                return "BigButton/rule_press";
            case BombGame.ButtonInstruction.Hold:
                return "BigButton/rule_hold";
            case BombGame.ButtonInstruction.Abort:
                return "BigButton/rule_abort";
        }
        return null;
    }
    /// <summary>
    /// Sets the instruction for the big button, updating the display
    /// </summary>
    private void SetButtonInstruction(BombGame.ButtonInstruction val)
    {
        ButtonInstruction = val;
        // update display
        button.SetTerm(GetButtonInstructionTerm(val));
    }

    /// <summary>
    /// Handles big button holding information
    /// </summary>
    public void OnHold()
    {
        // A reading of 0 starts the timer in Update.
        heldDuration = 0.0f;
        // haptic
        KTInputManager.Instance.AddInteractionPunch(transform.position, AbstractHapticUtil.HapticType.ButtonHold, 0.5f, 0.75f, 0.3f);

    }
    /// <summary>
    /// Handles light up after the big button has been held down for longer than the press threshold
    /// </summary>
    public void StartHolding()
    {
        // turn on an indicator randomly with seed-safe rng.
        var color = ValidLightUpColors[UnityEngine.Random.Range(0, ValidLightUpColors.Count)];

        SetIndicatorColor(color);
    }

    /// <summary>
    /// Releases the button and checks for solve or strike conditions.
    /// </summary>
    public void OnRelease()
    {
        // The release haptic plays only after holds longer than 1 s.
        if (heldDuration > 1.0f)
        {
            KTInputManager.Instance.AddInteractionPunch(transform.position, AbstractHapticUtil.HapticType.ButtonRelease, -0.35f, 0.75f, 0.3f);
        }

        // The rule set is checked before IsHolding and IsndicatorColor are reset, so it can still
        // read the hold state and light colour.
        HandleRelease(heldDuration);
        IsHolding = false;
        heldDuration = -1.0f;

        SetIndicatorOff();
    }

    /// <summary>
    /// Turns off the big button LEDs
    /// </summary>
	protected void SetIndicatorOff()
    {
		LED_Off.SetActive(true);

		LED_Red.SetActive(false);
        LED_Blue.SetActive(false);
		LED_Yellow.SetActive(false);
		LED_White.SetActive(false);
	}
	
    /// <summary>
    /// Sets the indicator to turn on that color.
    /// </summary>
    private void SetIndicatorColor(BombGame.BigButtonLEDColor color)
    {
        IndicatorColor = color;

		// All LEDs are cleared before one is lit, so at most one colour shows.
		LED_Off.SetActive(false);

		LED_Red.SetActive(false);
        LED_Blue.SetActive(false);
		LED_Yellow.SetActive(false);
		LED_White.SetActive(false);

        switch (color)
        {
            case BombGame.BigButtonLEDColor.Red:
				LED_Red.SetActive(true);
                break;
            case BombGame.BigButtonLEDColor.Blue:
                LED_Blue.SetActive(true);
                break;
			case BombGame.BigButtonLEDColor.Yellow:
				LED_Yellow.SetActive(true);
				break;
			case BombGame.BigButtonLEDColor.White:
				LED_White.SetActive(true);
				break;
        }
    }


    /// <summary>
    /// Queries the game rules on whether this was the correct response for the button release.
    /// </summary>
    private void HandleRelease(float duration)
    {
        bool solved = RuleManager.Instance.ButtonRuleSet.ButtonReleased(this);

        if (solved)
        {
            HandlePass();
        }
        else
        {
            HandleStrike(Assets.Scripts.Records.InteractionTypeEnum.BigButton);
        }

    }

}
