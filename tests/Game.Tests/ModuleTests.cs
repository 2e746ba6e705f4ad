using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Missions;
using Assets.Scripts.Rules;
using BombGame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each module on a bomb the game generates (a custom mission of that one module, started as
	/// the gameplay round starts it), driven through its own buttons, wires, knob or lever by its
	/// rule set: the right answer solves it (or satisfies a needy module), a wrong one strikes.
	/// </summary>
	public class ModuleTests
	{
		/// <summary>
		/// The program's start (preloading scene): logging, input manager, player.
		/// </summary>
		private static void StartGame()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<LoadingManager>() != null && Object.FindObjectOfType<LoadingManager>().IsListeningForContinue, 10f));
		}

		/// <summary>
		/// A needy module gets a Wires module beside it: a bomb with nothing left to solve counts
		/// as solved, and its needy modules never wake.
		/// </summary>
		private static T GenerateModule<T>(ComponentTypeEnum type, int seed = 1) where T : BombComponent
		{
			StartGame();

			Mission mission = new Mission() { ID = "moduleTest" };
			mission.GeneratorSetting.ComponentPools.Add(new ComponentPool() { ComponentTypes = new List<ComponentTypeEnum>() { type } });
			if (typeof(NeedyComponent).IsAssignableFrom(typeof(T)))
			{
				mission.GeneratorSetting.ComponentPools.Add(new ComponentPool() { ComponentTypes = new List<ComponentTypeEnum>() { ComponentTypeEnum.Wires } });
			}
			GameplayState.MissionToLoad = ModMission.CUSTOM_MISSION_ID;
			GameplayState.CustomMission = mission;
			GameplayState.BombSeedToUse = seed;
			UnityEngine.SceneManagement.SceneManager.LoadScene("gameplayScene");

			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<T>() != null && Object.FindObjectOfType<T>().IsActive, 60f));
			T module = Object.FindObjectOfType<T>();
			Assert.Equal(type, module.ComponentType);
			Assert.Equal(0, module.Bomb.NumStrikes);
			return module;
		}

		private static void Press(InteractiveObject button)
		{
			button.Interact();
			Headless.Step();
			button.InteractEnded();
			Headless.Step();
		}

		private static void AssertSolved(BombComponent module)
		{
			Assert.True(module.IsSolved);
			Assert.False(module.Bomb.HasDetonated);
		}

		[Fact]
		public void Wires()
		{
			WireSetComponent module = GenerateModule<WireSetComponent>(ComponentTypeEnum.Wires);
			int solution = RuleManager.Instance.WireRuleSet.GetSolutionIndex(module);

			module.wires[(solution + 1) % module.WireCount].Interact();
			Assert.Equal(1, module.Bomb.NumStrikes);
			Assert.False(module.IsSolved);

			module.wires[solution].Interact();
			AssertSolved(module);
		}

		/// <summary>
		/// Tapped when the rules say hold (or held when they say tap) strikes; the right one passes,
		/// a hold let go when the timer shows what the hold rule for the lit strip asks.
		/// </summary>
		[Fact]
		public void BigButton()
		{
			ButtonComponent module = GenerateModule<ButtonComponent>(ComponentTypeEnum.BigButton);
			ButtonRuleSet rules = RuleManager.Instance.ButtonRuleSet;
			bool tap = Rule.GetFirstRuleMet(rules.RuleList, module).Solution == ButtonSolutions.Press;

			PressBigButton(module, !tap);
			Assert.Equal(1, module.Bomb.NumStrikes);
			Assert.False(module.IsSolved);

			PressBigButton(module, tap);
			AssertSolved(module);
		}

		private static void PressBigButton(ButtonComponent module, bool tap)
		{
			module.button.Interact();
			if (!tap)
			{
				Assert.True(Headless.RunUntil(() => module.IsHolding, 2f));
				Assert.True(Headless.RunUntil(() =>
				{
					Rule holdRule = Rule.GetFirstRuleMet(RuleManager.Instance.ButtonRuleSet.HoldRuleList, module);
					return holdRule.Solution.SolutionMethod(module, holdRule.SolutionArgs) == 0;
				}, 30f));
			}
			Headless.Step();
			module.button.InteractEnded();
			Headless.Step();
		}

		[Fact]
		public void Keypad()
		{
			KeypadComponent module = GenerateModule<KeypadComponent>(ComponentTypeEnum.Keypad);
			KeypadRuleSet rules = RuleManager.Instance.KeypadRuleSet;

			Press(module.buttons[rules.GetNextStrikeIndex(module.pListIndex, module.buttons)]);
			Assert.Equal(1, module.Bomb.NumStrikes);

			for (int i = 0; i < module.buttons.Length; i++)
			{
				Assert.False(module.IsSolved);
				Press(module.buttons[rules.GetNextSolutionIndex(module.pListIndex, module.buttons)]);
			}
			AssertSolved(module);
			Assert.Equal(1, module.Bomb.NumStrikes);
		}

		/// <summary>
		/// Each flash is answered with the colour the rules map it to; the answer changes with the
		/// strikes, so after the wrong press the same flash needs the second row's colour.
		/// </summary>
		[Fact]
		public void Simon()
		{
			SimonComponent module = GenerateModule<SimonComponent>(ComponentTypeEnum.Simon);
			SimonColor expected = module.GetExpectedButton();

			Press(module.Buttons[((int)expected + 1) % module.Buttons.Length]);
			Assert.Equal(1, module.Bomb.NumStrikes);
			Assert.Equal(0, module.InputIndex);

			for (int presses = 0; !module.IsSolved && presses < 20; presses++)
			{
				Press(module.Buttons[(int)module.GetExpectedButton()]);
			}
			AssertSolved(module);
			Assert.Equal(1, module.Bomb.NumStrikes);
		}

		[Fact]
		public void WhosOnFirst()
		{
			WhosOnFirstComponent module = GenerateModule<WhosOnFirstComponent>(ComponentTypeEnum.WhosOnFirst);

			Assert.True(Headless.RunUntil(() => module.ButtonsEmerged, 10f));
			int solution = WhosOnFirstSolution(module);
			Press(module.Buttons[(solution + 1) % module.Buttons.Length]);
			Assert.Equal(1, module.Bomb.NumStrikes);
			// The display goes blank before the next stage, and the buttons take no press until
			// it is up.
			Assert.True(!module.ButtonsEmerged && module.CurrentDisplayTermIndex < 0);
			Press(module.Buttons[solution]);
			Assert.Equal(1, module.Bomb.NumStrikes);

			for (int stage = 0; stage < 3; stage++)
			{
				Assert.False(module.IsSolved);
				// A new display term is drawn once the relabelled buttons are up.
				Assert.True(Headless.RunUntil(() => module.ButtonsEmerged && module.CurrentDisplayTermIndex >= 0, 10f));
				Press(module.Buttons[WhosOnFirstSolution(module)]);
			}
			AssertSolved(module);
		}

		/// <summary>
		/// The display names a button to read; that button's word lists the words to look for, and
		/// the first of them on a button is the one to press.
		/// </summary>
		private static int WhosOnFirstSolution(WhosOnFirstComponent module)
		{
			WhosOnFirstRuleSet rules = RuleManager.Instance.WhosOnFirstRuleSet;
			string read = module.Buttons[rules.DisplayPositions[WhosOnFirstRuleSet.DisplayTerms[module.CurrentDisplayTermIndex]]].GetTerm();
			foreach (string term in rules.Precedence[read])
			{
				int index = System.Array.FindIndex(module.Buttons, button => button.GetTerm() == term);
				if (index >= 0)
				{
					return index;
				}
			}
			return -1;
		}

		[Fact]
		public void Memory()
		{
			MemoryComponent module = GenerateModule<MemoryComponent>(ComponentTypeEnum.Memory);
			MemoryRuleSet rules = RuleManager.Instance.MemoryRuleSet;

			Assert.True(Headless.RunUntil(() => module.IsInputValid, 10f));
			Press(module.Buttons[(MemorySolution(module, rules) + 1) % module.Buttons.Length]);
			Assert.Equal(1, module.Bomb.NumStrikes);

			for (int stage = 0; stage < MemoryComponent.NUM_STAGES; stage++)
			{
				// After the strike the buttons come back up one by one, each unlatched as it rises.
				Assert.True(Headless.RunUntil(() => module.IsInputValid && module.Buttons.All(button => !button.IsStayingDown), 10f));
				Assert.Equal(stage, module.CurrentStage);
				Press(module.Buttons[MemorySolution(module, rules)]);
			}
			AssertSolved(module);
		}

		private static int MemorySolution(MemoryComponent module, MemoryRuleSet rules)
		{
			Rule rule = Rule.GetFirstRuleMet(rules.StageRules[module.CurrentStage], module);
			return rule.Solution.SolutionMethod(module, rule.SolutionArgs);
		}

		[Fact]
		public void MorseCode()
		{
			MorseCodeComponent module = GenerateModule<MorseCodeComponent>(ComponentTypeEnum.Morse);
			if (module.CurrentFrequency == module.ChosenFrequency)
			{
				Press(module.UpButton);
			}
			Press(module.TransmitButton);
			Assert.Equal(1, module.Bomb.NumStrikes);

			// The frequencies run upwards.
			for (int steps = 0; module.CurrentFrequency != module.ChosenFrequency && steps < 20; steps++)
			{
				Press(module.CurrentFrequency < module.ChosenFrequency ? module.UpButton : module.DownButton);
			}
			// The dial's marker slides to the tuned frequency's place between 500 and 600.
			Headless.RunFor(4f);
			Assert.Equal(-0.04f + 0.08f * (module.ChosenFrequency - 500) / 100f, module.GetComponentInChildren<FreqMarker>().transform.localPosition.x, 3);
			Press(module.TransmitButton);
			AssertSolved(module);
		}

		[Fact]
		public void Password()
		{
			PasswordComponent module = GenerateModule<PasswordComponent>(ComponentTypeEnum.Password);

			Press(module.SubmitButton);
			Assert.Equal(1, module.Bomb.NumStrikes);

			for (int i = 0; i < module.Spinners.Count; i++)
			{
				CharSpinner spinner = module.Spinners[i];
				for (int turns = 0; spinner.GetCurrentChar() != module.CorrectWord[i] && turns < 6; turns++)
				{
					Press(spinner.DownButton);
				}
			}
			Press(module.SubmitButton);
			AssertSolved(module);
		}

		/// <summary>
		/// Cutting every wire whose state the rules say to cut solves the module; a wire they say
		/// to leave strikes. The seed is chosen so that such a wire is on the module.
		/// </summary>
		[Fact]
		public void ComplicatedWires()
		{
			Assets.Scripts.Components.VennWire.VennWireComponent module = null;
			VennWireRuleSet rules = null;
			VennSnippableWire keep = null;
			for (int seed = 1; keep == null && seed < 6; seed++)
			{
				module = GenerateModule<Assets.Scripts.Components.VennWire.VennWireComponent>(ComponentTypeEnum.Venn, seed);
				rules = RuleManager.Instance.VennWireRuleSet;
				keep = module.ActiveWires.FirstOrDefault(wire => !rules.ShouldWireBeSnipped(module, wire.WireIndex, false));
			}
			Assert.NotNull(keep);

			keep.Interact();
			Assert.Equal(1, module.Bomb.NumStrikes);

			foreach (VennSnippableWire wire in module.ActiveWires.Where(wire => rules.ShouldWireBeSnipped(module, wire.WireIndex, false)))
			{
				Assert.False(module.IsSolved);
				wire.Interact();
			}
			AssertSolved(module);
		}

		/// <summary>
		/// Page by page: cut the wires the rules name for their colour's occurrence and terminal,
		/// then go down. Leaving such a wire (or cutting another) strikes; down past the last page
		/// solves the module.
		/// </summary>
		[Fact]
		public void WireSequence()
		{
			WireSequenceComponent module = GenerateModule<WireSequenceComponent>(ComponentTypeEnum.WireSequence);
			WireSequenceRuleSet rules = RuleManager.Instance.WireSequenceRuleSet;
			int perPage = WireSequenceRuleSetGenerator.NUM_PER_PAGE;

			WireSequenceComponent.WireConfiguration first = module.WireSequence.First(config => !config.NoWire);
			if (rules.ShouldBeSnipped(first.Color, first.Number, first.To))
			{
				Press(module.DownButton);
				Assert.Equal(0, module.CurrentPage);
			}
			else
			{
				first.Wire.Interact();
			}
			Assert.Equal(1, module.Bomb.NumStrikes);

			for (int page = 0; page < module.Pages.Count; page++)
			{
				Assert.Equal(page, module.CurrentPage);
				Assert.False(module.IsSolved);
				for (int slot = page * perPage; slot < (page + 1) * perPage; slot++)
				{
					WireSequenceComponent.WireConfiguration config = module.WireSequence[slot];
					if (!config.NoWire && !config.Wire.Snipped && rules.ShouldBeSnipped(config.Color, config.Number, config.To))
					{
						config.Wire.Interact();
					}
				}
				Press(module.DownButton);
			}
			AssertSolved(module);
			Assert.Equal(1, module.Bomb.NumStrikes);
		}

		/// <summary>
		/// The shortest way to the goal through the maze the rules picked; a step into a wall
		/// strikes and leaves the player where they were.
		/// </summary>
		[Fact]
		public void Maze()
		{
			InvisibleWallsComponent module = GenerateModule<InvisibleWallsComponent>(ComponentTypeEnum.Maze);
			// Buttons 0..3 move up (y - 1), left, right and down.
			int[] dx = { 0, -1, 1, 0 };
			int[] dy = { -1, 0, 0, 1 };

			MazeCell start = module.CurrentCell;
			int wallButton = Enumerable.Range(0, 4).First(b => InMaze(start.X + dx[b], start.Y + dy[b])
				&& MazeCell.WallBetween(start, module.Maze.GetCell(start.X + dx[b], start.Y + dy[b]), false));
			Press(module.Buttons[wallButton]);
			Assert.Equal(1, module.Bomb.NumStrikes);
			Assert.Same(start, module.CurrentCell);

			// Breadth-first from the goal, so each cell knows its next step towards it.
			Dictionary<MazeCell, int> stepToGoal = new Dictionary<MazeCell, int>() { { module.GoalCell, -1 } };
			Queue<MazeCell> queue = new Queue<MazeCell>(new[] { module.GoalCell });
			while (queue.Count > 0)
			{
				MazeCell cell = queue.Dequeue();
				for (int b = 0; b < 4; b++)
				{
					if (InMaze(cell.X - dx[b], cell.Y - dy[b]))
					{
						MazeCell from = module.Maze.GetCell(cell.X - dx[b], cell.Y - dy[b]);
						if (!stepToGoal.ContainsKey(from) && !MazeCell.WallBetween(from, cell, false))
						{
							stepToGoal[from] = b;
							queue.Enqueue(from);
						}
					}
				}
			}

			for (int steps = 0; !module.IsSolved && steps < 36; steps++)
			{
				Press(module.Buttons[stepToGoal[module.CurrentCell]]);
			}
			AssertSolved(module);
			Assert.Equal(1, module.Bomb.NumStrikes);
		}

		private static bool InMaze(int x, int y)
		{
			return x >= 0 && x < 6 && y >= 0 && y < 6;
		}

		/// <summary>
		/// A needy module wakes on its own after 90 s of the round.
		/// </summary>
		private static void WaitUntilRunning(NeedyComponent module)
		{
			Assert.Equal(NeedyComponent.NeedyStateEnum.AwaitingActivation, module.State);
			Assert.True(Headless.RunUntil(() => module.State == NeedyComponent.NeedyStateEnum.Running, 100f));
		}

		/// <summary>
		/// Asked to vent, yes clears the question (cooldown); once it asks again, letting its timer
		/// run out strikes.
		/// </summary>
		[Fact]
		public void NeedyVentGas()
		{
			NeedyVentComponent module = GenerateModule<NeedyVentComponent>(ComponentTypeEnum.NeedyVentGas);
			WaitUntilRunning(module);

			KeypadButton answer = module.Question == NeedyVentComponent.QuestionEnum.VENT ? module.YesButton : module.NoButton;
			Press(answer);
			Assert.True(Headless.RunUntil(() => module.State == NeedyComponent.NeedyStateEnum.Cooldown, 5f));
			Assert.Equal(0, module.Bomb.NumStrikes);

			Assert.True(Headless.RunUntil(() => module.State == NeedyComponent.NeedyStateEnum.Running, 45f));
			Assert.True(Headless.RunUntil(() => module.Bomb.NumStrikes == 1, module.CountdownTime + 1f));
		}

		/// <summary>
		/// The knob pointing where the LEDs and the backing say when the timer runs out passes;
		/// pointing elsewhere strikes.
		/// </summary>
		[Fact]
		public void NeedyKnob()
		{
			NeedyKnobComponent module = GenerateModule<NeedyKnobComponent>(ComponentTypeEnum.NeedyKnob);
			WaitUntilRunning(module);

			Direction solution = RuleManager.Instance.NeedyKnobRuleSet.GetSolution(module);
			while (module.PointingKnob.CurrentRotation == solution)
			{
				module.PointingKnob.Interact();
			}
			Assert.True(Headless.RunUntil(() => module.State == NeedyComponent.NeedyStateEnum.Cooldown, module.CountdownTime + 1f));
			Assert.Equal(1, module.Bomb.NumStrikes);

			Assert.True(Headless.RunUntil(() => module.State == NeedyComponent.NeedyStateEnum.Running, 45f));
			solution = RuleManager.Instance.NeedyKnobRuleSet.GetSolution(module);
			for (int turns = 0; module.PointingKnob.CurrentRotation != solution && turns < 4; turns++)
			{
				module.PointingKnob.Interact();
			}
			Assert.Equal(solution, module.PointingKnob.CurrentRotation);
			Assert.True(Headless.RunUntil(() => module.State == NeedyComponent.NeedyStateEnum.Cooldown, module.CountdownTime + 1f));
			Assert.Equal(1, module.Bomb.NumStrikes);
			Assert.False(module.Bomb.HasDetonated);
		}

		/// <summary>
		/// Holding the lever drains the capacitor; left alone it overloads: a strike, and it blows.
		/// </summary>
		[Fact]
		public void NeedyCapacitor()
		{
			NeedyDischargeComponent module = GenerateModule<NeedyDischargeComponent>(ComponentTypeEnum.NeedyCapacitor);
			WaitUntilRunning(module);

			Headless.RunFor(10f);
			float charged = module.TimeRemaining;
			module.DischargeButton.Interact();
			Headless.RunFor(2f);
			module.DischargeButton.InteractEnded();
			Assert.True(module.TimeRemaining > charged);
			Assert.Equal(0, module.Bomb.NumStrikes);

			Assert.True(Headless.RunUntil(() => module.State == NeedyComponent.NeedyStateEnum.Terminated, module.CountdownTime + 1f));
			Assert.Equal(1, module.Bomb.NumStrikes);
			Assert.False(module.Capacitor.Intact());
			Assert.False(module.ToneGenerator.IsPlaying());
		}
	}
}
