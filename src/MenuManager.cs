/*
 * Keeps a stack of menu screens and moves between them with animated transitions. A pushed screen
 * can send the old screens deeper behind it, hide the old top, or swap it out, and popping brings
 * the remaining screens back up a depth. Screens come from prefabs through LoadScreen, which
 * caches one loaded but inactive instance per type; a transition takes that instance and nulls its
 * cache entry so the next load builds a fresh one. Selection is released on the outgoing top and
 * set up on the new top once its animations report back, with callbacks counted in two shared
 * fields when several screens move at once.
 */
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Props;
using Assets.Scripts.UI;
using Assets.Scripts.Records;
using Assets.Scripts.Utility;

public class MenuManager : MonoBehaviour
{
	public enum ScreenType
	{
		None,
		VerificationScreen,
		LearnMoreScreen,
		ControlsTutorialIntro,
		ControlsTutorialScreen,
		ControlsTutorialComplete,
		DossierMenuScreen,
		LanguageScreen,
		LanguageConfirmScreen,
		ModWarningScreen,
		ModManagerLoadingScreen,
		ModManagerMainMenu,
		ModManagerErrorScreen,
		ModDetail,
		SteamWorkshopCategorySelect,
		SteamWorkshopBrowser,
		SteamWorkshopChildItemsPopup,
		ManageInstalledMods,
		ModLoadingScreen,
		ModManagerManualInstructionScreen,
		IncorrectLanguageCodeScreen,
		OldLanguageCodeScreen,
	}

	public enum TransitionType
	{
			PushToDepth,
			PushAndReplace,
			Swap
	}

	#region Components

	[Tooltip("Index 0 should always be 1, others increasingly smaller down to 0")]
	public float[] StackTransparencySteps;
	[Tooltip("Index 0 should always be Vector3.zero.")]
	public Vector3[] StackLocalPositionSteps;
	[Tooltip("Index 0 should always be 0. To get a higher depth behind lower depths, use negative offsets.")]
	public int[] StackRenderQueueOffsets;
	public VerificationScreen VerificationScreenPrefab;
	public VerificationScreen VerificationScreenTouchPrefab;
	public LearnMoreScreenVR LearnMoreScreenVRPrefab;
	public LearnMoreScreenNonVR LearnMoreScreenNonVRPrefab;
	public ControlsTutorialIntro ControlsTutorialIntroPrefab;
	public ControlsTutorialScreen ControlsTutorialScreenPrefab;
	public MotionControlsTutorialScreen MotionControlsTutorialScreenPrefab;
	public TouchControlsTutorialScreen TouchControlsTutorialScreenPrefab;
	public ControlsTutorialComplete ControlsTutorialCompletePrefab;
	public DossierTitleMenuScreen DossierTitleMenuScreenPrefab;
	public LanguageScreen LanguageScreenPrefab;
	public LanguageConfirmScreen LanguageConfirmScreenPrefab;
	public IncorrectLanguageCodeScreen IncorrectLanguageCodeScreenPrefab;
	public IncorrectLanguageCodeScreen OldLanguageCodeScreenPrefab;
	public ModWarningScreen ModWarningScreenPrefab;
	public ModManagerMainMenuScreen ModManagerMainMenuScreenPrefab;
	public ModDetailScreen ModDetailScreenPrefab;
	public ManageModsScreen ManageInstalledModsScreenPrefab;
	public ModLoadingScreen ModLoadingScreenPrefab;
	public ModManagerLoadingScreen ModManagerLoadingScreenPrefab;
	public ModManagerErrorScreen ModManagerErrorScreenPrefab;
	public ModManagerManualInstructionScreen ModManagerManualInstructionScreenPrefab;
	public SteamWorkshopCategorySelectScreen SteamWorkshopCategorySelectScreenPrefab;
	public SteamWorkshopBrowserScreen SteamWorkshopBrowserScreenPrefab;
	public SteamWorkshopChildItemsPopup SteamWorkshopChildItemsPopupPrefab;

	/// <summary>
	/// Holds one loaded but inactive screen per type; an entry set to null counts as missing, so
	/// UnloadScreens skips screens already handed to the stack.
	/// </summary>
	protected Dictionary<ScreenType, MenuScreen> preloadedScreens;

	#endregion

	#region Private Fields

