/*
 * Represents one wire with a separate model for each single and paired colour, in uncut and cut
 * forms, plus an LED and a symbol. The owner sets its state, then calls RemoveUnneededColors,
 * which destroys every model but the chosen colour's and locks the colour. Interact marks it
 * snipped, which tells ParentComponent through the Snipped setter, swaps in the cut model and
 * plays feedback; while a touch button is assigned it only responds through that button.
 */
using DarkTonic.MasterAudio;

using UnityEngine;
using UnityEngine.UI;

public class VennSnippableWire : InteractiveObject
{
	/// <summary>
	/// Uncut models, one per colour or colour pair; RefreshModel shows the one matching Color.
	/// </summary>
	public GameObject WireRed;
	public GameObject WireBlue;
	public GameObject WireWhite;

	public GameObject WireRedBlue;
	public GameObject WireRedWhite;
	public GameObject WireBlueWhite;

	public GameObject WireSnippedRed;
	public GameObject WireSnippedBlue;
	public GameObject WireSnippedWhite;

	public GameObject WireSnippedRedBlue;
	public GameObject WireSnippedRedWhite;
	public GameObject WireSnippedBlueWhite;

	public GameObject LEDOn;
	public GameObject LEDOff;
	public GameObject LEDGlow;

	public GameObject SymbolText;

	/// <summary>
	/// Receives WireSnipped with WireIndex when this wire is first snipped.
	/// </summary>
	public IWireParent ParentComponent;
	public int WireIndex;

	public Assets.Scripts.Components.VennWire.VennWireColor Color { get; protected set; }
	protected Selectable selectable;
	protected bool isActivated;
	private bool onlyInteractFromUI;

