/*
 * Drives a tutorial button module: it opens and closes an animated lid as the module and its
 * button are selected, deselected, interacted with or cancelled, and tracks how long the button is
 * held. OnHold and OnRelease come from the PressableButton; between them Update counts time, and
 * release resets the count, turns the indicator off and calls OnReleaseAction.
 */
using System;

using BombGame;

using UnityEngine;

public class TutorialButtonComponent : MonoBehaviour, PressableButton.IParent
{
	public Action OnReleaseAction;
	public PressableButton button;
	public GameObject LED_Off;
	public Animator LidAnimator;

	public enum OpenLidBehaviour
	{
		OnSelection,
		OnInteraction
	}

	public OpenLidBehaviour LidBehaviour = OpenLidBehaviour.OnInteraction;

	/// <summary>
	/// Seconds the button has been held; -1 means not held, which stops Update from counting.
	/// </summary>
	protected float heldDuration;
	protected float pressThreshold = 0.5f;
	protected bool isLidOpen;

	protected Selectable moduleSelectable;
	protected Selectable buttonSelectable;

	public ButtonColor ButtonColor { get; protected set; }
	public ButtonInstruction ButtonInstruction { get; protected set; }
	public BigButtonLEDColor IndicatorColor { get; protected set; }
	public bool IsHolding { get; protected set; }

	protected void Start()
	{
		heldDuration = -1f;
		button.parentComponent = this;
		SetButtonInstruction(ButtonInstruction.Press);
		button.SetColor(ButtonColor.red);
		IsHolding = false;
		SetIndicatorOff();
		moduleSelectable = GetComponent<Selectable>();
		moduleSelectable.OnSelect += OnModuleSelect;
		moduleSelectable.OnDeselect += OnModuleDeselect;
		moduleSelectable.OnInteract += OnModuleInteract;
		buttonSelectable = button.GetComponent<Selectable>();
		buttonSelectable.OnDeselect += OnButtonDeselect;
		buttonSelectable.OnCancel += OnButtonCancel;
	}

	void Update()
	{
		// IsHolding turns on once more than pressThreshold (0.5 s) has been counted; the check
		// runs before this frame's increment, so it flips one frame after the count passes the
		// threshold.
		if (heldDuration > pressThreshold && !IsHolding)
		{
			IsHolding = true;
		}
		if (heldDuration > -1f)
		{
			heldDuration += Time.deltaTime;
		}
	}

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
		if (LidBehaviour == OpenLidBehaviour.OnSelection)
		{
			OpenLid();
		}
	}

	/// <summary>
	/// In OnSelection mode the lid stays open when selection moves to one of the module's children,
	/// such as the button, and closes for anything else, including a null selection.
	/// </summary>
	public void OnModuleDeselect(Selectable newSelectable)
	{
		if (LidBehaviour == OpenLidBehaviour.OnSelection && isLidOpen)
		{
			bool isNewSelectableChild = false;
			if (newSelectable != null)
			{
				for (int i = 0; i < moduleSelectable.Children.Length; i++)
				{
					if (moduleSelectable.Children[i] == newSelectable)
					{
						isNewSelectableChild = true;
						break;
					}
				}
			}
			if (isNewSelectableChild == false)
			{
				CloseLid();
			}
		}
	}

	/// <summary>
	/// Leaving the button closes the lid in either mode, unless selection goes back to the module
	/// itself.
	/// </summary>
	public void OnButtonDeselect(Selectable newSelectable)
	{
		if (newSelectable != moduleSelectable)
		{
			CloseLid();
		}
	}

	public bool OnButtonCancel()
	{
		if (LidBehaviour == OpenLidBehaviour.OnInteraction)
		{
			CloseLid();
		}
		return true;
	}

	/// <summary>
	/// OpenLid and CloseLid only set the animator parameter on a real change, so repeated calls do
	/// nothing.
	/// </summary>
	private void OpenLid()
	{
		if (isLidOpen == false)
		{
			isLidOpen = true;
			LidAnimator.SetBool("IsLidOpen", isLidOpen);
		}
	}

	private void CloseLid()
	{
		if (isLidOpen)
		{
			isLidOpen = false;
			LidAnimator.SetBool("IsLidOpen", isLidOpen);
		}
	}

	/// <summary>
	/// Maps an instruction to the button's text term; any other value yields null.
	/// </summary>
	private string GetButtonInstructionTerm(ButtonInstruction instruction)
	{
		switch (instruction)
		{
			case ButtonInstruction.Detonate:
				return "BigButton/rule_detonate";
			case ButtonInstruction.Press:
				return "BigButton/rule_press";
			case ButtonInstruction.Hold:
				return "BigButton/rule_hold";
			case ButtonInstruction.Abort:
				return "BigButton/rule_abort";
		}
		return null;
	}

	private void SetButtonInstruction(ButtonInstruction instruction)
	{
		ButtonInstruction = instruction;
		button.SetTerm(GetButtonInstructionTerm(instruction));
	}

	public void OnHold()
	{
		heldDuration = 0f;
		KTInputManager.Instance.AddInteractionPunch(base.transform.position, Assets.Scripts.Input.AbstractHapticUtil.HapticType.ButtonHold, 0.5f, 0.75f, 0.3f);
	}

	/// <summary>
	/// The release haptic plays only after more than one second of holding; e.g. a 0.4 s tap skips
	/// it.
	/// </summary>
	public void OnRelease()
	{
		if (heldDuration > 1f)
		{
			KTInputManager.Instance.AddInteractionPunch(base.transform.position, Assets.Scripts.Input.AbstractHapticUtil.HapticType.ButtonRelease, -0.35f, 0.75f, 0.3f);
		}
		IsHolding = false;
		heldDuration = -1f;
		SetIndicatorOff();
		if (OnReleaseAction != null)
		{
			OnReleaseAction();
		}
	}

	protected void SetIndicatorOff()
	{
		LED_Off.SetActive(true);
	}
}