	protected Stack<MenuScreen> screenStack;
	/// <summary>
	/// The move duration of pushing the stack deeper. This only affects transitions pushing deeper.
	/// Popping the stack can have its duration increased, but not decreased.
	/// </summary>
	public float StackMoveDuration = 0.5f;
	/// <summary>
	/// Callback counters for multi-screen moves, shared by PushToDepth and PopScreen: the follow-up
	/// runs only when the current count reaches the target, so a new transition started before the
	/// previous one's callbacks arrive resets them.
	/// </summary>
	protected int stackChangeOnCompleteTargetCount = 0;
	protected int stackChangeOnCompleteCurrentCount = 0;

	#endregion

	public static MenuManager Instance
	{
		get;
		protected set;
	}

	public MenuScreen CurrentScreen
	{
		get { return screenStack.Count > 0 ? screenStack.Peek() : null; }
	}

	protected virtual void Awake()
	{
		Instance = this;
		screenStack = new Stack<MenuScreen>();
		preloadedScreens = new Dictionary<ScreenType, MenuScreen>();
	}

	protected virtual void OnDestroy()
	{
		// Only clears Instance if no other manager has replaced it since.
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public virtual MenuScreen LoadScreen(ScreenType screen)
	{
		// ContainsKey is checked because TransitionToScreen leaves null entries behind; a null
		// entry falls through and instantiates a new screen.
		MenuScreen instance = preloadedScreens.ContainsKey(screen) ? preloadedScreens[screen] : null;
		// ScreenType.None never loads and returns null, which the transition code treats as moving
		// to no screen.
		if (instance == null && screen != ScreenType.None)
		{
			switch (screen) {
			case ScreenType.VerificationScreen:
				// Several types pick a prefab by the current input or platform mode, so a cached
				// instance keeps the variant chosen when it was loaded.
				if (KTInputManager.Instance.CurrentControlType == ControlType.Touch) {
					// Prefabs are read through the static Instance rather than this object.
					instance = Instantiate(Instance.VerificationScreenTouchPrefab);
				} else {
					instance = Instantiate(Instance.VerificationScreenPrefab);
				}
				break;

			case ScreenType.LearnMoreScreen:
				if (AbstractPlatformUtil.Instance.IsVRMode())
				{
					instance = Instantiate(Instance.LearnMoreScreenVRPrefab);
				}
				else
				{
					instance = Instantiate(Instance.LearnMoreScreenNonVRPrefab);
				}
				break;
			case ScreenType.ControlsTutorialIntro:
				instance = Instantiate(Instance.ControlsTutorialIntroPrefab);
				break;
			case ScreenType.ControlsTutorialScreen:
				if (KTInputManager.Instance.IsMotionControlMode()) {
					instance = Instantiate(Instance.MotionControlsTutorialScreenPrefab);
				} else if (KTInputManager.Instance.CurrentControlType == ControlType.Touch) {
					instance = Instantiate(Instance.TouchControlsTutorialScreenPrefab);
				} else {
					instance = Instantiate(Instance.ControlsTutorialScreenPrefab);
				}
				break;
			case ScreenType.ControlsTutorialComplete:
				instance = Instantiate(Instance.ControlsTutorialCompletePrefab);
				break;
			case ScreenType.DossierMenuScreen:
				instance = Instantiate(Instance.DossierTitleMenuScreenPrefab);
				break;
			case ScreenType.LanguageScreen:
				instance = Instantiate(Instance.LanguageScreenPrefab);
				break;
			case ScreenType.LanguageConfirmScreen:
				instance = Instantiate(Instance.LanguageConfirmScreenPrefab);
				break;
			case ScreenType.ModWarningScreen:
				instance = Instantiate(Instance.ModWarningScreenPrefab);
				break;
			case ScreenType.ModManagerMainMenu:
				instance = Instantiate(Instance.ModManagerMainMenuScreenPrefab);
				break;
			case ScreenType.ModDetail:
				instance = Instantiate(Instance.ModDetailScreenPrefab);
				break;
			case ScreenType.ManageInstalledMods:
				instance = Instantiate(Instance.ManageInstalledModsScreenPrefab);
				break;
			case ScreenType.ModLoadingScreen:
				instance = Instantiate(Instance.ModLoadingScreenPrefab);
				break;
			case ScreenType.ModManagerLoadingScreen:
				instance = Instantiate(Instance.ModManagerLoadingScreenPrefab);
				break;
			case ScreenType.ModManagerErrorScreen:
				instance = Instantiate(Instance.ModManagerErrorScreenPrefab);
				break;
			case ScreenType.ModManagerManualInstructionScreen:
				instance = Instantiate(Instance.ModManagerManualInstructionScreenPrefab);
				break;
			case ScreenType.IncorrectLanguageCodeScreen:
				instance = Instantiate(Instance.IncorrectLanguageCodeScreenPrefab);
				break;
			case ScreenType.OldLanguageCodeScreen:
				instance = Instantiate(Instance.OldLanguageCodeScreenPrefab);
				break;
			case ScreenType.SteamWorkshopBrowser:
				instance = Instantiate(Instance.SteamWorkshopBrowserScreenPrefab);
				break;
			case ScreenType.SteamWorkshopChildItemsPopup:
				instance = Instantiate(Instance.SteamWorkshopChildItemsPopupPrefab);
				break;
			case ScreenType.SteamWorkshopCategorySelect:
				instance = Instantiate(Instance.SteamWorkshopCategorySelectScreenPrefab);
				break;
			}

			// The new screen is loaded and then deactivated, so it stays hidden until a transition
			// activates it.
			instance.Load();
			instance.gameObject.SetActive(false);
			preloadedScreens[screen] = instance;
		}

		return instance;
	}

	public void UnloadScreens()
	{
		foreach (MenuScreen screen in preloadedScreens.Values)
		{
			if (screen != null)
			{
				Destroy(screen.gameObject);
			}
		}

		preloadedScreens.Clear();
	}

	/// <summary>
	/// Transitions to a new page with a particular transition type.
	/// </summary>
	/// <param name="screen">The screen type to transition to.</param>
	/// <param name="transitionType">The type of transition to use.</param>
	/// <param name="onComplete">The method to call when the transition to the new page is complete.</param>
	public virtual void TransitionToScreen(ScreenType screen, TransitionType transitionType, Action onComplete = null)
	{
		MenuScreen screenInstance = LoadScreen(screen);
		// The cache entry is nulled so the stack alone holds this instance and a later transition
		// to the same type builds a new one.
		preloadedScreens[screen] = null;
		TransitionToScreen(screenInstance, transitionType, onComplete);
	}

	/// <summary>
	/// Transitions to a new page with a particular transition type.
	/// </summary>
	/// <param name="screen">The screen to transition to.</param>
	/// <param name="transitionType">The type of transition to use.</param>
	/// <param name="onComplete">The method to call when the transition to the new page is complete.</param>
	protected virtual void TransitionToScreen(MenuScreen screen, TransitionType transitionType, Action onComplete = null)
	{
		if (screen != null)
		{
			// Kept inactive until the deferred step in enterDel parents and activates it.
			screen.gameObject.SetActive(false);
		}

		if (screenStack.Count > 0)
		{
			// The outgoing top loses selection at once; SetupSelection is only called again after
			// the change completes.
			screenStack.Peek().ReleaseSelection();
		}

		// Method to perform on the change to each depth that's complete.
		Action changeCompleteDel = delegate()
		{
			if (screenStack.Count > 0)
			{
				screenStack.Peek().SetupSelection();
			}

			if (onComplete != null)
			{
				onComplete();
			}
		};

		// The push and activation are deferred until after the next update through a coroutine;
		// with a null screen nothing is pushed and completion runs straight away.
		Action enterDel = delegate()
		{
			if (screen != null)
			{
				StartCoroutine(Util.PerformDelegateAfterNextUpdate(delegate
				{
					screenStack.Push(screen);
					screen.transform.parent = transform;
					screen.transform.localPosition = Vector3.zero;
					screen.transform.localScale = Vector3.one;
					screen.gameObject.SetActive(true);

					screen.EnterScreen(changeCompleteDel);

					if (screen.ApplyRenderQueueOffsetToChildRenderers)
					{
						PrepareRenderQueueOffsets(screen.transform);
					}
				}));
			}
			else
			{
				changeCompleteDel();
			}
		};

		// Called once for each screen that finishes moving deeper; the new screen enters only
		// after the last of them.
		Action replaceScreen = delegate
		{
			stackChangeOnCompleteCurrentCount++;

			if (stackChangeOnCompleteCurrentCount == stackChangeOnCompleteTargetCount)
			{
				enterDel();
			}
		};

		if (screenStack.Count != 0)
		{
			switch (transitionType)
			{
			case TransitionType.PushToDepth:
				stackChangeOnCompleteCurrentCount = 0;
				// Target equals the stack size because every existing screen moves; the stack
				// enumerates top first, so with 3 screens the top goes to depth 1, the next to 2
				// and the bottom to 3.
				stackChangeOnCompleteTargetCount = screenStack.Count;

				screenStack.Peek().Pause();
				int depth = 0;
				foreach (MenuScreen oldScreen in screenStack)
				{
					depth++;
					oldScreen.MoveToDepth(depth, replaceScreen);
				}
				break;

			// The old top is paused and hidden but stays on the stack beneath the new screen
			// without changing depth, which PopScreen detects by its DepthLevel of 0.
			case TransitionType.PushAndReplace:
				screenStack.Peek().Pause();
				screenStack.Peek().gameObject.SetActive(false);
				enterDel();
				break;

			case TransitionType.Swap:
				// The top screen is popped before leaving, so a Swap to null just removes it; the
				// new screen enters after the old one's leave callback.
				screenStack.Pop().LeaveScreen(delegate()
				{
					enterDel();
				}, true);
				break;

			}
		}
		else
		{
			// With an empty stack every transition type simply enters the new screen.
			enterDel();
		}
	}

	/// <summary>
	/// Pops the top screen on the menu stack.
	/// </summary>
	/// <param name="onComplete">The method to call when the PopScreen transition is complete.</param>
	/// <returns>The screen that is transitioning off screen.</returns>
	public virtual MenuScreen PopScreen(Action onComplete = null)
	{
		MenuScreen returnVal = null;
		// With one screen the pop is a Swap to null that returns that screen; with none,
		// completion runs at once and null is returned.
		if (screenStack.Count < 2)
		{
			if (screenStack.Count == 1)
			{
				returnVal = screenStack.Peek();
			}

			TransitionToScreen(null, TransitionType.Swap, onComplete);
		}
		else
		{
			// Target is the number of screens left after the pop, since each of them moves up
			// once.
			stackChangeOnCompleteTargetCount = screenStack.Count - 1;
			stackChangeOnCompleteCurrentCount = 0;

			// Method to perform on the change to each depth that's complete.
			Action changeCompleteDel = delegate()
			{
				stackChangeOnCompleteCurrentCount++;

				if (stackChangeOnCompleteCurrentCount == stackChangeOnCompleteTargetCount)
				{
					if (screenStack.Count > 0)
					{
						screenStack.Peek().SetupSelection();
					}

					if (onComplete != null)
					{
						onComplete();
					}
				}
			};

			returnVal = screenStack.Pop();
			returnVal.ReleaseSelection();
			returnVal.LeaveScreen(delegate()
			{
				// A remaining top at depth 0 was hidden by PushAndReplace rather than moved, so it
				// is just reactivated and resumed without moving the others.
				if (screenStack.Peek().DepthLevel == 0)
				{
					screenStack.Peek().gameObject.SetActive(true);
					screenStack.Peek().SetupSelection();
					screenStack.Peek().Resume();

					if (onComplete != null)
					{
						onComplete();
					}
				}
				else
				{
					// Otherwise each remaining screen moves to its new depth counting from the top
					// at 0; from 3 screens, after the pop the top goes to 0 and the other to 1,
					// and only the top resumes after its move.
					int i = 0;
					foreach (MenuScreen screen in screenStack)
					{
						MenuScreen screenCopy = screen;
						bool resume = i == 0;
						screen.MoveToDepth(i, delegate()
						{
							if (resume)
							{
								screenCopy.Resume();
							}
							changeCompleteDel();
						});
						i++;
					}
				}
			}, true);
		}

		return returnVal;
	}

	/// <summary>
	/// Unloads all materials and cleans up resources. MenuScreens should not be used after this without calling Load first again.
	/// </summary>
	public virtual void Cleanup()
	{
		// Screens leave with false and no callback, then UnloadScreens destroys the remaining
		// cached instances.
		while (screenStack.Count > 0)
		{
			MenuScreen screen = screenStack.Pop();
			screen.ReleaseSelection();
			screen.LeaveScreen(null, false);
		}

		UnloadScreens();
		// Frees assets no longer referenced once the screens are gone.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Adds a render queue offset component to every renderer under the given transform,
	/// skipping objects marked as excluded and highlightable objects along with their children.
	/// </summary>
	protected static void PrepareRenderQueueOffsets(Transform t)
	{
		// An excluded or Highlightable object returns early, so its whole subtree gets no offsets.
		if (t.GetComponent<ExcludeFromRenderQueueOffset>() != null || t.GetComponent<Highlightable>() != null)
		{
			return;
		}

		if (t.GetComponent<Renderer>() != null)
		{
			// The component is added only if missing, so repeated entries of the same screen don't
			// add duplicates.
			RenderQueueOffeset offset = t.GetComponent<RenderQueueOffeset>();
			if (offset == null)
			{
				t.gameObject.AddComponent<RenderQueueOffeset>();
			}
		}

		for (int i = 0; i < t.childCount; i++)
		{
			PrepareRenderQueueOffsets(t.GetChild(i));
		}
		
	}
}