	/// <summary>
	/// Set by RemoveUnneededColors; after that SetColor and RemoveUnneededColors only log errors,
	/// since the other models are gone.
	/// </summary>
	protected bool hasColorBeenSet;
	protected static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(VennSnippableWire));

	protected bool snipped;
	private Button touchButton;

	/// <summary>
	/// False while a touch button drives this wire, which blocks direct Interact and makes
	/// RefreshModel clear the highlight.
	/// </summary>
	private bool shouldInteract = true;

	public bool Snipped
	{
		get
		{
			return snipped;
		}
		// Only a change from false to true notifies the parent, so setting true twice reports one
		// snip.
		set
		{
			if (value != snipped)
			{
				snipped = value;
				if (snipped)
				{
					if (ParentComponent != null)
					{
						ParentComponent.WireSnipped(WireIndex);
					}
				}
			}
		}
	}

	public Button TouchButton
	{
		// Replacing the button moves the click listener; a non-null button also disables the
		// wire's Selectable and blocks direct interaction.
		set
		{
			if (touchButton != null)
			{
				touchButton.onClick.RemoveListener(InteractFromUi);
			}
			touchButton = value;
			if (touchButton != null)
			{
				touchButton.onClick.AddListener(InteractFromUi);
				base.GetComponent<Selectable>().enabled = false;
				shouldInteract = false;
			}
		}
	}

	public bool HasSymbol
	{
		get
		{
			return SymbolText.activeSelf;
		}
	}

	public bool IsLEDOn { get; protected set; }

	public virtual void Awake()
	{
		LEDGlow.SetActive(true);
		LEDGlow.SetActive(false);
	}

	/// <summary>
	/// The touch button is destroyed with the wire, so wires removed by the owner leave no stray
	/// button behind.
	/// </summary>
	void OnDestroy()
	{
		if (touchButton != null)
		{
			Destroy(touchButton.gameObject);
		}
	}

	public void SetState(Assets.Scripts.Components.VennWire.VennWireColor color, bool ledOn, bool symbolOn)
	{
		SetColor(color);
		SetSymbol(symbolOn);
		SetLED(ledOn);
	}

	public void Activate()
	{
		if (!isActivated)
		{
			isActivated = true;
			RefreshLED();
		}
	}

	protected void SetSymbol(bool enabled)
	{
		SymbolText.SetActive(enabled);
	}

	protected void SetLED(bool enabled)
	{
		IsLEDOn = enabled;
		RefreshLED();
	}

	/// <summary>
	/// Before Activate the LED always shows off, whatever IsLEDOn holds; a value set earlier by
	/// SetLED takes effect on activation.
	/// </summary>
	protected void RefreshLED()
	{
		if (isActivated)
		{
			LEDOn.SetActive(IsLEDOn);
			LEDOff.SetActive(!IsLEDOn);
			LEDGlow.SetActive(IsLEDOn);
		}
		else
		{
			LEDOn.SetActive(false);
			LEDOff.SetActive(true);
			LEDGlow.SetActive(false);
		}
	}

	public void SetColor(Assets.Scripts.Components.VennWire.VennWireColor newColor)
	{
		if (hasColorBeenSet)
		{
			logger.Error("Tried to set venn wire color, but color has already been set (and thus other colors have already been destroyed).");
		}
		else
		{
			Color = newColor;
			RefreshModel();
		}
	}

	/// <summary>
	/// Sets colour 0 with LED and symbol off, then destroys every model whose colour differs from
	/// 0, which also locks the wire.
	/// </summary>
	public void DestroyAllColors()
	{
		SetState(0, false, false);
		RemoveUnneededColors();
	}

	public void RemoveUnneededColors()
	{
		if (hasColorBeenSet)
		{
			logger.Error("Tried to remove unused colors from venn wire, but other colors have already been destroyed.");
		}
		else
		{
			// Each check compares the whole value, so a pair colour such as Red|Blue keeps only
			// the RedBlue models and destroys the single Red and Blue ones.
			if (Color != Assets.Scripts.Components.VennWire.VennWireColor.Red)
			{
				Destroy(WireRed.gameObject);
				Destroy(WireSnippedRed.gameObject);
			}
			if (Color != Assets.Scripts.Components.VennWire.VennWireColor.Blue)
			{
				Destroy(WireBlue.gameObject);
				Destroy(WireSnippedBlue.gameObject);
			}
			if (Color != Assets.Scripts.Components.VennWire.VennWireColor.White)
			{
				Destroy(WireWhite.gameObject);
				Destroy(WireSnippedWhite.gameObject);
			}
			if (Color != (Assets.Scripts.Components.VennWire.VennWireColor.Red | Assets.Scripts.Components.VennWire.VennWireColor.Blue))
			{
				Destroy(WireRedBlue.gameObject);
				Destroy(WireSnippedRedBlue.gameObject);
			}
			if (Color != (Assets.Scripts.Components.VennWire.VennWireColor.Red | Assets.Scripts.Components.VennWire.VennWireColor.White))
			{
				Destroy(WireRedWhite.gameObject);
				Destroy(WireSnippedRedWhite.gameObject);
			}
			if (Color != (Assets.Scripts.Components.VennWire.VennWireColor.Blue | Assets.Scripts.Components.VennWire.VennWireColor.White))
			{
				Destroy(WireBlueWhite.gameObject);
				Destroy(WireSnippedBlueWhite.gameObject);
			}
			hasColorBeenSet = true;
		}
	}

	/// <summary>
	/// Red is tested first, then Blue, and a colour with neither bit falls to the white models;
	/// e.g. Red|White shows RedWhite and Blue alone shows Blue. Only the uncut or the cut model is
	/// active, matching snipped, and the Selectable highlight follows it unless shouldInteract is
	/// false, when it is null.
	/// </summary>
	protected void RefreshModel()
	{
		selectable = base.GetComponent<Selectable>();

		if ((Color & Assets.Scripts.Components.VennWire.VennWireColor.Red) == Assets.Scripts.Components.VennWire.VennWireColor.Red)
		{
			if ((Color & Assets.Scripts.Components.VennWire.VennWireColor.Blue) == Assets.Scripts.Components.VennWire.VennWireColor.Blue)
			{
				WireRedBlue.SetActive(!snipped);
				WireSnippedRedBlue.SetActive(snipped);
				if (snipped)
				{
					selectable.Highlight = shouldInteract ? WireSnippedRedBlue.GetComponent<Highlightable>() : null;
				}
				else
				{
					selectable.Highlight = shouldInteract ? WireRedBlue.GetComponent<Highlightable>() : null;
				}
			}
			else if ((Color & Assets.Scripts.Components.VennWire.VennWireColor.White) == Assets.Scripts.Components.VennWire.VennWireColor.White)
			{
				WireRedWhite.SetActive(!snipped);
				WireSnippedRedWhite.SetActive(snipped);
				if (snipped)
				{
					selectable.Highlight = shouldInteract ? WireSnippedRedWhite.GetComponent<Highlightable>() : null;
				}
				else
				{
					selectable.Highlight = shouldInteract ? WireRedWhite.GetComponent<Highlightable>() : null;
				}
			}
			else
			{
				WireRed.SetActive(!snipped);
				WireSnippedRed.SetActive(snipped);
				if (snipped)
				{
					selectable.Highlight = shouldInteract ? WireSnippedRed.GetComponent<Highlightable>() : null;
				}
				else
				{
					selectable.Highlight = shouldInteract ? WireRed.GetComponent<Highlightable>() : null;
				}
			}
		}
		else if ((Color & Assets.Scripts.Components.VennWire.VennWireColor.Blue) == Assets.Scripts.Components.VennWire.VennWireColor.Blue)
		{
			if ((Color & Assets.Scripts.Components.VennWire.VennWireColor.White) == Assets.Scripts.Components.VennWire.VennWireColor.White)
			{
				WireBlueWhite.SetActive(!snipped);
				WireSnippedBlueWhite.SetActive(snipped);
				if (snipped)
				{
					selectable.Highlight = shouldInteract ? WireSnippedBlueWhite.GetComponent<Highlightable>() : null;
				}
				else
				{
					selectable.Highlight = shouldInteract ? WireBlueWhite.GetComponent<Highlightable>() : null;
				}
			}
			else
			{
				WireBlue.SetActive(!snipped);
				WireSnippedBlue.SetActive(snipped);
				if (snipped)
				{
					selectable.Highlight = shouldInteract ? WireSnippedBlue.GetComponent<Highlightable>() : null;
				}
				else
				{
					selectable.Highlight = shouldInteract ? WireBlue.GetComponent<Highlightable>() : null;
				}
			}
		}
		else
		{
			WireWhite.SetActive(!snipped);
			WireSnippedWhite.SetActive(snipped);
			if (snipped)
			{
				selectable.Highlight = shouldInteract ? WireSnippedWhite.GetComponent<Highlightable>() : null;
			}
			else
			{
				selectable.Highlight = shouldInteract ? WireWhite.GetComponent<Highlightable>() : null;
			}
		}
	}

	[ContextMenu("Snip")]
	public override void Interact()
	{
		if (!shouldInteract)
		{
			return;
		}

		base.Interact();
		// A wire that is already snipped ignores further interaction.
		if (!Snipped)
		{
			if (base.GetComponent<Selectable>().Highlight != null)
			{
				base.GetComponent<Selectable>().Highlight.Off();
			}
			// Snipped is set before RefreshModel so the cut model is shown and highlighted; the
			// setter first notifies the parent, which may strike or pass.
			Snipped = true;
			RefreshModel();
			if (base.GetComponent<Selectable>().Highlight != null && !onlyInteractFromUI)
			{
				base.GetComponent<Selectable>().Highlight.On(Highlightable.HighlightTypeEnum.Interaction);
			}
			KTInputManager.Instance.AddInteractionPunch(base.transform.position, Assets.Scripts.Input.AbstractHapticUtil.HapticType.WireSnip, 1f, 0.75f, 0.3f);
			MasterAudio.PlaySound3DFollowTransformAndForget("snip", base.transform, 1f, null, 0f, null);
			InvokeOnInteractComplete();
			if (touchButton != null)
			{
				touchButton.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Lifts the shouldInteract block just for this call, so a touch-button click snips the wire
	/// while direct interaction stays blocked.
	/// </summary>
	private void InteractFromUi()
	{
		shouldInteract = true;
		Interact();
		shouldInteract = false;
	}
}
