/*
 * Confirms a language change picked on the language screen, which stores the code in the static
 * NextLanguageCode before swapping here. On entry, localization parameters fill in the new
 * language's display name and the manual version from RuleManager's valid manual metadata. Cancel
 * swaps back to the language list. Continue releases input and fades to the engagement screen,
 * changing the language only inside the fade callback. NextLanguageCode must be set and be a key
 * of ValidManualMetaDatas before EnterScreen runs.
 */
using System;
using Assets.Scripts.Platform;
using Assets.Scripts.Rules;
using DarkTonic.MasterAudio;
using I2.Loc;
using TMPro;
using UnityEngine;

public class LanguageConfirmScreen : MenuScreen
{
	/// <summary>
	/// Static hand-off from LanguageScreen.ChooseLanguage; it is read both when text is set up and
	/// when the language is finally applied.
	/// </summary>
	public static string NextLanguageCode;
	public Selectable CancelButton;
	public Selectable ContinueButton;
	public TextMeshPro TextTitle;
	public TextMeshPro TextBody;
	public TextMeshPro TextBodyPSVR;

	protected override void Awake()
	{
		base.Awake();
		this.SetupButtons(base.GetComponent<Selectable>());
	}

	public override void EnterScreen(Action onComplete)
	{
		this.SetupText();
		base.EnterScreen(onComplete);
	}

	public override void SetupSelection()
	{
		base.SetupSelection();
		KTInputManager.Instance.RootSelectable = base.GetComponent<Selectable>();
		KTInputManager.Instance.SelectRootDefault();
	}

	public override void ReleaseSelection()
	{
		base.ReleaseSelection();
		KTInputManager.Instance.RootSelectable = null;
	}

	protected void SetupButtons(Selectable buttonParent)
	{
		this.CancelButton.OnInteract += delegate()
		{
			MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", buttonParent.Children[0].transform, 1f, null, 0f, null);
			this.Cancel();
			return false;
		};
		this.ContinueButton.OnInteract += delegate()
		{
			MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", buttonParent.Children[0].transform, 1f, null, 0f, null);
			this.Continue();
			return false;
		};
	}

	protected void SetupText()
	{
		// isPSVR is fixed to false, so TextBody is shown and TextBodyPSVR is hidden.
		bool isPSVR = false;
		this.TextBody.gameObject.SetActive(!isPSVR);
		this.TextBodyPSVR.gameObject.SetActive(isPSVR);
		string manualVersion = RuleManager.Instance.ValidManualMetaDatas[LanguageConfirmScreen.NextLanguageCode].ManualVersion;
		string languageName = LocalizationManager.GetLanguageFromCode(LanguageConfirmScreen.NextLanguageCode, true);
		string languageDisplayName = LocalizationManager.GetTranslation("General/languageDisplayName", false, 0, true, false, null, languageName);
		// The RTL fix is applied only when the new language is right-to-left and the current one
		// is not.
		if (LocalizationManager.IsRTL(LanguageConfirmScreen.NextLanguageCode) && !Localization.IsCurrentLanguageRTL())
		{
			languageDisplayName = Localization.ApplyRTLFix(languageDisplayName);
		}
		Localization.SetParameter("NEW_LANGUAGE", languageDisplayName, this.TextTitle.gameObject);
		Localization.SetParameter("NEW_MANUAL_VERSION", manualVersion, this.TextTitle.gameObject);
		// The manual version is set on both body texts, so either one is correct whichever is
		// active.
		Localization.SetParameter("NEW_MANUAL_VERSION", manualVersion, this.TextBody.gameObject);
		Localization.SetParameter("NEW_MANUAL_VERSION", manualVersion, this.TextBodyPSVR.gameObject);
	}

	protected override void Update()
	{
		base.Update();
		if (this.selectionActive)
		{
			// The back button is Action2, or Action1 when buttons are swapped. It acts like
			// Cancel.
			InControl.InputControl inputControl = (!AbstractPlatformUtil.Instance.SwapControllerButtons()) ? KTInputManager.CurrentDevice.Action2 : KTInputManager.CurrentDevice.Action1;
			if (inputControl.WasPressed)
			{
				this.Cancel();
			}
		}
	}

	protected void Cancel()
	{
		this.ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.LanguageScreen, MenuManager.TransitionType.Swap, null);
	}

	protected void Continue()
	{
		// Selection is released first, so no further input reaches this screen during the fade.
		this.ReleaseSelection();
		SceneManager.Instance.FadeOutAndReturnToEngagementScreen(delegate
		{
			// The language is switched inside the fade callback, not immediately.
			Localization.ChangeLanguageByLanguageCode(LanguageConfirmScreen.NextLanguageCode, true);
		});
	}
}
