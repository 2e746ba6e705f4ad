/*
 * Keypad screen where the player enters a lock code digit by digit, from on-screen buttons or,
 * outside VR, the number row and numeric keypad. The code is then checked against the current
 * rules' lock code. Digits fills left to right while DigitBackings light the filled slots and fade
 * in the next one. A correct code fades in a backing, records the unlocked manual version and,
 * after ExitDelay, opens the controls tutorial or exits the unlock state. A wrong code clears the
 * entry, flashes, and may push a screen for a code from another language or an outdated one.
 */
using UnityEngine;
using TMPro;
using DarkTonic.MasterAudio;
using Assets.Scripts.Rules;
using Assets.Scripts.Progression;
using Assets.Scripts.Platform;
using Assets.Scripts.Utility;

public class VerificationScreen : MenuScreen
{
	public TextMeshPro DescriptionText;
	public TextMeshPro VeriCodeFieldLabelText;
	public TextMeshPro[] Digits;
	public VerificationDigitBacking[] DigitBackings;
	private int currentDigit = 0;
	public FlashAndFadeVertAlpha IncorrectBacking;
	public VertexColor CorrectBacking;
	public float CorrectFadeTime = 0.75f;
	public float ExitDelay = 1f;
	public bool HasSubmitButton = true;
	public Selectable LearnMoreButton;
	public Selectable LanguagesButton;
	public Selectable ShareManualButton;

	protected int lastSelectionIndex;

