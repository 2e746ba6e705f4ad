/*
 * Runs a separate menu stack on top of a controls tutorial. Going to any screen other than the
 * dossier hides TutorialScreen. Once the stack empties, it shows the tutorial again, fires
 * OnScreenExitComplete, cleans up and destroys itself. It leaves the static Instance untouched, so
 * loads still use that manager's prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Assets.Scripts.Records;

public class MenuManagerControlsTutorialDossier : MenuManager
{
	public ControlsTutorialScreen TutorialScreen;
	public Action OnScreenExitComplete;

	protected override void Awake()
	{
		screenStack = new Stack<MenuScreen>();
		preloadedScreens = new Dictionary<ScreenType, MenuScreen>();
	}

	protected override void OnDestroy()
	{

	}

	public override MenuScreen LoadScreen(ScreenType screen)
	{
		MenuScreen retval = base.LoadScreen(screen);
		// Every loaded screen is pointed back at this manager.
		retval.CustomMenuManager = this;
		return retval;
	}

	public override void TransitionToScreen(ScreenType screen, TransitionType transitionType, Action onComplete = null)
	{
		MenuScreen screenInstance = LoadScreen(screen);
		preloadedScreens[screen] = null;

		// The dossier screen is switched into its controls-tutorial mode.
		if(screen == ScreenType.DossierMenuScreen)
		{
			(screenInstance as DossierTitleMenuScreen).Mode = DossierTitleMenuScreen.DossierMode.ControlsTutorialScreen;
		}
		else
		{
			TutorialScreen.gameObject.SetActive(false);
		}

		TransitionToScreen(screenInstance, transitionType, onComplete);
	}

	protected override void TransitionToScreen(MenuScreen screen, TransitionType transitionType, Action onComplete = null)
	{
		Action changeCompleteDel = delegate
		{
			if (onComplete != null)
			{
				onComplete();
			}

			// Checked after every transition, including the Swap to null that PopScreen uses when
			// one screen remains.
			ExitIfReady();
		};

		base.TransitionToScreen(screen, transitionType, changeCompleteDel);

	}

	protected void ExitIfReady()
	{
		if(screenStack.Count == 0)
		{
			TutorialScreen.gameObject.SetActive(true);

			if (OnScreenExitComplete != null)
			{
				OnScreenExitComplete();
			}

			Cleanup();
			Destroy(gameObject);
		}
	}

	public override void Cleanup()
	{
		// Unlike the base, this does not call Resources.UnloadUnusedAssets.
		while (screenStack.Count > 0)
		{
			MenuScreen screen = screenStack.Pop();
			screen.ReleaseSelection();
			screen.LeaveScreen(null, false);
		}

		UnloadScreens();
	}
}
