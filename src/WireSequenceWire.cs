using Assets.Scripts.Input;
using BombGame;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One wire of the wire sequence, running from a numbered slot to a lettered terminal. Cutting
/// it reports to the page that laid it out.
/// </summary>
public class WireSequenceWire : InteractiveObject
{
	public delegate void WireSnippedDel(WireSequenceWire wire);
	public WireSnippedDel OnSnippedEvent;

	public GameObject IntactModel;
	public GameObject SnippedModel;

	public WireColor Color { get; protected set; }

	protected bool snipped;
	protected bool shouldInteract = true;
	private Button touchButton;

	public bool Snipped
	{
		get { return snipped; }
	}

	/// <summary>
	/// Under touch control the wire is cut only through its button on the module's touch UI.
	/// </summary>
	public Button TouchButton
	{
		set
		{
			if (touchButton != null)
			{
				touchButton.onClick.RemoveListener(InteractFromUI);
			}
			touchButton = value;
			if (touchButton != null)
			{
				touchButton.onClick.AddListener(InteractFromUI);
				GetComponent<Selectable>().enabled = false;
				shouldInteract = false;
			}
		}
	}

	public void SetColor(WireColor color)
	{
		Color = color;
	}

	public void EnableButton(bool enable)
	{
		if (touchButton != null)
		{
			touchButton.gameObject.SetActive(enable);
		}
	}

	public override void Interact()
	{
		if (!shouldInteract)
		{
			return;
		}
		base.Interact();

		if (!snipped)
		{
			snipped = true;
			if (IntactModel != null)
			{
				IntactModel.SetActive(false);
			}
			if (SnippedModel != null)
			{
				SnippedModel.SetActive(true);
			}
			EnableButton(false);

			KTInputManager.Instance.AddInteractionPunch(transform.position, AbstractHapticUtil.HapticType.WireSnip, 1f, 0.75f, 0.3f);
			MasterAudio.PlaySound3DFollowTransformAndForget("snip", transform);

			if (OnSnippedEvent != null)
			{
				OnSnippedEvent(this);
			}
		}
		InvokeOnInteractComplete();
	}

	private void InteractFromUI()
	{
		shouldInteract = true;
		Interact();
		shouldInteract = false;
	}
}