	/// <summary>
	/// Buttons are wired once here. Every backing starts idle at minimum opacity, and the success
	/// backing stays hidden until a correct code.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		SetupButtons(GetComponent<Selectable>());
		foreach(VerificationDigitBacking x in DigitBackings) {
			x.Opacity = x.MinOpacity;
		 	x.SetAnimation (VerificationDigitBacking.AnimationState.Idle);

		}
		CorrectBacking.gameObject.SetActive(false);
	}

	/// <summary>
	/// Children indices follow a fixed layout. The first twelve form four-wide rows whose fourth
	/// slot (3, 7, 11) is skipped, so indices 0–2 give 1–3, 4–6 give 4–6 and 8–10 give 7–9. Index
	/// 13 is zero, 14 deletes, 15 submits and 17 is Learn More.
	/// </summary>
	protected void SetupButtons(Selectable buttonParent)
	{
		int nextDigitValue = 1;
		for (int i=0; i<12; i++) {
			if((i+1)%4!=0) {
				// Copied to a loop-local so each handler captures its own digit rather than the
				// changing counter.
				int digitValue = nextDigitValue;
				buttonParent.Children [i].OnInteract += () => {AddDigit(digitValue); return false;};
				nextDigitValue += 1;
			}
		}
		buttonParent.Children [13].OnInteract += () => {AddDigit(0); return false;};
		buttonParent.Children [14].OnInteract += () => {RemoveDigit(); return false;};
		if(HasSubmitButton) buttonParent.Children [15].OnInteract += () => {Submit(); return false;};
		buttonParent.Children [17] = LearnMoreButton;
		buttonParent.Children [17].OnInteract += () => {LearnMore(); return false;};
		bool langAvailable = Localization.GetAllLanguageCodes().Count > 1;
		bool canSharePDF = AbstractPlatformUtil.Instance.IsManualPDFSharingSupported();
		// With sharing supported, languages take slot 18 and sharing takes 19; without sharing,
		// languages take 19.
		if(langAvailable) {
			int langIndex = canSharePDF ? 18 : 19;
			buttonParent.Children [langIndex] = LanguagesButton;
			buttonParent.Children [langIndex].OnInteract += () => {Language(); return false;};
		}
		else if(LanguagesButton != null) {
			LanguagesButton.gameObject.SetActive(false);
		}
		if(canSharePDF) {
			buttonParent.Children [19] = ShareManualButton;
			buttonParent.Children [19].OnInteract += () => {ShareManual(); return false;};
		}
		else if(ShareManualButton != null) {
			ShareManualButton.gameObject.SetActive(false);
		}
		// Init runs after all child replacements so it sees the final list, and the first
		// selection starts at the default index.
		buttonParent.Init();
		lastSelectionIndex = buttonParent.DefaultSelectableIndex;
	}

	/// <summary>
	/// Entry is reset once the in-animations finish, which also starts the first backing's fade-in.
	/// </summary>
	public override void EnterScreenComplete()
	{
		ClearDigits();
	}

	/// <summary>
	/// Restores the child that was selected when selection was last released.
	/// </summary>
	public override void SetupSelection()
	{
		base.SetupSelection();
		Selectable root = GetComponent<Selectable>();
		KTInputManager.Instance.RootSelectable = root;
		KTInputManager.Instance.Select(root.Children[lastSelectionIndex]);
	}

	/// <summary>
	/// Remembers the index of the current selection for the next SetupSelection. If that selection
	/// is not one of the children, the previous index is kept.
	/// </summary>
	public override void ReleaseSelection()
	{
		base.ReleaseSelection();

        Selectable[] childSelectables = GetComponent<Selectable>().Children;
        Selectable currentSelectable = KTInputManager.Instance.GetCurrentSelectable();

		for (int i = 0; i < childSelectables.Length; ++i)
		{
			if (currentSelectable == childSelectables[i])
			{
				lastSelectionIndex = i;
				break;
			}
		}

		// Cleared after base, because the base method uses RootSelectable.
		KTInputManager.Instance.RootSelectable = null;
    }

	/// <summary>
	/// Keyboard entry works only outside VR and while selection is active. The array index equals
	/// the digit, so Alpha7 and Keypad7 both add 7.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if(!AbstractPlatformUtil.Instance.IsVRMode() && selectionActive){
			KeyCode[] keyCodes = {
				KeyCode.Alpha0,
				KeyCode.Alpha1,
				KeyCode.Alpha2,
				KeyCode.Alpha3,
				KeyCode.Alpha4,
				KeyCode.Alpha5,
				KeyCode.Alpha6,
				KeyCode.Alpha7,
				KeyCode.Alpha8,
				KeyCode.Alpha9
			};
			for (int i = 0; i < keyCodes.Length; i++) {
				if (Input.GetKeyDown (keyCodes [i])) {
					AddDigit (i);
				}
			}
			KeyCode[] keypadKeyCodes = {
				KeyCode.Keypad0,
				KeyCode.Keypad1,
				KeyCode.Keypad2,
				KeyCode.Keypad3,
				KeyCode.Keypad4,
				KeyCode.Keypad5,
				KeyCode.Keypad6,
				KeyCode.Keypad7,
				KeyCode.Keypad8,
				KeyCode.Keypad9
			};
			for (int i = 0; i < keypadKeyCodes.Length; i++) {
				if (Input.GetKeyDown (keypadKeyCodes [i])) {
					AddDigit (i);
				}
			}
			if (Input.GetKeyDown (KeyCode.Return)) {
				Submit ();

			}
			if (Input.GetKeyDown (KeyCode.Backspace)) {
				RemoveDigit ();
			}
		}
	}

	protected void LearnMore(){
		MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed",transform);
		ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.LearnMoreScreen,MenuManager.TransitionType.PushToDepth);
	}

	protected void ShareManual(){
		MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed",transform);
		ManualSharingUtil.CallNativeShareForManualPDF();
	}

	protected void Language(){
		MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed",transform);
		LanguageScreen.CurrentState = LanguageScreen.State.FromTitleMenu;
		ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.LanguageScreen, MenuManager.TransitionType.PushToDepth);

	}

	/// <summary>
	/// Concatenates the field texts; empty fields add nothing, so fields holding "1", "2" and ""
	/// submit "12".
	/// </summary>
	protected void Submit()
	{
		string enteredCode = string.Empty;
		foreach (TextMeshPro digit in Digits)
		{
			enteredCode += digit.text;
		}
		logger.InfoFormat("Submitted verification code {0} for manual version {1}", enteredCode, RuleManager.Instance.GetManualVersion());
		CheckCode(enteredCode);
	}

	/// <summary>
	/// Assumes at least one backing, since the first one always gets the fade-in.
	/// </summary>
	protected void ClearDigits()
	{
		currentDigit = 0;

		foreach (TextMeshPro digit in Digits)
		{
			digit.text = string.Empty;
		}
		foreach(VerificationDigitBacking backing in DigitBackings) {
			backing.Opacity = backing.MinOpacity;
		 	backing.SetAnimation (VerificationDigitBacking.AnimationState.Idle);
		}
		DigitBackings [0].SetAnimation (VerificationDigitBacking.AnimationState.FadeIn);
	}

	/// <summary>
	/// currentDigit points at the next empty field. With three fields, each press writes a field,
	/// lights its backing, fades in the next one and advances; after the third press currentDigit
	/// is 3, and without a submit button Submit runs. A fourth press writes nothing, goes to 4, is
	/// reset to 3, and submits again in that mode.
	/// </summary>
	public void AddDigit(int digit)
	{
		MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed",transform);
		if(currentDigit<Digits.Length) {
			Digits[currentDigit].text = string.Empty+digit;
			DigitBackings [currentDigit].SetAnimation (VerificationDigitBacking.AnimationState.Idle);
			DigitBackings [currentDigit].Opacity = DigitBackings [currentDigit].MaxOpacity;

		}
		currentDigit += 1;
		if (currentDigit < Digits.Length) {
			DigitBackings [currentDigit].SetAnimation(VerificationDigitBacking.AnimationState.FadeIn);
		}
		if(currentDigit > Digits.Length) currentDigit = 3;
		if(!HasSubmitButton && currentDigit == 3) Submit ();
	}

	/// <summary>
	/// Starting from 2, backing 2 goes idle at minimum opacity, currentDigit drops to 1, backing 1
	/// fades out and field 1 is cleared. At 0 no backing changes, the index stays 0 and field 0 is
	/// cleared.
	/// </summary>
	public void RemoveDigit()
	{
		MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed",transform);
		if (currentDigit > 0 && currentDigit < DigitBackings.Length) {
			DigitBackings [currentDigit].SetAnimation (VerificationDigitBacking.AnimationState.Idle);
			DigitBackings [currentDigit].Opacity = DigitBackings [currentDigit].MinOpacity;
		}
		currentDigit -= 1;
		if (currentDigit >= 0) {
			DigitBackings [currentDigit].SetAnimation (VerificationDigitBacking.AnimationState.FadeOut);
		}
		if(currentDigit < 0) currentDigit = 0;
		Digits[currentDigit].text = string.Empty;
	}

	/// <summary>
	/// Exact, case-sensitive string comparison with the lock code in the current rules' manual
	/// metadata.
	/// </summary>
	public void CheckCode(string code)
	{
		if (code == RuleManager.Instance.CurrentRules.ManualMetaData.LockCode)
		{
			logger.InfoFormat("Verification code {0} is correct!", code);
			CorrectCode();
		}
		else
		{
			logger.InfoFormat("Verification code {0} is incorrect!", code);
			IncorrectCode(code);
		}
	}

	/// <summary>
	/// Selection is released so input stops during the fade. The backing's alpha tweens from 0 to 1
	/// over CorrectFadeTime, then Unlock runs.
	/// </summary>
	protected void CorrectCode()
	{
		MasterAudio.PlaySoundAndForget("CorrectDigitalChime");
		ReleaseSelection();
		IncorrectBacking.Cancel();
		CorrectBacking.VertColor = new Color(1f, 1f, 1f, 0f);
		CorrectBacking.gameObject.SetActive(true);
		LeanTween.value(CorrectBacking.gameObject, (float newValue) => { CorrectBacking.VertColor = new Color(1f, 1f, 1f, newValue); }, 0f, 1f, CorrectFadeTime)
			.setOnComplete(() =>
			{
				Unlock();
			});
	}

	/// <summary>
	/// The other-language check comes first, so a code matching both that and the outdated check
	/// opens the incorrect-language screen.
	/// </summary>
	protected  void IncorrectCode(string code)
	{
		MasterAudio.PlaySoundAndForget("strike");
		ClearDigits();
		IncorrectBacking.Flash();

        if (RuleManager.Instance.IsLockCodeValidInSomeLanguage(code))
        {
            HandleIncorrectLanguageCode();
        }
        else if (RuleManager.Instance.IsLockCodeOutdated(code))
        {
            HandleOldLanguageCode();
        }
    }

    protected void HandleIncorrectLanguageCode()
    {
        ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.IncorrectLanguageCodeScreen, MenuManager.TransitionType.PushToDepth);
    }

    protected void HandleOldLanguageCode()
    {
        ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.OldLanguageCodeScreen, MenuManager.TransitionType.PushToDepth);
    }

    /// <summary>
    /// Records the unlock immediately, then waits ExitDelay before swapping to the controls
    /// tutorial or leaving the title flow.
    /// </summary>
    protected void Unlock()
	{
		ProgressionManager.Instance.RecordUnlockedBombClass(RuleManager.Instance.GetManualVersion());
		ReleaseSelection();
		StartCoroutine(Util.PerformDelegateAfterDelayRoutine(ExitDelay, () =>
		{
            // Show the controls tutorial if it has not been completed yet
            if (!ProgressionManager.Instance.HasCompletedControlsTutorial() && AbstractPlatformUtil.Instance.IsControlsTutorialAvailable())
            {
                ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.ControlsTutorialIntro, MenuManager.TransitionType.Swap);
            }
            else
            // No controls tutorial, progress beyond the title screen
            {
                SceneManager.Instance.UnlockState.ExitTransition();
            }
		}));
	}

	/// <summary>
	/// Extends the base pause to the digit backings and the incorrect-code flash; Resume undoes the
	/// same set.
	/// </summary>
	public override void Pause()
	{
		base.Pause();

		foreach (VerificationDigitBacking backing in DigitBackings)
		{
			backing.Pause();
		}

		IncorrectBacking.Pause();
	}

	public override void Resume()
	{
		base.Resume();

		foreach (VerificationDigitBacking backing in DigitBackings)
		{
			backing.Resume();
		}

		IncorrectBacking.Resume();
	}

}
