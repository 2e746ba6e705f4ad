using System;
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using Assets.Scripts.Rules;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The game starts as the program does (preloading scene, which sets up KTInputManager and the
	/// player); DefuseBot then presses its virtual gamepad, and the selection, interaction and held
	/// object follow. The input is given a small grid of Selectables. The mouse plays from the setup
	/// room through a round.
	/// </summary>
	public class InputTests
	{
		private static DefuseBot StartGameWithBot()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
			Assert.True(Headless.RunUntil(() => UnityEngine.Object.FindObjectOfType<LoadingManager>() != null && UnityEngine.Object.FindObjectOfType<LoadingManager>().IsListeningForContinue, 10f));
			// The title screen stops listening, so the bot's Select press does not load the main scene.
			UnityEngine.Object.FindObjectOfType<LoadingManager>().enabled = false;
			Assert.True(InControl.InputManager.IsSetup);
			Assert.Equal(ControlType.Gamepad, KTInputManager.Instance.CurrentControlType);
			return new GameObject("DefuseBot").AddComponent<DefuseBot>();
		}

		/// <summary>
		/// A rows x columns grid under a root, which becomes the input's root; returns the children.
		/// </summary>
		private static Selectable[] MakeGrid(int columns, int rows)
		{
			Selectable root = new GameObject("Root").AddComponent<Selectable>();
			root.ChildRowLength = columns;
			root.UseRowBasedChildSelection = true;
			root.Children = new Selectable[columns * rows];
			for (int i = 0; i < root.Children.Length; i++)
			{
				Selectable child = new GameObject("Child" + i).AddComponent<Selectable>();
				child.transform.parent = root.transform;
				child.Parent = root;
				child.Children = new Selectable[0];
				root.Children[i] = child;
			}
			Headless.Step();
			KTInputManager.Instance.RootSelectable = root;
			KTInputManager.Instance.SelectRootDefault();
			return root.Children;
		}

		private static void Run(MonoBehaviour host, IEnumerator routine)
		{
			bool done = false;
			host.StartCoroutine(RunThen(routine, () => done = true));
			Assert.True(Headless.RunUntil(() => done, 10f));
		}

		private static IEnumerator RunThen(IEnumerator routine, Action then)
		{
			yield return routine;
			then();
		}

		[Fact]
		public void GamepadMovesTheSelectionAndPressesTheInteractiveObject()
		{
			DefuseBot bot = StartGameWithBot();
			Selectable[] grid = MakeGrid(2, 2);
			InteractiveObject button = grid[3].gameObject.AddComponent<InteractiveObject>();
			int pressed = 0;
			int released = 0;
			button.OnInteract += delegate { pressed++; };
			button.OnInteractEnded += delegate { released++; };
			Assert.Same(grid[0], KTInputManager.Instance.GetCurrentSelectable());

			Run(bot, bot.ChangeToAndSelect(grid[3]));
			Headless.RunFrames(3);

			Assert.Same(grid[3], KTInputManager.Instance.GetCurrentSelectable());
			Assert.Equal(1, pressed);
			Assert.Equal(1, released);
			Assert.False(button.IsInteracting());
		}

		/// <summary>
		/// Reports its press complete a second after it starts, as the big button does when its
		/// press animation ends.
		/// </summary>
		private class AnimatedButton : InteractiveObject
		{
			public int Releases;

			public override void Interact()
			{
				base.Interact();
				Invoke("InvokeOnInteractComplete", 1f);
			}

			public override void InteractEnded()
			{
				if (isInteracting)
				{
					Releases++;
				}
				base.InteractEnded();
			}
		}

		[Fact]
		public void AHeldPressLastsPastItsAnimation()
		{
			DefuseBot bot = StartGameWithBot();
			AnimatedButton button = MakeGrid(1, 1)[0].gameObject.AddComponent<AnimatedButton>();

			Run(bot, bot.SelectAndHold());
			Headless.RunFor(3f);
			Assert.True(button.IsInteracting());
			Assert.Equal(0, button.Releases);

			Run(bot, bot.ReleaseHeldSelection());
			Headless.RunFrames(3);
			Assert.Equal(1, button.Releases);
		}

		[Fact]
		public void GamepadPicksAHoldableUpAndPutsItDown()
		{
			DefuseBot bot = StartGameWithBot();
			// The room's scene manager gives held objects the player's target; its loading stops
			// here, as no room states are given.
			GameObject sceneManager = new GameObject("SceneManager");
			sceneManager.AddComponent<SceneManager>();
			sceneManager.SetActive(false);

			Selectable[] grid = MakeGrid(2, 1);
			Selectable face = new GameObject("Face").AddComponent<Selectable>();
			face.transform.parent = grid[1].transform;
			face.Parent = grid[1];
			face.Children = new Selectable[0];
			grid[1].Children = new Selectable[] { face };
			grid[1].gameObject.AddComponent<Rigidbody>();
			grid[1].transform.position = new Vector3(1f, 0f, 2f);
			FloatingHoldable holdable = grid[1].gameObject.AddComponent<FloatingHoldable>();
			holdable.Faces = new FaceSelectable[0];

			Run(bot, bot.PickupHoldable(holdable));
			Assert.Equal(FloatingHoldable.HoldStateEnum.Held, holdable.HoldState);
			Assert.Same(face, KTInputManager.Instance.GetCurrentSelectable());

			Run(bot, bot.DropHoldable());
			Assert.True(Headless.RunUntil(() => holdable.HoldState == FloatingHoldable.HoldStateEnum.Idle, 2f));
			Assert.Null(KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable());
			Assert.Same(grid[1], KTInputManager.Instance.GetCurrentSelectable());
			Assert.Equal(new Vector3(1f, 0f, 2f), holdable.transform.position);
		}

		/// <summary>
		/// Moves the pointer onto the object as the player's camera shows it, and clicks it there once
		/// the pointing has selected it.
		/// </summary>
		private static void Click(Component target)
		{
			Input.mousePosition = AbstractPlatformUtil.Instance.PlayerController.GetMainCamera().WorldToScreenPoint(target.transform.position);
			Headless.Step();
			Assert.Same(target.GetComponent<Selectable>(), KTInputManager.Instance.GetCurrentSelectable());
			Click();
		}

		private static void Click()
		{
			Input.SetMouseButton(0, true);
			Headless.Step();
			Input.SetMouseButton(0, false);
			Headless.RunFor(0.5f);
		}

		[Fact]
		public void MousePicksUpTheBombTurnsItOverAndSolvesAModuleOnItsRear()
		{
			SetupRoom room = MissionTests.StartInSetupRoom(true);
			FreeplayDevice device = room.FreeplayDevice;
			// A click hands the controls to the mouse. The pointer is on nothing there, so a second
			// click leaves the pad's selection, the binder, where it lies.
			Input.mousePosition = new Vector3(960f, 540f, 0f);
			Click();
			Assert.Equal(ControlType.Mouse, KTInputManager.Instance.CurrentControlType);
			Assert.Same(room.BombBinder.Selectable, KTInputManager.Instance.GetCurrentSelectable());
			Click();
			Assert.Null(KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable());

			Click(device);
			Assert.Equal(FloatingHoldable.HoldStateEnum.Held, device.GetComponent<FloatingHoldable>().HoldState);
			GameplayState.BombSeedToUse = 5;
			Click(device.StartButton);
			Bomb bomb = MissionTests.WaitForBomb();
			Assert.True(Headless.RunUntil(() => SceneManager.Instance.GameplayState.RoundStarted, 20f));

			Click(bomb);
			FloatingHoldable held = bomb.GetComponent<FloatingHoldable>();
			Assert.Equal(FloatingHoldable.HoldStateEnum.Held, held.HoldState);
			// Dragged across with the right button held, the bomb turns half over.
			Input.mousePosition = new Vector3(600f, 540f, 0f);
			Headless.Step();
			Input.SetMouseButton(1, true);
			for (int x = 600; x <= 1200; x += 30)
			{
				Input.mousePosition = new Vector3(x, 540f, 0f);
				Headless.Step();
			}
			Input.SetMouseButton(1, false);
			Headless.RunFor(0.5f);
			Assert.Equal(FaceEnum.Rear, held.ActiveFace);
			Assert.Equal(FloatingHoldable.HoldStateEnum.Held, held.HoldState);

			WireSetComponent module = bomb.BombComponents.OfType<WireSetComponent>().First(wires => wires.transform.parent.parent.name == "Rear");
			Click(module);
			Click(module.wires[RuleManager.Instance.WireRuleSet.GetSolutionIndex(module)]);
			Assert.True(module.IsSolved);
			Assert.Equal(0, bomb.NumStrikes);
		}
	}
}
