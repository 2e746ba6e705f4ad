/*
 * Builds and runs the setup room. Awake takes a random room prefab from the pool, places it under
 * this object, and wires its devices into the root Selectable's grid for either tournament or
 * normal play. The room is left inactive until EnterState shows it, moves the player there and
 * starts music and input. PrepareForExitState and then ExitState undo that work. The in-game
 * manual is opened and closed either through a screen fade (Unity manual) or directly (webview
 * manual), and both paths raise GameEvents.OnViewManual.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Events;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using Assets.Scripts.Tournaments;
using DarkTonic.MasterAudio;
using UnityEngine;
using Logger = log4net.ILog;
using Object = UnityEngine.Object;

public class SetupState : MonoBehaviour
{
	/// <summary>
	/// Pool of room prefabs; Awake picks one at random, so the room can differ from one run to the
	/// next.
	/// </summary>
	public ObjectPool RoomPrefabPool;

	/// <summary>
	/// These fields are static, so their values outlive any single SetupState instance.
	/// </summary>
	public static int LastBombBinderTOCIndex = 0;
	public static int LastBombBinderTOCPage = 0;

	/// <summary>
	/// Set in Awake and read by nearly every other method, so Awake must run before EnterState or
	/// the manual calls.
	/// </summary>
	protected GameObject roomGO;
	protected SetupRoom setupRoom;

	public InGameManual InGameManualPrefab;
	/// <summary>
	/// Created the first time the Unity manual is opened, then reused on later openings.
	/// </summary>
	protected InGameManual inGameManual;

	public WebManual WebManualPrefab;
	/// <summary>
	/// Only set in EnterState when the platform uses a webview manual outside VR; ExitState
	/// destroys it.
	/// </summary>
	public WebManual WebManual;

	public GameObject DemoInstructionsPrefab;
	protected GameObject demoInstructions;

	/// <summary>
	/// FadeQuickTime is the length of each half of a Unity manual transition: the fade to black and
	/// the fade back in.
	/// </summary>
	public float FadeInTime = 1.5f;
	public float FadeOutTime = 2f;
	public float FadeQuickTime = 0.5f;

	public BackUI BackUIPrefab;
	/// <summary>
	/// Only created by SpawnUI under touch controls, which is why every use checks it for null.
	/// </summary>
	private BackUI mBackUI;

	protected static Logger Logger = log4net.LogManager.GetLogger("State");

	public GameObject Room
	{
		get { return roomGO; }
	}

	/// <summary>
	/// Requires both progression access to freeplay and demo settings that do not hide the device;
	/// it decides whether the freeplay device and elevator switch are shown.
	/// </summary>
	public static bool ShouldAllowFreeplayDevice
	{
		get { return ProgressionManager.Instance.CanPlayFreeplay () && !DemoManager.Instance.Settings.HideFreeplayDevice; }
	}

	// Use this for initialization
	void Awake()
	{
		var randRoom = this.RoomPrefabPool.GetRandomObject ();

		roomGO = Instantiate(randRoom, Vector3.zero, Quaternion.identity);
		// The room is parented to this object with its scale reset to one, so it sits at this
		// object's origin at unit scale.
		roomGO.transform.parent = transform;
		roomGO.transform.localScale = Vector3.one;

		this.setupRoom = roomGO.GetComponent<SetupRoom>();

		// Tournament play fills the selectable grid in order, while normal play places each device
		// at its spawn point's grid coordinates.
		if (TournamentManager.Instance.IsActive) {
			this.ConfigureForTournamentPlay ();

		} else {
			this.ConfigureForNormalPlay ();
		}

		setupRoom.CombineStaticBatches();
		// The room stays hidden until EnterState activates it.
		roomGO.SetActive(false);

		MasterAudio.UnmuteEverything ();
	}

	/// <summary>
	/// Each spawn point carries a grid column and row, and its slot in Children is ChildRowLength *
	/// row + column. For example, with 5 slots per row a spawn point at column 2, row 1 lands in
	/// slot 7.
	/// </summary>
	protected void ConfigureForNormalPlay()
	{
		var spawnPoints = setupRoom.CurrentSetupSpawnPoints;

		var rootSelectable = roomGO.GetComponent<Selectable>();
		KTInputManager.Instance.RootSelectable = rootSelectable;

		// Coop mode doesn't use the tournament whiteboard.
		if (this.setupRoom.TournamentWhiteboard != null) {
			this.setupRoom.TournamentWhiteboard.gameObject.SetActive (false);
		}

		// This replaces any existing Children with 20 empty slots, 4 rows of 5, so any coordinate
		// giving an index of 20 or more would fall outside the array. Slots left unfilled stay
		// null.
		rootSelectable.Children = new Selectable[20];
		rootSelectable.ChildRowLength = 5;

		// Freeplay device
		if(ShouldAllowFreeplayDevice) {
			var freePlaySpawn = spawnPoints.FreePlay;

			setupRoom.FreeplayDevice.gameObject.SetActive(true);

			int freeplaySelectableIndex = (rootSelectable.ChildRowLength * freePlaySpawn.SelectableIndexY) + freePlaySpawn.SelectableIndexX;
			rootSelectable.Children[freeplaySelectableIndex] = setupRoom.FreeplayDevice.GetComponent<Selectable>();

			// The elevator switch is shown only in motion-control mode, and only when the freeplay
			// device is shown.
			bool motionControlMode = KTInputManager.Instance.IsMotionControlMode ();

			if (setupRoom.ElevatorSwitch != null) {
				setupRoom.ElevatorSwitch.gameObject.SetActive (motionControlMode);
			}
		} else {

			// When we don't spawn the freeplay device, we don't need to spawn the elevator switch device either,
			// because the elevator switch is only used to determine what kinds of rooms to generate in freeplay mode.
			setupRoom.FreeplayDevice.gameObject.SetActive (false);
			if (setupRoom.ElevatorSwitch != null) {
				setupRoom.ElevatorSwitch.gameObject.SetActive (false);
			}
		}

		// Bombs
		var bombsSpawn = spawnPoints.Bombs;
		int bombsSelectableIndex = (rootSelectable.ChildRowLength * bombsSpawn.SelectableIndexY) + bombsSpawn.SelectableIndexX;
		rootSelectable.Children[bombsSelectableIndex] = setupRoom.BombBinder.Selectable;
		// The bomb binder is the default selection, which SelectRootDefault in EnterState picks
		// up.
		rootSelectable.DefaultSelectableIndex = bombsSelectableIndex;

		// Mods
		bool isModManagerSupported = ProgressionManager.Instance.CanPlayFreeplay () && ModManager.Instance.ShouldShowModBrochure();

		if (isModManagerSupported)
		{
			var modSpawn = spawnPoints.Mods;
			int modSelectableIndex = (rootSelectable.ChildRowLength * modSpawn.SelectableIndexY) + modSpawn.SelectableIndexX;
			rootSelectable.Children[modSelectableIndex] = this.setupRoom.ModManagerHoldable.GetComponent<Selectable>();
		} 
		else 
		{
			this.setupRoom.ModManagerHoldable.gameObject.SetActive (false);
		}

		// Options menu
		var menuSpawn = spawnPoints.Menu;
		int menuSelectableIndex = (rootSelectable.ChildRowLength * menuSpawn.SelectableIndexY) + menuSpawn.SelectableIndexX;
		rootSelectable.Children[menuSelectableIndex] = setupRoom.MainMenu.Selectable;

		// Manual
		if(setupRoom.ManualHoldable != null)
		{
			var manualPoint = spawnPoints.Manual;
			var manualIndex = (rootSelectable.ChildRowLength * manualPoint.SelectableIndexY) + manualPoint.SelectableIndexX;
			rootSelectable.Children[manualIndex] = setupRoom.ManualHoldable.GetComponent<Selectable>();
		}

		// Additional spawn points added by mods
		if (ModManager.Instance.AreModsEnabled())
		{
			// Mod holdables take the additional spawn points in order. Once the points run out,
			// the remaining holdables are skipped rather than placed.
			var holdables = ModManager.Instance.GetSetupRoomHoldables();

			var i = 0;
			foreach (var holdable in holdables)
			{
				if (i >= spawnPoints.AdditionalSpawnPoints.Count)
				{
					break;
				}

				var spawnpoint = spawnPoints.AdditionalSpawnPoints[i];

				// Each holdable is created at its spawn point's pose. It is then parented to the
				// room, with its Selectable parent set to the room's Selectable, and it gets a
				// HoldableTarget under the spawn point.
				var instantiatedHoldable = Instantiate(holdable, spawnpoint.transform.position, spawnpoint.transform.rotation);

				instantiatedHoldable.GetComponent<Selectable>().Parent = setupRoom.GetComponent<Selectable>();
				instantiatedHoldable.transform.parent = setupRoom.transform;
				// Scale is reset after reparenting, so the room's own scale is not applied on top
				// of the holdable's.
				instantiatedHoldable.transform.localScale = Vector3.one;

				// Set up holdable target
				HoldableTarget target = instantiatedHoldable.CreateHoldableTargetWithParent(spawnpoint.transform);
				instantiatedHoldable.HoldableTarget = target;

				int selectableIndex = (rootSelectable.ChildRowLength * spawnpoint.SelectableIndexY) + spawnpoint.SelectableIndexX;
				rootSelectable.Children[selectableIndex] = instantiatedHoldable.GetComponent<Selectable>();

				i++;
			}
		}

		// The demo sign is created once and kept hidden; EnterState shows it.
		if (demoInstructions == null && DemoInstructionsPrefab != null && DemoManager.Instance.Settings.ShouldShowDemoInstruction)
		{
			demoInstructions = Instantiate (DemoInstructionsPrefab);
			demoInstructions.transform.parent = transform;
			demoInstructions.SetActive (false);
		}
	}

	/// <summary>
	/// This path keeps the existing Children array and fills the next empty slots, the start button
	/// first and then the main menu. The freeplay device, elevator switch, bomb binder and mod
	/// manager are all hidden.
	/// </summary>
	protected void ConfigureForTournamentPlay() {
		var rootSelectable = this.roomGO.GetComponent<Selectable> ();
		KTInputManager.Instance.RootSelectable = rootSelectable;

		setupRoom.FreeplayDevice.gameObject.SetActive (false);
		rootSelectable.DefaultSelectableIndex = 0;

		// Elevator switch is only used to control the generation options for Freeplay mode.
		if (setupRoom.ElevatorSwitch != null) {
			setupRoom.ElevatorSwitch.gameObject.SetActive (false);
		}

		// The bomb binder is not used for tournaments at this time.
		this.setupRoom.BombBinder.gameObject.SetActive (false);

		// The mod manager isn't supported during Tournaments.
		this.setupRoom.ModManagerHoldable.gameObject.SetActive (false);

		// Set up the unique tournament UI
		int selectableIndex = rootSelectable.GetNextEmptyChildIndex ();
		rootSelectable.Children[selectableIndex] = this.setupRoom.TournamentWhiteboard.TournamentDetailPage.StartButton;

		// Set up the restricted version of the UI team members can access
		selectableIndex = rootSelectable.GetNextEmptyChildIndex ();
		rootSelectable.Children[selectableIndex] = setupRoom.MainMenu.Selectable;
	}

	public void EnterState()
	{
		Logger.Info ("Enter SetupState");

		// Passing isImmediate false lets the player controller handle the move itself instead of
		// jumping straight to the spawn position.
		SceneManager.Instance.PlayerController.SetPosition(roomGO.GetComponent<Assets.Scripts.Room>().PlayerSpawnPosition.position, isImmediate: false);

		// Load the website for the web manual. Has to happen before anything is activated so that the API can pass events correctly.
		if (AbstractPlatformUtil.Instance.GetInGameManualType () == AbstractPlatformUtil.InGameManualTypeEnum.Webview && !AbstractPlatformUtil.Instance.IsVRMode ()) {
			this.WebManual = Instantiate (this.WebManualPrefab).GetComponent<WebManual> ();
		}

		// The room is activated before SetInitialState and the binder refresh, so those calls run
		// on active objects.
		roomGO.SetActive (true);
		roomGO.GetComponent<Assets.Scripts.Room>().SetInitialState ();

		// Make sure we see mods you haven't seen before
		this.setupRoom.BombBinder.MissionTableOfContentsPageManager.RefreshEntries ();
		this.setupRoom.BombBinder.ShowInitialPage (false);

		var rootSelectable = roomGO.GetComponent<Selectable>();

		// Hints are off while the room and input are being set up, and turned back on as the last
		// step.
		InteractionHint.Instance.DisableHints();
		KTInputManager.Instance.RootSelectable = rootSelectable;
		// The root is set before selecting its default slot, which in normal play is the bomb
		// binder.
		KTInputManager.Instance.SelectRootDefault();

		MusicManager.Instance.PlaySetupMusic();
		MusicManager.Instance.MusicController.ShouldFade = true;

		// If this is demo mode, start the finger pointing at the bomb binder.
		if (demoInstructions != null && DemoManager.Instance.Settings.ShouldShowDemoInstruction) 
		{
			// ExitState removes this handler again. Calling EnterState twice without ExitState in
			// between would subscribe it twice.
			this.setupRoom.BombBinder.GetComponent<Selectable> ().OnInteract += this.OnBombsBinderPickedUp;
			demoInstructions.SetActive (true);
		}

		// Set up holdable control listeners
		if (KTInputManager.Instance.CurrentControlType == ControlType.Touch)
		{
			ListenToHoldableInput(setupRoom.FreeplayDevice.gameObject);
			ListenToHoldableInput(setupRoom.BombBinder.gameObject);
			ListenToHoldableInput(setupRoom.MainMenu.gameObject);
			if (setupRoom.ManualHoldable != null)
			{
				ListenToHoldableInput(setupRoom.ManualHoldable.gameObject);
			}

			// SpawnUI instantiates a new BackUI each time this branch runs.
			SpawnUI ();
		}

		InteractionHint.Instance.EnableHints ();
	}

	/// <summary>
	/// Called before ExitState. It drops the current selection and fades out the back button while
	/// the room is still active.
	/// </summary>
	public void PrepareForExitState()
	{
		Logger.Info ("Preparing to exit setup state");

		KTInputManager.Instance.ClearSelection ();
		this.DisposeUI ();
	}

	public void ExitState()
	{
		Logger.Info ("Exit setup state");

		// This matches the creation in EnterState; on other platforms WebManual stays null.
		if (this.WebManual != null) {
			Object.Destroy (this.WebManual.gameObject);
		}

		setupRoom.BombBinder.ShowInitialPage(false);

		// Return the bomb binder to its original position
		var spawnPoints = setupRoom.CurrentSetupSpawnPoints;
		// The binder is put back at the Bombs spawn point's pose, so the next EnterState finds it
		// in its slot even if it was carried away.
		setupRoom.BombBinder.transform.position = spawnPoints.Bombs.transform.position;
		setupRoom.BombBinder.transform.rotation = spawnPoints.Bombs.transform.rotation;

		roomGO.SetActive (false);
		MusicManager.Instance.StopMusic ();
		KTInputManager.Instance.LetGo ();

		if (demoInstructions != null) 
		{
			demoInstructions.SetActive (false);
			this.setupRoom.BombBinder.GetComponent<Selectable> ().OnInteract -= this.OnBombsBinderPickedUp;
		}

		InteractionHint.Instance.StopHint ();
	}

	/// <summary>
	/// Returns false and does nothing while a state fade is running; otherwise it starts the change
	/// and returns true. The Unity manual turns off input and clears the root selectable, then
	/// finishes in OnEnterUnityManualFadeComplete once the screen is black. The webview manual
	/// switches at once, and None throws.
	/// </summary>
	public bool EnterInGameManual()
	{
		// Dont' start a fade sequence if we're already in the middle of one.
		if (!ScreenFaderUtil.StateChangeFader.IsFading) {

			switch (AbstractPlatformUtil.Instance.GetInGameManualType ()) {
				case AbstractPlatformUtil.InGameManualTypeEnum.Unity:
					KTInputManager.Instance.DisableInteraction ();
					KTInputManager.Instance.RootSelectable = null;

					ScreenFaderUtil.StateChangeFader.FadeToBlack (FadeQuickTime, false, OnEnterUnityManualFadeComplete);
					break;

				case AbstractPlatformUtil.InGameManualTypeEnum.Webview:
					EnterWebviewManualMode ();
					break;

				case AbstractPlatformUtil.InGameManualTypeEnum.None:
					throw new Exception("In-game manual is set to supported, but InGameManualType is not set for this platform. Should it be webview or classic Unity grid-style?");
			}

			return true;

		} else {
			SetupState.Logger.Debug ("Blocking request to enter the in-game manual because we're already in the middle of a screen fade.");
			return false;
		}
	}

	/// <summary>
	/// Mirrors EnterInGameManual. For the Unity manual, the work continues in
	/// OnExitUnityManualFadeComplete after the fade to black.
	/// </summary>
	public bool ExitInGameManual()
	{
		// Dont' start a fade sequence if we're already in the middle of one.
		if (!ScreenFaderUtil.StateChangeFader.IsFading) {

			switch (AbstractPlatformUtil.Instance.GetInGameManualType ()) {
				case AbstractPlatformUtil.InGameManualTypeEnum.Unity:
					KTInputManager.Instance.DisableInteraction ();
					KTInputManager.Instance.RootSelectable = null;

					ScreenFaderUtil.StateChangeFader.FadeToBlack (FadeQuickTime, false, OnExitUnityManualFadeComplete);
					break;

				case AbstractPlatformUtil.InGameManualTypeEnum.Webview:
					ExitWebviewManualMode ();
					break;

				case AbstractPlatformUtil.InGameManualTypeEnum.None:
					throw new Exception("In-game manual is set to supported, but InGameManualType is not set for this platform. Should it be webview or classic Unity grid-style?");
			}

			return true;

		} else {
			SetupState.Logger.Debug ("Blocking request to exit the in-game manual because we're already in the middle of a screen fade.");
			return false;
		}
	}

	/// <summary>
	/// The back button is hidden, all orientations including portrait are allowed, and the main
	/// camera is turned off while the webview covers the screen.
	/// </summary>
	private void EnterWebviewManualMode()
	{
		if (this.mBackUI != null) {
			this.mBackUI.gameObject.SetActive (false);
		}

		this.WebManual.EnterInGameManualMode ();

        Screen.autorotateToLandscapeLeft = true;
	    Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
		
		SceneManager.Instance.PlayerController.CameraRig.GetMainCamera ().enabled = false;

		// Allow other scripts to listen for specific ingame manual type events.
		if (GameEvents.OnViewManual != null) {
			GameEvents.OnViewManual (true);
		}
	}

	private void ExitWebviewManualMode()
	{
		if (this.mBackUI != null) {
			this.mBackUI.gameObject.SetActive (true);
		}

		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		// Portrait is removed from autorotation before the orientation is set back to
		// AutoRotation.
		Screen.autorotateToPortrait = false;

		// If we're going to go horizontal, force horizontal.
		if (Screen.orientation == ScreenOrientation.Portrait) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}

		// Allow rotating back to portrait.
		Screen.orientation = ScreenOrientation.AutoRotation;

	    // This re-enables the main camera turned off in EnterWebviewManualMode.
	    SceneManager.Instance.PlayerController.CameraRig.GetMainCamera ().enabled = true;

		// Allow other scripts to listen for specific ingame manual type events.
		if (GameEvents.OnViewManual != null) {
			GameEvents.OnViewManual (false);
		}
	}
	
	/// <summary>
	/// After the manual is shown, the camera rig is hidden and input enters manual mode, then
	/// interaction is re-enabled and the screen fades back in from black.
	/// </summary>
	protected void OnEnterUnityManualFadeComplete()
	{
		// First load only. Not Awake because we want the spawn location to exist first.
		if (inGameManual == null)
		{
			inGameManual = Instantiate(InGameManualPrefab).GetComponent<InGameManual>();
			inGameManual.transform.parent = transform;
			inGameManual.InteractiveManual.SelectableManager = KTInputManager.Instance.ManualSelectableManager;
			inGameManual.gameObject.SetActive(false);

			// The input manager is pointed at this manual's interactive part only once, when the
			// manual is first created.
			KTInputManager.Instance.InGameManualControls.SetInteractiveManual(inGameManual.InteractiveManual);
		}

		var inManual = true;
		inGameManual.gameObject.SetActive(inManual);
		AbstractPlatformUtil.Instance.PlayerController.CameraRig.gameObject.SetActive(!inManual);

		KTInputManager.Instance.SetManualMode(inManual, this.setupRoom.GetComponent<Selectable>(), setupRoom.ManualHoldable.ViewManualButton);

        // Allow other scripts to listen for specific ingame manual type events.
        if (GameEvents.OnViewManual != null)
        {
            GameEvents.OnViewManual(inManual);
        }

		setupRoom.ManualHoldable.Title.ImmediatelyShowText();

		KTInputManager.Instance.EnableInteraction();
		ScreenFaderUtil.StateChangeFader.FadeIn(Color.black, FadeQuickTime, false, null);
	}

	/// <summary>
	/// Assumes OnEnterUnityManualFadeComplete has already created inGameManual; otherwise the first
	/// line would hit a null reference.
	/// </summary>
	protected void OnExitUnityManualFadeComplete()
	{
		var inManual = false;
		inGameManual.gameObject.SetActive(inManual);
		AbstractPlatformUtil.Instance.PlayerController.CameraRig.gameObject.SetActive(!inManual);

		KTInputManager.Instance.SetManualMode(inManual, this.setupRoom.GetComponent<Selectable>(), setupRoom.ManualHoldable.ViewManualButton);

        // Allow other scripts to listen for specific ingame manual type events.
        if (GameEvents.OnViewManual != null)
        {
            GameEvents.OnViewManual(inManual);
        }

		KTInputManager.Instance.EnableInteraction();
		ScreenFaderUtil.StateChangeFader.FadeIn(Color.black, FadeQuickTime, false, null);
	}

	/// <summary>
	/// The back button starts hidden; HandleOnHoldComplete fades it in when a holdable is fully
	/// held.
	/// </summary>
	private void SpawnUI()
	{
		mBackUI = Instantiate(BackUIPrefab);
		mBackUI.gameObject.SetActive(false);
		mBackUI.OnBack += HandleOnBack;
	}

	private void DisposeUI()
	{
		if (mBackUI != null)
		{
			mBackUI.FadeOut();
		}
	}

	/// <summary>
	/// A back press is handled the same way as the touch controls' own back button.
	/// </summary>
	private void HandleOnBack(object sender, EventArgs e)
	{
		KTInputManager.Instance.TouchControls.HandleBackButtonPress();
	}

	/// <summary>
	/// Each object passed in must have a FloatingHoldable component. Holding it shows the back
	/// button, and letting go hides it.
	/// </summary>
	private void ListenToHoldableInput(GameObject holdable)
	{
		var controlListener = holdable.GetComponent<FloatingHoldable>();
		controlListener.OnHoldComplete += HandleOnHoldComplete;
		controlListener.OnLetGo += HandleOnLetGo;
	}

	private void HandleOnHoldComplete()
	{
		if (mBackUI != null)
		{
			mBackUI.FadeIn();
		}
	}

	private void HandleOnLetGo()
	{
		if (mBackUI != null)
		{
			mBackUI.FadeOut();
		}
	}

	/// <summary>
	/// Hides the demo sign once the binder is picked up. It always returns true.
	/// </summary>
	public bool OnBombsBinderPickedUp ()
	{
		if (demoInstructions != null) {
			demoInstructions.SetActive (false);
		}

		return true;
	}

	/// <summary>
	/// The hint starts only when the selectable manager's current parent is the room's root
	/// selectable. Motion controls are enabled only after the fade-in.
	/// </summary>
	public void OnFadeInComplete()
	{
		if (KTInputManager.Instance.RootSelectable == KTInputManager.Instance.SelectableManager.GetCurrentParent())
		{
			InteractionHint.Instance.StartHint ();
		}

		if (KTInputManager.Instance.IsMotionControlMode ()) {
			KTInputManager.Instance.SelectableManager.EnableMotionControls ();
		}
	}

}
