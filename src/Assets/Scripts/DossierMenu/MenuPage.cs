/*
 * Builds one page of the dossier menu and keeps its layout and its controller navigation in step.
 * Awake attaches a pass-through Selectable whose cancel runs OnExit. Initialize then calls
 * CreateEntries, which subclasses override to fill entryList through the Add*Entry helpers, and
 * RefreshLayout, which stacks the visible entries below Parent's entry anchor and rebuilds the
 * Selectable grid from them. Awake must have run and Parent must be set before Initialize, because
 * the helpers read Parent's prefabs and anchor and the grid is written into the Selectable. Show
 * types the title from menuTerm, and the Show*Menu handlers push other pages onto Parent.
 */
using System.Collections.Generic;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using Assets.Scripts.Services;
using Assets.Scripts.Settings;
using BombGame;
using Assets.Scripts.VR;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Assets.Scripts.DossierMenu
{
    public class MenuPage : MonoBehaviour
    {
        #region Instance data

        protected static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(MenuPage));

        public MainMenu Parent;
        /// <summary>
        /// The order of this list is both the top-to-bottom draw order and the row order of the
        /// selection grid; entries flagged IsHidden stay in the list but get neither a position nor
        /// a row.
        /// </summary>
        protected List<MenuEntry> entryList;                      // all entries of this page
        protected Selectable selectable;                          // our top-level selectable

        protected bool initialized = false;
        /// <summary>
        /// Localization term that Show puts on the parent's title text; subclasses replace it
        /// before the page is shown.
        /// </summary>
        protected string menuTerm = "Dossier/title_menu";         // default term set for menu title
        #endregion

        #region Properties
        public bool HasSingleEntry
        {
            // False both before CreateEntries has run, while the list is still null, and for pages
            // with zero or several entries.
            get { return entryList != null && entryList.Count == 1; }
        }
        #endregion

        #region Unity Lifecycle
        public virtual void Awake()
        {
            // A row length of 1 is only a starting value; SetupSelectionHierarchy resets
            // ChildRowLength to the widest visible entry.
            selectable = gameObject.AddComponent<Selectable>();
            selectable.ChildRowLength = 1;
            selectable.IsPassThrough = true;
            selectable.ShowTouchInteractionHint = false;
            // Cancelling on this page runs OnExit, so subclass overrides such as the options
            // page's save also run on cancel.
            selectable.OnCancel += OnExit;
        }
        #endregion

        #region Methods
        public virtual void Initialize()
        {
            // Entries are built before layout because RefreshLayout walks entryList; initialized
            // is set only after both have finished.
            CreateEntries();
            RefreshLayout();
            initialized = true;
        }

        public virtual void CreateEntries()
        {
            // The base page has no entries; an empty list lays out to nothing and gives the
            // Selectable a zero-length child array.
            entryList = new List<MenuEntry>();
        }

        #region Add entries helper methods
        protected MenuEntry AddEntry(string entryName, string entryTerm, Selectable.OnInteractHandler onInteract, string localizedText = null)
        {
            // The entry takes the anchor's rotation here, and its final position is set later by
            // PositionEntries; localScale is reset after parenting because assigning
            // transform.parent keeps the world transform and would leave a compensating scale.
            GameObject newEntry = Instantiate(Parent.MenuEntryPrefab, Vector3.zero, Parent.EntryAnchor.rotation);
            newEntry.name = entryName;
            newEntry.transform.parent = transform;
            newEntry.transform.localScale = Vector3.one;
            MenuEntry script = newEntry.GetComponent<MenuEntry>();
            // A null entryTerm makes SetTerm show localizedText as it is instead of looking up a
            // localization term.
            script.SetTerm(entryTerm, localizedText);
            // The page method passed in, such as ShowOptionsMenu, becomes this entry's interact
            // handler.
            script.OnInteract += onInteract;
            entryList.Add(script);
            return script;
        }

        protected MenuEntryPlusMinus AddPlusMinusEntry(string entryName, string labelTerm, string valueTerm, Selectable.OnInteractHandler onMinus, Selectable.OnInteractHandler onPlus)
        {
            GameObject newEntry = Instantiate(Parent.MenuEntryPlusMinusPrefab, Vector3.zero, Parent.EntryAnchor.rotation);
            newEntry.name = entryName;
            newEntry.transform.parent = transform;
            newEntry.transform.localScale = Vector3.one;
            MenuEntryPlusMinus script = newEntry.GetComponent<MenuEntryPlusMinus>();
            // The value text is localized only when a term is given; otherwise the prefab's own
            // text stays.
            if (!string.IsNullOrEmpty(valueTerm))
            {
                Localization.SetTerm(valueTerm, script.Value.gameObject);
            }
            // An empty label term hides the label instead of localizing it.
            if (string.IsNullOrEmpty(labelTerm) && script.Label != null)
            {
                script.Label.gameObject.SetActive(false);
            }
            else
            {
                Localization.SetTerm(labelTerm, script.Label.gameObject);
            }
            // Only the minus and plus halves get handlers, since they are what this entry's
            // GetSelectables exposes as grid cells.
            script.MinusEntry.OnInteract += onMinus;
            script.PlusEntry.OnInteract += onPlus;
            entryList.Add(script);
            return script;
        }

        protected MenuEntryCurrentProfile AddCurrentProfileEntry(string entryName, Selectable.OnInteractHandler onChangeProfile)
        {
            GameObject newEntry = Instantiate(Parent.MenuEntryCurrentProfilePrefab, Vector3.zero, Parent.EntryAnchor.rotation);
            newEntry.name = entryName;
            newEntry.transform.parent = transform;
            newEntry.transform.localScale = Vector3.one;
            MenuEntryCurrentProfile script = newEntry.GetComponent<MenuEntryCurrentProfile>();
            // Interaction goes to the inner ChangeProfileEntry, which is the Selectable this entry
            // hands to the grid.
            script.ChangeProfileEntry.OnInteract += onChangeProfile;

            entryList.Add(script);
            return script;
        }
        #endregion

        protected void RefreshLayout()
        {
            // Both steps skip IsHidden entries, so after changing IsHidden this has to run again
            // to keep positions and navigation matching.
            PositionEntries();
            SetupSelectionHierarchy();
        }

        // verticaly position all visible entries
        protected virtual void PositionEntries()
        {
            // Worked case: three plain entries at 0.025 give totalHeight 0.075, and 0.2 - 0.075 =
            // 0.125 is clamped to 0.03, so the stack starts 0.03 along the anchor's negative Y; a
            // total of 0.19 gives 0.01, and from 0.2 upward the offset is 0.
            Vector3 currentPos = Parent.EntryAnchor.position;
            // calculate total height
            float totalHeight = 0.0f;
            foreach (MenuEntry entry in entryList)
            {
                if (!entry.IsHidden)
                {
                    totalHeight += entry.GetHeight();
                }
            }
            // some pages might not be full so text fields could be scattered around too much. We push them up a bit to make it look nicer
            float maxHeight = 0.2f;     // max text height before we start moving our text up
            float maxMoveHeight = 0.03f;

            float height_backup = Mathf.Clamp(maxHeight - totalHeight, 0, maxMoveHeight);      // backup of extra height our gameobjects can be moved up
            // move it up by some amount
            currentPos -= Parent.EntryAnchor.rotation * new Vector3(0, height_backup, 0);

            foreach (MenuEntry entry in entryList)
            {
                if (!entry.IsHidden)
                {
                    float height = entry.GetHeight();
                    // Activation is reset on every layout, so an entry that was hidden and is now
                    // visible comes back.
                    entry.gameObject.SetActive(true);
                    // Half the height before and half after placing centres each entry in its
                    // slot; with 0.025 entries the centres fall 0.0125, 0.0375 and 0.0625 below
                    // the offset start.
                    currentPos -= Parent.EntryAnchor.rotation * new Vector3(0, height / 2.0f, 0);
                    entry.transform.position = currentPos;
                    currentPos -= Parent.EntryAnchor.rotation * new Vector3(0, height / 2.0f, 0);
                }
                else
                {
                    entry.gameObject.SetActive(false);
                }
            }
        }

        protected virtual void SetupSelectionHierarchy()
        {
            // figure out number of rows and columns
            int visibleEntries = 0;
            // The row width is the largest GetSelectableCount among visible entries and never less
            // than 1.
            int childRowLength = 1;
            foreach (MenuEntry entry in entryList)
            {
                if (!entry.IsHidden)
                {
                    visibleEntries++;
                    int selectableCount = entry.GetSelectableCount();
                    if (selectableCount > childRowLength)
                    {
                        childRowLength = selectableCount;
                    }
                }
            }
            selectable.ChildRowLength = childRowLength;
            // The grid is row-major with one row per visible entry, padded with nulls; a
            // plus-minus row (2) and two plain entries give width 2 and six cells: minus, plus,
            // entry, null, entry, null.
            selectable.Children = new Selectable[visibleEntries * childRowLength];

            // fill selectables
            int index = 0;
            foreach (MenuEntry entry in entryList)
            {
                if (!entry.IsHidden)
                {
                    int myChildCount = 0;
                    foreach (Selectable baby in entry.GetSelectables())
                    {
                        selectable.Children[index++] = baby;
                        ++myChildCount;
                    }
                    for (int i = 0; i < childRowLength - myChildCount; ++i)
                    {
                        selectable.Children[index++] = null;
                    }
                }
            }

            foreach (Selectable child in selectable.Children)
            {
                // Padding nulls are skipped, so only real cells get this page's Selectable as
                // their Parent.
                if (child != null)
                {
                    child.Parent = selectable;
                }
            }

            // Init runs only after Children and their Parent links are complete.
            selectable.Init();

            // now set initial selected Child to 0,0
            if (KTInputManager.Instance.IsMotionControlMode())
            {
                // Other control modes skip this step and select nothing here.
                selectable.OnDrillTo();
            }
        }

        // fade the object in
        public virtual void Show(float titleTypeDelay, bool playSound = true)
        {
            // Passing playSound false shows the page without the page-turn sound; the title is
            // then activated, localized from menuTerm and handed to TypeText with titleTypeDelay.
            if (playSound)
            {
                MasterAudio.PlaySound3DAtTransformAndForget("pageturnbinder", transform);
            }
            Parent.TitleText.gameObject.SetActive(true);
            Localization.SetTerm(menuTerm, Parent.TitleText.gameObject);
            Parent.TitleText.TypeText(titleTypeDelay);
        }

        // go back up to the game menu
        protected virtual bool OnExit()
        {
            // Title typing is cancelled before leaving, and LastSelectedChild is cleared so this
            // page keeps no remembered row; returns true.
            Parent.TitleText.Cancel();
            Parent.ExitCurrentPage();
            selectable.LastSelectedChild = null;
            return true;
        }

        // Go to options menu
        protected bool ShowOptionsMenu()
        {
            logger.InfoFormat("ShowOptionsMenu");
            // Each Show*Menu handler logs, pushes its target page onto Parent with 0.0f and
            // returns true, unlike the setting toggles in subclasses, which return false.
            Parent.PushMenuPage(MenuPageEnum.OptionsMenu, 0.0f);
            return true;
        }

        // Go to accessibility menu
        protected bool ShowAccessibilityMenu()
        {
            logger.InfoFormat("ShowAccessibilityMenu");
            Parent.PushMenuPage(MenuPageEnum.AccessibilityMenu, 0.0f);
            return true;
        }

        // Go to freeplay vetos menu
        protected bool ShowFreeplayVetosMenu()
        {
            logger.InfoFormat("ShowFreeplayVetosMenu");
            Parent.PushMenuPage(MenuPageEnum.FreeplayVetosMenu, 0.0f);
            return true;
        }

        // Go to credits menu
        protected bool ShowCreditsMenu()
        {
            logger.InfoFormat("ShowCreditsMenu");
            Parent.PushMenuPage(MenuPageEnum.CreditsMenu, 0.0f);
            return true;
        }

        // Go to demo menu
        protected bool ShowDemoMenu()
        {
            logger.InfoFormat("ShowDemoMenu");
            Parent.PushMenuPage(MenuPageEnum.DemoMenu, 0.0f);
            return true;
        }

        // Go to language selection screen
        protected bool ShowLanguageScreen()
        {
            logger.InfoFormat("ShowLanguageScreen");
            // The origin is recorded in LanguageScreen.CurrentState before switching: from the
            // title menu the menu manager swaps screens, otherwise the scene manager enters its
            // unlock state showing language select.
            if (Parent.InTitleMenu)
            {
                LanguageScreen.CurrentState = LanguageScreen.State.FromTitleMenu;
                Parent.ParentMenuManager.TransitionToScreen(MenuManager.ScreenType.LanguageScreen, MenuManager.TransitionType.Swap, null);
            }
            else
            {
                LanguageScreen.CurrentState = LanguageScreen.State.FromSetupRoom;
                SceneManager.Instance.EnterUnlockStateFromSetup(UnlockState
                    .DisplayType.LanguageSelect);
            }
            return true;
        }

        // Go to sound menu
        protected bool ShowSoundMenu()
        {
            logger.InfoFormat("ShowSoundMenu");
            Parent.PushMenuPage(MenuPageEnum.SoundMenu, 0.0f);
            return true;
        }

        // Go to graphics menu
        protected bool ShowGraphicsMenu()
        {
            logger.InfoFormat("ShowGraphicsMenu");
            Parent.PushMenuPage(MenuPageEnum.GraphicsMenu, 0.0f);
            return true;
        }

        public bool BackDelegate()
        {
            // In motion control mode Back leaves through OnExit, so subclass work such as saving
            // settings runs; other modes go through CommonMenuUtil.Back. Both paths return false.
            if (KTInputManager.Instance.IsMotionControlMode())
            {
                OnExit();
            }
            else
            {
                CommonMenuUtil.Back();
            }
            return false;
        }
        #endregion
    }
}
