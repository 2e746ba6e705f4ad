/*
 * Controls a holdable dossier: picking it up swings its cover open and shows a menu page, and
 * letting go swings it shut and hides the pages. Awake instantiates every page prefab, parents it
 * under this object and initializes it. Pages are kept on a stack: PushMenuPage maps an enum value
 * to a page and AddMenuPage shows it on top, while ExitCurrentPage pops back to the page below.
 * The first page on the stack becomes the only selectable child of the dossier. Each later page is
 * hung under the entry last selected on the page beneath it.
 */
using Assets.Scripts;
using Assets.Scripts.DossierMenu;
using Assets.Scripts.Input;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Euler angles for the Cover's local rotation when shut and when open; the cover tweens move
    /// between them.
    /// </summary>
    public Vector3 ClosedRotation = new Vector3(0, 0, 185);
    public Vector3 OpenRotation = new Vector3(0, 0, 350);
    /// <summary>
    /// Seconds for each cover tween; also passed as titleTypeDelay when a page is pushed on pickup.
    /// </summary>
    public float CoverOpenTime = 0.3F;
    public TypewrittenText TitleText;
    public GameObject[] ObjectsToDisableOnClose;
    public GameObject Cover;

    /// <summary>
    /// Tracks whether the cover is open or opening; OpenCover and CloseCover return early when it
    /// already has the wanted value.
    /// </summary>
    protected bool isOpen = false;

    public Selectable Selectable
    {
        get;
        protected set;
    }

    public FloatingHoldable FloatingHoldable
    {
        get;
        protected set;
    }

    public GameObject MenuEntryPrefab;
    public GameObject MenuEntryPlusMinusPrefab;
    public GameObject MenuEntryCurrentProfilePrefab;


    public Transform EntryAnchor;
    public CrosshairOccluder FrontPageOccluder;

    public SetupMenuPage SetupMenuPagePrefab;
    public GameplayMenuPage GameplayMenuPagePrefab;
    public OptionsMenuPage OptionsMenuPagePrefab;
    public DemoMenuPage DemoMenuPagePrefab;
    public CreditsMenuPage CreditsMenuPagePrefab;
    public SoundMenuPage SoundMenuPagePrefab;
    public GraphicsMenuPage GraphicsMenuPagePrefab;
    public AccessibilityMenuPage AccessibilityMenuPagePrefab;
    public FreeplayVetosMenuPage FreeplayVetosMenuPagePrefab;

    public SetupMenuPage SetupMenuPage { get; protected set; }
    public GameplayMenuPage GameplayMenuPage { get; protected set; }
    public OptionsMenuPage OptionsMenuPage { get; protected set; }
    public DemoMenuPage DemoMenuPage { get; protected set; }
    public CreditsMenuPage CreditsMenuPage { get; protected set; }
    public SoundMenuPage SoundMenuPage { get; protected set; }
    public GraphicsMenuPage GraphicsMenuPage { get; protected set; }
    public AccessibilityMenuPage AccessibilityMenuPage { get; protected set; }
    public FreeplayVetosMenuPage FreeplayVetosMenuPage { get; protected set; }

    /// <summary>
    /// Page pushed when the dossier is picked up with a reset or empty stack.
    /// </summary>
    public MenuPageEnum PageToShowOnPickup;

    [NonSerialized]
    public MenuManager ParentMenuManager;
    public bool InTitleMenu;

    /// <summary>
    /// All instantiated pages, so they can be hidden together; DemoMenuPage is included only when
    /// it was created.
    /// </summary>
    protected List<MenuPage> menuPages;
    protected MenuPage currentPage;
    /// <summary>
    /// Navigation history: the top is the visible page, and the bottom is the root wired into the
    /// selection hierarchy.
    /// </summary>
    protected Stack<MenuPage> pageStack = new Stack<MenuPage>();

    protected static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(MainMenu));

    /// <summary>
    /// Subscribes to let-go and reset so the cover closes on either, then builds the pages and ends
    /// with the cover shut and every page hidden.
    /// </summary>
    public void Awake()
    {
        FloatingHoldable = GetComponent<FloatingHoldable>();
        FloatingHoldable.OnLetGo += CloseCover;
        FloatingHoldable.OnReset += CloseCoverImmediately;

        Selectable = GetComponent<Selectable>();

        // Instantiate all menu pages
        menuPages = new List<MenuPage>();

        // Each page is cloned from its prefab at the world origin and re-parented in the loop
        // below.
        SetupMenuPage = Instantiate(SetupMenuPagePrefab, Vector3.zero, Quaternion.identity);
        menuPages.Add(SetupMenuPage);

        GameplayMenuPage = Instantiate(GameplayMenuPagePrefab, Vector3.zero, Quaternion.identity);
        menuPages.Add(GameplayMenuPage);

        OptionsMenuPage = Instantiate(OptionsMenuPagePrefab, Vector3.zero, Quaternion.identity);
        menuPages.Add(OptionsMenuPage);

        CreditsMenuPage = Instantiate(CreditsMenuPagePrefab, Vector3.zero, Quaternion.identity);
        menuPages.Add(CreditsMenuPage);

        SoundMenuPage = Instantiate(SoundMenuPagePrefab, Vector3.zero, Quaternion.identity);
        menuPages.Add(SoundMenuPage);

        GraphicsMenuPage = Instantiate(GraphicsMenuPagePrefab, Vector3.zero, Quaternion.identity);
        menuPages.Add(GraphicsMenuPage);

        AccessibilityMenuPage = Instantiate(AccessibilityMenuPagePrefab, Vector3.zero, Quaternion.identity);
        menuPages.Add(AccessibilityMenuPage);

        FreeplayVetosMenuPage = Instantiate(FreeplayVetosMenuPagePrefab, Vector3.zero, Quaternion.identity);
        menuPages.Add(FreeplayVetosMenuPage);

        // Only create the demo settings menu if the demo settings request it.
        if (DemoManager.Instance.Settings.ShowDemoSettingsMenu)
        {
            // DemoMenuPage stays null when the demo settings do not ask for it.
            DemoMenuPage = Instantiate(DemoMenuPagePrefab, Vector3.zero, Quaternion.identity);
            menuPages.Add(DemoMenuPage);
        }

        // Initialize each one and set them as children of the MainMenu
        foreach (MenuPage menuPage in menuPages)
        {
            // After re-parenting, scale, position and rotation are reset so that each page sits
            // exactly on the menu.
            menuPage.transform.parent = transform;
            menuPage.transform.localScale = Vector3.one;
            menuPage.transform.localPosition = Vector3.zero;
            menuPage.transform.localRotation = Quaternion.identity;
            // Parent is assigned before Initialize, so each page can already reach this menu while
            // it initializes.
            menuPage.Parent = this;

            menuPage.Initialize();
        }

        GetComponent<Selectable>().OnInteract += PickUp;

        // Starts shut without animation, so no tween runs during setup.
        CloseCoverImmediately();
        HideAllPages();
    }

    /// <summary>
    /// Snaps the cover shut without a tween and without hiding pages; used at start-up and on a
    /// FloatingHoldable reset.
    /// </summary>
    public void CloseCoverImmediately()
    {
        isOpen = false;
        Cover.transform.localRotation = Quaternion.Euler(ClosedRotation);
    }

    void OnDestroy()
    {
        GetComponent<Selectable>().OnInteract -= PickUp;
        FloatingHoldable.OnLetGo -= CloseCover;
    }

    protected bool PickUp()
    {
        OpenCover();
        return true;
    }

    /// <summary>
    /// Any tween still running on the cover, such as a half-finished close, is cancelled first so
    /// it does not compete with the opening rotation.
    /// </summary>
    protected void OpenCover()
    {
        if (isOpen)
        {
            return;
        }

        LeanTween.cancel(Cover);
        LeanTween.rotateLocal(Cover, OpenRotation, CoverOpenTime).setEase(LeanTweenType.easeOutCubic);

        isOpen = true;

        FrontPageOccluder.gameObject.SetActive(true);

        ShowGameObjects();
        // Outside motion-control mode, the stack is rebuilt from PageToShowOnPickup on every
        // pickup. In motion-control mode, the previous page is kept and simply reactivated.
        if (ShouldResetContentsOnClose())
        {
            ClearMenuStack();
            PushMenuPage(PageToShowOnPickup, CoverOpenTime);
        }
        else
        {
            if (currentPage != null)
            {
                //If the cover is closed, currentPage won't be null.
                //Do this because the page may not show if we are mid-swap in PushMenuPage.
                TitleText.gameObject.SetActive(true);
                currentPage.gameObject.SetActive(true);
            }
            else
            {
                // Nothing has been pushed yet, so the pickup page is shown as in the reset path.
                PushMenuPage(PageToShowOnPickup, CoverOpenTime);
            }
        }
    }

    /// <summary>
    /// isOpen is cleared at once, so a pickup during the closing tween reopens the cover
    /// immediately; the pages are hidden only when the tween completes.
    /// </summary>
    protected void CloseCover()
    {
        if (!isOpen)
        {
            return;
        }

        LeanTween.rotateLocal(Cover, ClosedRotation, CoverOpenTime).setEase(LeanTweenType.easeInCubic).setOnComplete(HideAllPages);

        isOpen = false;

        FrontPageOccluder.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the title, the extra objects and every page, but leaves pageStack and currentPage
    /// untouched so a motion-control pickup can restore them.
    /// </summary>
    protected void HideAllPages()
    {
        TitleText.gameObject.SetActive(false);

        HideGameObjects();
        foreach (MenuPage page in menuPages)
        {
            page.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// A null array is skipped, and so is each null slot.
    /// </summary>
    protected void HideGameObjects()
    {
        if (ObjectsToDisableOnClose != null)
        {
            for (int i = 0; i < ObjectsToDisableOnClose.Length; i++)
            {
                if (ObjectsToDisableOnClose[i] != null)
                {
                    ObjectsToDisableOnClose[i].SetActive(false);
                }
            }
        }
    }
    protected void ShowGameObjects()
    {
        if (ObjectsToDisableOnClose != null)
        {
            for (int i = 0; i < ObjectsToDisableOnClose.Length; i++)
            {
                if (ObjectsToDisableOnClose[i] != null)
                {
                    ObjectsToDisableOnClose[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// True except in motion-control mode.
    /// </summary>
    protected bool ShouldResetContentsOnClose()
    {
        return !KTInputManager.Instance.IsMotionControlMode();
    }

    /// <summary>
    /// Enum values without a case do nothing.
    /// </summary>
    public void PushMenuPage(MenuPageEnum page, float titleTypeDelay)
    {
        switch (page)
        {
            case MenuPageEnum.SetupMenu:
                AddMenuPage(SetupMenuPage, titleTypeDelay);
                break;
            case MenuPageEnum.GameplayMenu:
                AddMenuPage(GameplayMenuPage, titleTypeDelay);
                break;
            case MenuPageEnum.OptionsMenu:
                AddMenuPage(OptionsMenuPage, titleTypeDelay);
                break;
            case MenuPageEnum.CreditsMenu:
                AddMenuPage(CreditsMenuPage, titleTypeDelay);
                break;
            case MenuPageEnum.DemoMenu:
                AddMenuPage(DemoMenuPage, titleTypeDelay);
                break;
            case MenuPageEnum.SoundMenu:
                AddMenuPage(SoundMenuPage, titleTypeDelay);
                break;
            case MenuPageEnum.AccessibilityMenu:
                AddMenuPage(AccessibilityMenuPage, titleTypeDelay);
                break;
            case MenuPageEnum.FreeplayVetosMenu:
                AddMenuPage(FreeplayVetosMenuPage, titleTypeDelay);
                break;
            case MenuPageEnum.GraphicsMenu:
                AddMenuPage(GraphicsMenuPage, titleTypeDelay);
                break;
        }
    }

    /// <summary>
    /// Returns false for any enum value without a case.
    /// </summary>
    public bool HasSingleEntry(MenuPageEnum page)
    {
        switch (page)
        {
            case MenuPageEnum.SetupMenu:
                return SetupMenuPage.HasSingleEntry;
            case MenuPageEnum.GameplayMenu:
                return GameplayMenuPage.HasSingleEntry;
            case MenuPageEnum.OptionsMenu:
                return OptionsMenuPage.HasSingleEntry;
            case MenuPageEnum.CreditsMenu:
                return CreditsMenuPage.HasSingleEntry;
            case MenuPageEnum.DemoMenu:
                return DemoMenuPage.HasSingleEntry;
            case MenuPageEnum.SoundMenu:
                return SoundMenuPage.HasSingleEntry;
            case MenuPageEnum.AccessibilityMenu:
                return AccessibilityMenuPage.HasSingleEntry;
            case MenuPageEnum.FreeplayVetosMenu:
                return FreeplayVetosMenuPage.HasSingleEntry;
            case MenuPageEnum.GraphicsMenu:
                return GraphicsMenuPage.HasSingleEntry;
            default:
                return false;
        }
    }

    /// <summary>
    /// This code clears the page stack and deactivates all pages without invoking an OnExit callback on any pages.
    /// This is intended to unload the state of the menu so that when the menu is reopened, it'll show the main menu.
    /// 
    /// This will prevent issues such as having an OptionsMenu show up with no exit option along with the Main Menu, when
    /// the exit callback is called from KTInputManager after the menu is closed via motion controls
    /// </summary>
    public void ClearMenuStack()
    {
        foreach (MenuPage page in menuPages)
        {
            page.gameObject.SetActive(false);
        }

        // currentPage still points at the old page; OpenCover pushes a fresh page right after
        // calling this.
        pageStack.Clear();
    }

    /// <summary>
    /// Pops only when more than one page is stacked, so the root page is never exited here. The
    /// page below is re-shown with no title delay.
    /// </summary>
    public void ExitCurrentPage()
    {
        if (pageStack.Count > 1)
        {
            MenuPage exitingPage = pageStack.Pop();
            exitingPage.gameObject.SetActive(false);
            if (pageStack.Count > 0)
            {
                currentPage = pageStack.Peek();
                currentPage.gameObject.SetActive(true);
                currentPage.Show(0, true);
            }
        }
    }

    /// <summary>
    /// Deactivates every page so only the new one is visible, then pushes and shows it. It then
    /// links selection: the first page becomes the root of the dossier's selectable, and any later
    /// page's selectable is parented to the entry last selected on the page below it.
    /// </summary>
    protected void AddMenuPage(MenuPage newMenuPage, float titleTypeDelay = 0)
    {
        //Disable all pages
        foreach (MenuPage tempMenuPage in menuPages)
        {
            tempMenuPage.gameObject.SetActive(false);
        }

        MenuPage oldMenuPage = null;

        if (pageStack.Count > 0)
        {
            oldMenuPage = pageStack.Peek();
        }

        pageStack.Push(newMenuPage);
        newMenuPage.gameObject.SetActive(true);
        newMenuPage.Show(titleTypeDelay, true);
        currentPage = newMenuPage;

        if (pageStack.Count == 1)
        {
            SetupSelectionHierarchy();
        }

        if (oldMenuPage != null)
        {
            newMenuPage.GetComponent<Selectable>().Parent = oldMenuPage.GetComponent<Selectable>().LastSelectedChild;
        }
    }

    /// <summary>
    /// Replaces the dossier's children with a single slot holding the top page's selectable, points
    /// that child back at the dossier and calls Init. AddMenuPage calls this only when the stack
    /// holds exactly one page, so Peek never sees an empty stack there.
    /// </summary>
    protected void SetupSelectionHierarchy()
    {
        MenuPage topmostPage = pageStack.Peek();

        if (topmostPage != null)
        {
            Selectable.Children = new Selectable[1];
            Selectable.Children[0] = topmostPage.GetComponent<Selectable>();

            foreach (Selectable child in Selectable.Children)
            {
                child.Parent = Selectable;
            }

            Selectable.Init();
        }
    }
}
