/*
 * Builds a dossier menu from a prefab at the spawn point and makes it the only selectable child of
 * this screen. EnterScreen lays the dossier out in one of two ways. In ControlsTutorialScreen mode
 * it moves the base to the controls layout. Otherwise it sets the ambient light and the hold
 * target's animation index. Once selection is active, Update pops the screen as soon as no
 * floating holdable is held and records that the dossier was put down. ReleaseSelection reads that
 * flag. Awake must run before EnterScreen, because MainMenu is created there.
 */
using System;
using Assets.Scripts.DossierMenu;
using Assets.Scripts.Platform;
using UnityEngine;

public class DossierTitleMenuScreen : MenuScreen
{
	public enum DossierMode
	{
		MenuManager,
		ControlsTutorialScreen
	}

	public MainMenu DossierMenuPrefab;
	public HoldableSpawnPoint DossierSpawn;
	public Color AmbientLight;
	public GameObject Light;
	public UnityEngine.Transform BaseTrans;
	public UnityEngine.Transform ControlsScreenTransform;
	[HideInInspector]
	public DossierTitleMenuScreen.DossierMode Mode;
	protected bool justPutDownDossier;

	public MainMenu MainMenu
	{
		get;
		protected set;
	}

	protected override void Awake()
	{
		base.Awake();
		this.MainMenu = UnityEngine.Object.Instantiate<MainMenu>(this.DossierMenuPrefab, this.DossierSpawn.transform.position, this.DossierSpawn.transform.rotation);
		// Links the dossier's selectable to this screen's selectable so navigation can move up
		// from the dossier to this screen.
		this.MainMenu.Selectable.Parent = base.GetComponent<Selectable>();
		this.MainMenu.transform.parent = this.BaseTrans;
		this.MainMenu.transform.localScale = UnityEngine.Vector3.one;
		// Opens on the setup page, the dossier's top page.
		this.MainMenu.PageToShowOnPickup = MenuPageEnum.SetupMenu;
		this.MainMenu.InTitleMenu = true;
		// Set again in EnterScreen, so the menu uses whichever manager is current when the screen
		// opens.
		this.MainMenu.ParentMenuManager = this.ParentMenuManager;
		MenuAnimateInLocalScaleDefaultEase menuAnimateInLocalScaleDefaultEase = this.MainMenu.gameObject.AddComponent<MenuAnimateInLocalScaleDefaultEase>();
		menuAnimateInLocalScaleDefaultEase.TweenType = LeanTweenType.easeInQuad;
		menuAnimateInLocalScaleDefaultEase.WaitForComplete = false;
		MenuAnimateOutLocalScaleDefaultEase menuAnimateOutLocalScaleDefaultEase = this.MainMenu.gameObject.AddComponent<MenuAnimateOutLocalScaleDefaultEase>();
		menuAnimateOutLocalScaleDefaultEase.TweenType = LeanTweenType.easeOutQuad;
		// Replaces any existing children, so input navigation from this screen reaches only the
		// dossier.
		base.GetComponent<Selectable>().Children = new Selectable[]
		{
			this.MainMenu.Selectable
		};
	}

	public override void EnterScreen(Action onComplete)
	{
		this.MainMenu.ParentMenuManager = this.ParentMenuManager;
		if (this.Mode == DossierTitleMenuScreen.DossierMode.ControlsTutorialScreen)
		{
			// Copies only local position, scale and rotation, so the base keeps its own parent
			// while taking the controls-screen layout.
			this.BaseTrans.localPosition = this.ControlsScreenTransform.localPosition;
			this.BaseTrans.localScale = this.ControlsScreenTransform.localScale;
			this.BaseTrans.localRotation = this.ControlsScreenTransform.localRotation;
		}
		else
		{
			RenderSettings.ambientLight = this.AmbientLight;
			this.DossierSpawn.HoldableTarget.AnimationIndex = -2;
		}
		this.MainMenu.FloatingHoldable.Initialize();
		this.MainMenu.FloatingHoldable.HoldableTarget = this.DossierSpawn.HoldableTarget;
		// The light is on in MenuManager mode and off on the controls tutorial screen.
		this.Light.SetActive(this.Mode != DossierTitleMenuScreen.DossierMode.ControlsTutorialScreen);
		base.EnterScreen(onComplete);
	}

	public override void SetupSelection()
	{
		base.SetupSelection();
		KTInputManager.Instance.RootSelectable = base.GetComponent<Selectable>();
		KTInputManager.Instance.SelectRootDefault();
		// Interacts with the default selection straight away, without waiting for player input.
		KTInputManager.Instance.SelectableManager.HandleInteract();
	}

	protected override void Update()
	{
		base.Update();
		if (!this.selectionActive)
		{
			return;
		}
		// Losing the held holdable is the exit signal: the screen pops itself and flags the
		// put-down for ReleaseSelection.
		if (KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable() == null)
		{
			this.justPutDownDossier = true;
			this.ParentMenuManager.PopScreen(null);
		}
		else if (AbstractPlatformUtil.Instance.AllowMenuHotkey() && KTInputManager.Instance.MenuHotkeyDown())
		{
			KTInputManager.Instance.HandleCancel();
		}
	}

	public override void ReleaseSelection()
	{
		base.ReleaseSelection();
		KTInputManager.Instance.LetGo();
		KTInputManager.Instance.RootSelectable = null;
		// The camera animation target is reset unless this is the tutorial screen and the dossier
		// was just put down.
		if (this.Mode != DossierTitleMenuScreen.DossierMode.ControlsTutorialScreen || !this.justPutDownDossier)
		{
			SceneManager.Instance.UnlockState.SetCameraAnimationTarget(-1);
		}
	}
}
