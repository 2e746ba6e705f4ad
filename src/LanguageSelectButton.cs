/*
 * A language list entry. SetData stores a code and display text, shows the text and toggles the
 * beta tag. Interacting with the entry plays a sound and passes the code and text to the owning
 * LanguageScreen. Parent must be set before any interaction, and LanguageScreen sets it when it
 * creates the button.
 */
using Assets.Scripts.Platform;
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;

public class LanguageSelectButton : MonoBehaviour
{
	public TextMeshPro Label;
	public GameObject BetaTag;
	public LanguageScreen Parent;
	protected string langDisplayText;

	public Selectable Selectable
	{
		get;
		protected set;
	}

	public string LangCode
	{
		get;
		protected set;
	}

	protected void Awake()
	{
		this.Selectable = base.GetComponent<Selectable>();
		this.Selectable.OnInteract += this.ChooseLanguage;
	}

	public void SetData(string langCode, string displayText, bool showBetaTag)
	{
		this.LangCode = langCode;
		this.langDisplayText = displayText;
		this.Label.text = displayText;
		this.BetaTag.SetActive(showBetaTag);
	}

	protected bool ChooseLanguage()
	{
		MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", base.transform, 1f, null, 0f, null);
		this.Parent.ChooseLanguage(this.LangCode, this.langDisplayText);
		return false;
	}
}
