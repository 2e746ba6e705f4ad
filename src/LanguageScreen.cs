/*
 * Lists the localized language choices in pages of 12 buttons arranged in two columns. The buttons
 * are created once in Awake and reused by rewriting their data. startingLanguageIndex marks the
 * first language on the page. RefreshLanguageList fills the buttons from that index and hides the
 * rest. SetupSelection then rebuilds the navigation grid from the active buttons plus Prev, Next
 * and Cancel. Choosing a language stores its code for LanguageConfirmScreen and swaps to that
 * screen. Cancel behaves according to the static CurrentState.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Platform;
using DarkTonic.MasterAudio;
using UnityEngine;

public class LanguageScreen : MenuScreen
{
	public enum State
	{
		FromTitleMenu,
		FromSetupRoom
	}

	public Selectable NextButton;
	public Selectable PrevButton;
	public Selectable CancelButton;
	public LanguageSelectButton LanguageSelectButtonPrefab;
	public UnityEngine.Transform ButtonRoot;
	public float VerticalSpacing;
	public float HorizontalSpacing;
	protected int NUM_ENTRIES_PER_PAGE = 12;
	/// <summary>
	/// Static, so whoever opens the screen sets it beforehand. It decides whether Cancel pops back
	/// or exits the setup-room transition.
	/// </summary>
	public static LanguageScreen.State CurrentState = LanguageScreen.State.FromTitleMenu;
	protected Selectable selectable;
	protected List<LanguageChoice> languages;
	protected int startingLanguageIndex;
	protected float baseDelay = 0.03f;

	public List<LanguageSelectButton> LanguageSelectButtons
	{
		get;
		protected set;
	}

	protected override void Awake()
	{
		base.Awake();
		this.selectable = base.GetComponent<Selectable>();
		this.languages = Localization.GetAllLanguageChoices();
		this.PrevButton.OnInteract += this.PrevPage;
		this.NextButton.OnInteract += this.NextPage;
		this.CancelButton.OnInteract += this.Cancel;
		this.LanguageSelectButtons = new List<LanguageSelectButton>();
		// Creates one button per page slot, named entry_0 through entry_11.
		for (int i = 0; i < this.NUM_ENTRIES_PER_PAGE; i++)
		{
            LanguageSelectButton languageSelectButton = this.CreateButton(i);
            languageSelectButton.name = string.Format("entry_{0}", i);
            this.LanguageSelectButtons.Add(languageSelectButton);
		}
		// Adds Cancel handling to every active Selectable found under this object at this point.
		Selectable[] componentsInChildren = base.GetComponentsInChildren<Selectable>();
		for (int j = 0; j < componentsInChildren.Length; j++)
		{
			componentsInChildren[j].OnCancel += this.Cancel;
		}
		this.LayoutButtons();
		// Passes false because the selection grid is built later, in SetupSelection.
		this.RefreshLanguageList(false);
	}

	public override void SetupSelection()
	{
		base.SetupSelection();
		List<Selectable> children = new List<Selectable>();
		this.selectable.ChildRowLength = 2;
		this.selectable.UseRowBasedChildSelection = true;
		int activeButtonCount = 0;
		for (int i = 0; i < this.LanguageSelectButtons.Count; i++)
		{
			if (this.LanguageSelectButtons[i].gameObject.activeSelf)
			{
				children.Add(this.LanguageSelectButtons[i].Selectable);
				activeButtonCount++;
			}
		}
		// Pads an odd count with null so the paging buttons start a new row. For example, 5
		// languages plus the null make 3 full rows.
		if (activeButtonCount % 2 != 0)
		{
			children.Add(null);
		}
		bool hasPageButtons = this.HasPrevPage() || this.HasNextPage();
		if (this.HasPrevPage())
		{
			children.Add(this.PrevButton);
			this.PrevButton.gameObject.SetActive(true);
		}
		else
		{
			// A null stands in for a missing paging button so Prev stays in the left column and
			// Next in the right.
			if (hasPageButtons)
			{
				children.Add(null);
			}
			this.PrevButton.HandleDeselect(null);
			this.PrevButton.gameObject.SetActive(false);
		}
		if (this.HasNextPage())
		{
			children.Add(this.NextButton);
			this.NextButton.gameObject.SetActive(true);
		}
		else
		{
			if (hasPageButtons)
			{
				children.Add(null);
			}
			this.NextButton.HandleDeselect(null);
			this.NextButton.gameObject.SetActive(false);
		}
		// Cancel goes last, alone on the final row.
		children.Add(this.CancelButton);
		this.selectable.Children = children.ToArray();
		this.selectable.Init();
		KTInputManager.Instance.RootSelectable = base.GetComponent<Selectable>();
		KTInputManager.Instance.SelectRootDefault();
	}

	public override void ReleaseSelection()
	{
		base.ReleaseSelection();
		KTInputManager.Instance.RootSelectable = null;
	}

	protected LanguageSelectButton CreateButton(int index)
	{
		LanguageSelectButton languageSelectButton = UnityEngine.Object.Instantiate<LanguageSelectButton>(this.LanguageSelectButtonPrefab, this.ButtonRoot, false);
		languageSelectButton.transform.rotation = Quaternion.identity;
		languageSelectButton.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		languageSelectButton.Parent = this;
		// Staggers the entry animation: 0.03 + index * 0.05, so index 11 waits 0.58 s.
		languageSelectButton.GetComponent<MenuAnimateInBase>().InDelay = this.baseDelay + index * 0.05f;
		languageSelectButton.SetData(string.Empty, string.Empty, false);
		languageSelectButton.GetComponent<Selectable>().Parent = this.selectable;
		return languageSelectButton;
	}

	public void LayoutButtons()
	{
		for (int i = 0; i < this.LanguageSelectButtons.Count; i++)
		{
			LanguageSelectButton languageSelectButton = this.LanguageSelectButtons[i];
			int row = i / 2;
			int column = i % 2;
			// Column 0 sits at x = -HorizontalSpacing and column 1 at x = +HorizontalSpacing. Row
			// r sits at y = -r * VerticalSpacing.
			languageSelectButton.transform.localPosition = new Vector3(-1f * this.HorizontalSpacing + column * (this.HorizontalSpacing * 2f), row * this.VerticalSpacing * -1f, 0f);
		}
	}

	protected void RefreshLanguageList(bool setupSelection)
	{
		// Keeps the starting index within the list before the buttons are filled.
		this.startingLanguageIndex = Mathf.Clamp(this.startingLanguageIndex, 0, this.languages.Count - 1);
		int shownCount = 0;
		for (int i = 0; i < this.LanguageSelectButtons.Count; i++)
		{
			int languageIndex = this.startingLanguageIndex + i;
			if (languageIndex < this.languages.Count)
			{
				this.LanguageSelectButtons[i].gameObject.SetActive(true);
				this.LanguageSelectButtons[i].SetData(this.languages[languageIndex].Code, this.languages[languageIndex].DisplayName, this.languages[languageIndex].IsBeta);
				shownCount++;
			}
			else
			{
				this.LanguageSelectButtons[i].gameObject.SetActive(false);
			}
		}
		// Cancel's parent animates in after the shown entries: 12 shown gives 0.03 + 0.6 = 0.63 s.
		this.CancelButton.transform.parent.GetComponent<MenuAnimateInBase>().InDelay = this.baseDelay + shownCount * 0.05f;
		if (setupSelection)
		{
			this.SetupSelection();
		}
	}

	protected bool HasNextPage()
	{
		// With 20 languages, start 0 gives 12 < 20, so a next page exists. Start 12 gives 24 < 20,
		// so none does.
		return this.startingLanguageIndex + this.NUM_ENTRIES_PER_PAGE < this.languages.Count;
	}

	protected bool NextPage()
	{
		if (this.HasNextPage())
		{
			this.startingLanguageIndex = Mathf.Min(this.languages.Count - 1, this.startingLanguageIndex + this.NUM_ENTRIES_PER_PAGE);
			this.RefreshLanguageList(true);
			// When the last page hides Next, selection moves to Prev.
			if (!this.NextButton.gameObject.activeSelf && this.PrevButton.gameObject.activeSelf)
			{
				KTInputManager.Instance.Select(this.PrevButton);
			}
		}
		return false;
	}

	protected bool HasPrevPage()
	{
		// True for pages after the first, since paging moves the start in steps of 12.
		return this.startingLanguageIndex > 1;
	}

	protected bool PrevPage()
	{
		if (this.HasPrevPage())
		{
			this.startingLanguageIndex = Mathf.Max(0, this.startingLanguageIndex - this.NUM_ENTRIES_PER_PAGE);
			this.RefreshLanguageList(true);
			// When the first page hides Prev, selection moves to Next.
			if (!this.PrevButton.gameObject.activeSelf && this.NextButton.gameObject.activeSelf)
			{
				KTInputManager.Instance.Select(this.NextButton);
			}
		}
		return false;
	}

	protected bool Cancel()
	{
		MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", this.CancelButton.transform, 1f, null, 0f, null);
		switch (LanguageScreen.CurrentState)
		{
		case LanguageScreen.State.FromTitleMenu:
			this.ParentMenuManager.PopScreen(null);
			break;
		case LanguageScreen.State.FromSetupRoom:
			this.ReleaseSelection();
			SceneManager.Instance.UnlockState.ExitTransition();
			break;
		}
		return false;
	}

	public void ChooseLanguage(string languageCode, string langDisplayText)
	{
		// The code is handed over through the confirm screen's static field before the swap.
		LanguageConfirmScreen.NextLanguageCode = languageCode;
		this.ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.LanguageConfirmScreen, MenuManager.TransitionType.Swap, null);
	}
}
