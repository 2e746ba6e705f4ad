using System;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using Assets.Scripts.Rules;
using Assets.Scripts.VR;
using BombGame;
using UnityEngine;
using UnityEngine.XR;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The program started with VR requested (the default setting) and a stand-in headset: the PC
	/// platform puts the rig of the loaded XR device on the player.
	/// </summary>
	public class VRTests : IDisposable
	{
		public void Dispose()
		{
			XRDevice.SetPresent(false);
			XRSettings.LoadDeviceByName("");
			XRSettings.enabled = false;
			XRSettings.showDeviceView = true;
			NewProgram();
		}

		/// <summary>
		/// A new program picks its platform and headset wrapper again, and reads its settings; no
		/// elevator switch has set its round's room yet.
		/// </summary>
		private static void NewProgram()
		{
			PlatformTests.FreshStart();
			GameplayState.GameplayRoomPrefabOverride = null;
			foreach (Type type in new[] { typeof(AbstractPlatformUtil), typeof(AbstractVRDevice) })
			{
				type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			}
		}

		/// <summary>
		/// The stand-in headset of the device is connected, and the program starts anew.
		/// </summary>
		private static void ConnectHeadset(string deviceName)
		{
			XRDevice.SetPresent(true);
			XRSettings.LoadDeviceByName(deviceName);
			XRSettings.enabled = true;
			NewProgram();
		}

		private static SetupRoom StartWithHeadset(string deviceName)
		{
			ConnectHeadset(deviceName);
			SetupRoom room = MissionTests.StartInSetupRoom(false);
			Assert.True(AbstractPlatformUtil.Instance.IsVRMode());
			PlayerController player = AbstractPlatformUtil.Instance.PlayerController;
			Assert.Same(player.CameraRig.GetActiveCenterTransform(), player.FloatingHoldableTargetTransform.transform.parent);
			return room;
		}

		/// <summary>
		/// The binder comes up before the headset with the gamepad scheme, the one the program starts with.
		/// </summary>
		private static PlayerController HoldBinderWithGamepad(string deviceName)
		{
			SetupRoom room = StartWithHeadset(deviceName);
			FloatingHoldable binder = room.BombBinder.GetComponent<FloatingHoldable>();
			MissionTests.Interact(room.BombBinder.Selectable);
			Assert.Equal(FloatingHoldable.HoldStateEnum.Held, binder.HoldState);
			Assert.Same(binder, KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable());
			return AbstractPlatformUtil.Instance.PlayerController;
		}

		[Fact]
		public void HeadsetRigOfTheLoadedDeviceCarriesThePlayerIntoSetup()
		{
			PlayerController player = HoldBinderWithGamepad("Oculus");
			KTOVRCameraRig ovrRig = Assert.IsType<KTOVRCameraRig>(player.CameraRig);
			Assert.IsType<Assets.Scripts.VR.Oculus.KTOVRDevice>(AbstractVRDevice.Instance);
			Assert.Same(ovrRig.OVRCameraRig.centerEyeAnchor.GetComponent<Camera>(), player.GetMainCamera());
			// The Touch controllers sit on the hand anchors and are the device's tracked controllers.
			Assert.Same(ovrRig.OVRCameraRig.leftHandAnchor, ovrRig.TouchDevices[0].transform.parent);
			Assert.Same(ovrRig.OVRCameraRig.rightHandAnchor, ovrRig.TouchDevices[1].transform.parent);
			Assert.Equal(2, AbstractVRDevice.Instance.GetTrackedControllers().FindAll(c => c != null).Count);

			player = HoldBinderWithGamepad("OpenVR");
			KTSteamVRCameraRig steamRig = Assert.IsType<KTSteamVRCameraRig>(player.CameraRig);
			Assert.Same(steamRig.HeadCamera, player.GetMainCamera());
			Assert.Equal(AbstractPlatformUtil.PlatformSubtypeEnum.SteamVR, AbstractPlatformUtil.Instance.PlatformSubtype);
			Assert.Equal(2, AbstractVRDevice.Instance.GetTrackedControllers().Count);
		}

		/// <summary>
		/// The Touch controller's tip (the right one's unless another is named) goes to the target.
		/// </summary>
		private static void MoveHandTo(Component target, OVRInput.Controller hand = OVRInput.Controller.RTouch)
		{
			KTOVRCameraRig rig = (KTOVRCameraRig)AbstractPlatformUtil.Instance.PlayerController.CameraRig;
			Transform trackingSpace = rig.OVRCameraRig.rightHandAnchor.parent;
			OVRInput.SetPose(hand, trackingSpace.InverseTransformPoint(target.transform.position), Quaternion.identity);
			Headless.RunFrames(2);
		}

		/// <summary>
		/// The right Touch controller's tip goes to the target's hit area, and its trigger is pulled
		/// and let go.
		/// </summary>
		private static void PullTriggerAt(Selectable target)
		{
			MoveHandTo(target.SelectableArea);
			OVRInput.SetAxis(OVRInput.Axis1D.PrimaryIndexTrigger, OVRInput.Controller.RTouch, 1f);
			Headless.RunFrames(2);
			OVRInput.SetAxis(OVRInput.Axis1D.PrimaryIndexTrigger, OVRInput.Controller.RTouch, 0f);
			Headless.RunFrames(2);
		}

		/// <summary>
		/// The Touch controller goes to the target and its trigger is set.
		/// </summary>
		private static void SetTrigger(OVRInput.Controller hand, Component target, float value)
		{
			MoveHandTo(target, hand);
			OVRInput.SetAxis(OVRInput.Axis1D.PrimaryIndexTrigger, hand, value);
			Headless.RunFrames(2);
		}

		/// <summary>
		/// A first start with the headset: the VR overview's button, pressed with the pad, leads to the
		/// lock code. There the right Touch controller takes over from the gamepad and enters the code
		/// by hand, and with the motion scheme the game goes on to the setup room, where the trigger
		/// hangs the binder on the hand until it is let go.
		/// </summary>
		[Fact]
		public void FirstStartThroughTheVROverviewTheTouchControllerEntersTheCodeAndPicksUpTheBinder()
		{
			ConnectHeadset("Oculus");
			MenuTests menu = new MenuTests();
			menu.StartToTitle();
			menu.Press(menu.actions.Select);
			LearnMoreScreenVR overview = menu.WaitForScreen<LearnMoreScreenVR>();
			Assert.Equal("Next", overview.NextButtonText.text);
			menu.Choose(overview.NextButton.GetComponent<Selectable>());
			Assert.True(ProgressionManager.Instance.HasWatchedGameOverview());

			VerificationScreen verification = menu.WaitForScreen<VerificationScreen>();
			MoveHandTo(verification.GetComponent<Selectable>().Children[0]);
			Assert.Equal(ControlType.Gamepad, KTInputManager.Instance.CurrentControlType);
			MenuTests.EnterCode(verification, RuleManager.Instance.CurrentRules.ManualMetaData.LockCode, PullTriggerAt);
			Assert.Equal(ControlType.Motion, KTInputManager.Instance.CurrentControlType);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance.CurrentState == SceneManager.State.Setup, 20f));
			Assert.True(ProgressionManager.Instance.HasUnlockedCurrentBombClass());
			Headless.RunFrames(2);

			SetupRoom room = UnityEngine.Object.FindObjectOfType<SetupRoom>();
			Rigidbody hand = ((KTOVRCameraRig)AbstractPlatformUtil.Instance.PlayerController.CameraRig).TouchDevices[1].GetComponent<Rigidbody>();
			SetTrigger(OVRInput.Controller.RTouch, room.BombBinder, 1f);
			Assert.Same(hand, room.BombBinder.GetComponent<FixedJoint>().connectedBody);

			SetTrigger(OVRInput.Controller.RTouch, room.BombBinder, 0f);
			Assert.Null(room.BombBinder.GetComponent<FixedJoint>());

			// Once the room has faded in, the tip at a binder entry presses it: the mission's page opens.
			Assert.True(Headless.RunUntil(() => !ScreenFaderUtil.StateChangeFader.IsFading, 5f));
			int tocIndex, pageIndex;
			MissionTableOfContentsMissionEntry entry;
			Assert.True(room.BombBinder.MissionTableOfContentsPageManager.FindMissionInBinder("firsttime", out tocIndex, out pageIndex, out entry));
			PullTriggerAt(entry.Selectable);
			Assert.True(room.BombBinder.MissionDetailPage.gameObject.activeSelf);
		}

		/// <summary>
		/// A first start with the headset, the pad leading up to the controls tutorial's intro: the
		/// right Touch controller's trigger at Continue makes the motion scheme current and opens the
		/// motion-controls tutorial, which the two hands play to its end. The left hand takes the
		/// first bomb, the right tip cuts its third wire; the left hand lets it go and takes the second
		/// bomb, the right tip presses its button, and the left hand turns it over and lets it go.
		/// </summary>
		[Fact]
		public void MotionControlsTutorialIsPlayedByHand()
		{
			ConnectHeadset("Oculus");
			MenuTests menu = new MenuTests();
			menu.StartToTitle();
			menu.Press(menu.actions.Select);
			menu.Choose(menu.WaitForScreen<LearnMoreScreenVR>().NextButton.GetComponent<Selectable>());
			MenuTests.EnterCode(menu.WaitForScreen<VerificationScreen>(), RuleManager.Instance.CurrentRules.ManualMetaData.LockCode, menu.Choose);
			PullTriggerAt(menu.WaitForScreen<ControlsTutorialIntro>().ContinueButton);
			Assert.Equal(ControlType.Motion, KTInputManager.Instance.CurrentControlType);

			MotionControlsTutorialScreen tutorial = menu.WaitForScreen<MotionControlsTutorialScreen>();
			Assert.True(Headless.RunUntil(() => tutorial.CurrentState == ControlsTutorialScreen.State.SelectBomb, 5f));
			Headless.RunFrames(2);
			SetTrigger(OVRInput.Controller.LTouch, tutorial.Bomb1, 1f);
			Assert.Equal(ControlsTutorialScreen.State.CutWire, tutorial.CurrentState);
			PullTriggerAt(tutorial.Bomb1.GetComponentInChildren<TutorialWireSetComponent>().wires[2].GetComponent<Selectable>());
			Assert.Equal(ControlsTutorialScreen.State.SelectNewBombA, tutorial.CurrentState);
			SetTrigger(OVRInput.Controller.LTouch, tutorial.Bomb1, 0f);
			Assert.Equal(ControlsTutorialScreen.State.SelectNewBombB, tutorial.CurrentState);

			SetTrigger(OVRInput.Controller.LTouch, tutorial.Bomb2, 1f);
			Assert.Equal(ControlsTutorialScreen.State.PressButton, tutorial.CurrentState);
			PullTriggerAt(tutorial.Bomb2.GetComponentInChildren<TutorialButtonComponent>().button.GetComponent<Selectable>());
			Assert.Equal(ControlsTutorialScreen.State.Rotate, tutorial.CurrentState);
			Transform trackingSpace = ((KTOVRCameraRig)AbstractPlatformUtil.Instance.PlayerController.CameraRig).OVRCameraRig.leftHandAnchor.parent;
			OVRInput.SetPose(OVRInput.Controller.LTouch, trackingSpace.InverseTransformPoint(tutorial.Bomb2.transform.position), Quaternion.Euler(0f, 0f, 60f));
			Headless.RunFrames(2);
			Assert.Equal(ControlsTutorialScreen.State.Rotate, tutorial.CurrentState);
			OVRInput.SetPose(OVRInput.Controller.LTouch, trackingSpace.InverseTransformPoint(tutorial.Bomb2.transform.position), Quaternion.Euler(0f, 0f, 180f));
			Headless.RunFrames(2);
			Assert.Equal(ControlsTutorialScreen.State.DeselectAndFinish, tutorial.CurrentState);
			SetTrigger(OVRInput.Controller.LTouch, tutorial.Bomb2, 0f);

			PullTriggerAt(menu.WaitForScreen<ControlsTutorialComplete>().ContinueButton);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance.CurrentState == SceneManager.State.Setup, 10f));
			Assert.True(ProgressionManager.Instance.HasCompletedControlsTutorial());
		}

		/// <summary>
		/// With the trigger pulled as the program starts, the hands take over at the title, before the
		/// setup room is built: beside the freeplay device stands the elevator switch. The trigger at
		/// the switch turns it on and lights its LED, and at the device's Start it starts the freeplay
		/// round in the elevator room, with its emergency light and its dossier, which opens on the
		/// gameplay page. There the left hand holds the bomb while the right hand's tip taps a button.
		/// </summary>
		[Fact]
		public void ElevatorSwitchTurnedOnByHandPutsTheFreeplayRoundInTheElevator()
		{
			Headless.Reset();
			Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory().FullName;
			ConnectHeadset("Oculus");
			OVRInput.SetAxis(OVRInput.Axis1D.PrimaryIndexTrigger, OVRInput.Controller.RTouch, 1f);
			SetupRoom room = MissionTests.ContinueToSetupRoom(true);
			OVRInput.SetAxis(OVRInput.Axis1D.PrimaryIndexTrigger, OVRInput.Controller.RTouch, 0f);
			// The player is carried to the room's spawn point; the hand reaches out once it stands there
			// and the room has faded in.
			Assert.True(Headless.RunUntil(() => !LeanTween.isTweening(AbstractPlatformUtil.Instance.PlayerController.gameObject) && !ScreenFaderUtil.StateChangeFader.IsFading, 5f));
			Assert.Equal(ControlType.Motion, KTInputManager.Instance.CurrentControlType);
			ElevatorSwitch elevatorSwitch = room.ElevatorSwitch;
			Assert.True(elevatorSwitch.gameObject.activeInHierarchy);
			Assert.False(elevatorSwitch.LEDOn.activeSelf);

			PullTriggerAt(elevatorSwitch.Switch.GetComponent<Selectable>());
			Assert.True(elevatorSwitch.On());
			Assert.True(elevatorSwitch.LEDOn.activeSelf);
			Assert.False(elevatorSwitch.LEDOff.activeSelf);

			GameplayState.BombSeedToUse = 1;
			PullTriggerAt(room.FreeplayDevice.StartButton);
			Bomb bomb = MissionTests.WaitForBomb();
			ElevatorRoom elevator = UnityEngine.Object.FindObjectOfType<ElevatorRoom>();

			// With the lights on, the left hand takes the bomb and the right hand's tip taps the big
			// button: a tap solves it where the rules say press, else it strikes.
			ButtonComponent module = (ButtonComponent)bomb.BombComponents.Find(component => component is ButtonComponent);
			Selectable button = module.button.GetComponent<Selectable>();
			Assert.True(Headless.RunUntil(() => button.SelectableArea != null && button.SelectableArea.IsActive, 10f));
			SetTrigger(OVRInput.Controller.LTouch, bomb, 1f);
			Rigidbody leftHand = ((KTOVRCameraRig)AbstractPlatformUtil.Instance.PlayerController.CameraRig).TouchDevices[0].GetComponent<Rigidbody>();
			Assert.Same(leftHand, bomb.GetComponent<FixedJoint>().connectedBody);
			bool tap = Rule.GetFirstRuleMet(RuleManager.Instance.ButtonRuleSet.RuleList, module).Solution == ButtonSolutions.Press;
			PullTriggerAt(button);
			Assert.Equal(tap, module.IsSolved);
			Assert.Equal(tap ? 0 : 1, bomb.NumStrikes);
			Assert.Same(leftHand, bomb.GetComponent<FixedJoint>().connectedBody);
			Assert.NotNull(elevator);
			Assert.NotNull(elevator.EmergencyLight);
			MissionTests.Interact(elevator.MainMenu.Selectable);
			Assert.True(elevator.MainMenu.GameplayMenuPage.gameObject.activeSelf);
		}

		/// <summary>
		/// With the second screen set to mirror the headset on the graphics page, the mirror overlay
		/// shows the bomb's timer during a round, unless the demo settings hide it.
		/// </summary>
		[Fact]
		public void MirrorOverlayShowsTheBombTimerDuringARound()
		{
			SetupRoom room = StartWithHeadset("Oculus");
			MainMenu dossier = room.MainMenu;
			MissionTests.Interact(dossier.Selectable);
			MissionTests.Interact(MenuTests.Entry(dossier.SetupMenuPage, "Options"));
			MissionTests.Interact(MenuTests.Entry(dossier.OptionsMenuPage, "Graphics"));
			MissionTests.Interact(dossier.GraphicsMenuPage.transform.Find("SecondScreenMode").GetComponent<MenuEntryPlusMinus>().PlusEntry);
			MissionTests.Interact(MenuTests.Entry(dossier.GraphicsMenuPage, "Apply"));
			MissionTests.Interact(MenuTests.Entry(dossier.GraphicsMenuPage, "Back"));
			MissionTests.Interact(MenuTests.Entry(dossier.OptionsMenuPage, "Back"));
			KTInputManager.Instance.SelectableManager.HandleCancel();

			MissionTests.Interact(room.BombBinder.Selectable);
			int tocIndex, pageIndex;
			MissionTableOfContentsMissionEntry entry;
			Assert.True(room.BombBinder.MissionTableOfContentsPageManager.FindMissionInBinder("firsttime", out tocIndex, out pageIndex, out entry));
			MissionTests.Interact(entry.Selectable);
			MissionTests.Interact(room.BombBinder.MissionDetailPage.StartButton);
			Bomb bomb = MissionTests.WaitForBomb();
			Headless.RunFrames(2);

			Transform timer = AbstractPlatformUtil.Instance.PlayerController.CameraRig.GetMirroredDisplayOverlay().transform.Find("BombTimer/Display");
			Assert.True(timer.gameObject.activeSelf);
			Assert.Equal(bomb.GetTimer().text.text, timer.GetComponent<TMPro.TextMeshPro>().text);
			DemoManager.Instance.Settings.HideTimerInMirrorOverlay = true;
			Headless.RunFrames(1);
			Assert.False(timer.gameObject.activeSelf);
		}
	}
}
