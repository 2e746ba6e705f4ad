using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Components.VennWire;
using Assets.Scripts.Rules;
using BombGame;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rule manager builds every rule set for the current language's manual; each module's
	/// rule set gives its right and wrong answers on a module's state, as the module asks.
	/// </summary>
	public class RuleManagerTests
	{
		private static RuleManager InitializedRules()
		{
			Headless.Reset();
			RuleManager.Instance.Initialize();
			return RuleManager.Instance;
		}

		/// <summary>
		/// Sets a module's state that only the module itself writes.
		/// </summary>
		private static void SetState(object target, string name, object value)
		{
			PropertyInfo property = target.GetType().GetProperty(name);
			if (property != null)
			{
				property.SetValue(target, value);
			}
			else
			{
				target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
			}
		}

		/// <summary>
		/// An inactive object, so that a module's Awake does not run.
		/// </summary>
		private static T MakeInactive<T>() where T : Component
		{
			GameObject gameObject = new GameObject(typeof(T).Name);
			gameObject.SetActive(false);
			return gameObject.AddComponent<T>();
		}

		/// <summary>
		/// A bomb with the given serial number and timer display.
		/// </summary>
		private static Bomb MakeBomb(string serial, string timerText)
		{
			Bomb bomb = MakeInactive<Bomb>();
			bomb.WidgetManager = bomb.gameObject.AddComponent<WidgetManager>();
			SerialNumberWidget serialWidget = bomb.gameObject.AddComponent<SerialNumberWidget>();
			SetState(serialWidget, "SerialNumber", serial);
			bomb.WidgetManager.Widgets.Add(serialWidget);
			TimerComponent timer = bomb.gameObject.AddComponent<TimerComponent>();
			timer.text = bomb.gameObject.AddComponent<TextMeshPro>();
			timer.text.text = timerText;
			return bomb;
		}

		private static KeypadButton[] MakeButtons(params string[] terms)
		{
			KeypadButton[] buttons = new KeypadButton[terms.Length];
			for (int i = 0; i < terms.Length; i++)
			{
				buttons[i] = MakeInactive<KeypadButton>();
				buttons[i].Text = buttons[i].gameObject.AddComponent<TextMeshPro>();
				buttons[i].SetTerm(terms[i]);
			}
			return buttons;
		}

		[Fact]
		public void TheManualsDefaultRulesAndItsLockCode()
		{
			RuleManager rules = InitializedRules();
			Assert.Equal("en", rules.CurrentRules.ManualMetaData.LanguageCode);
			Assert.Equal(AbstractRuleSetGenerator.DEFAULT_SEED, rules.CurrentRules.ManualMetaData.Seed);
			Assert.Equal(new List<string> { "☀", "☎", "♣", "✈", "☃", "⌛", "☢" }, rules.KeypadRuleSet.PLists[0]);
			Assert.Equal("MorseCode/word_01", rules.MorseCodeRuleSet.FrequencyTermMap[502]);
			Assert.Equal(RulesTests.Fingerprint(new WireRuleSetGenerator().GenerateRuleSet(AbstractRuleSetGenerator.DEFAULT_SEED)), RulesTests.Fingerprint(rules.WireRuleSet));

			Assert.Equal("241", rules.CurrentRules.ManualMetaData.LockCode);
			Assert.NotEqual(rules.GetManualVersion(), rules.ValidManualMetaDatas["fr"].ManualVersion);
			Assert.True(rules.IsLockCodeValidInSomeLanguage("750"));
			Assert.False(rules.IsLockCodeOutdated("750"));
			Assert.True(rules.IsLockCodeOutdated("136"));
			Assert.False(rules.IsLockCodeValidInSomeLanguage("136"));
			Assert.False(rules.IsLockCodeValidInSomeLanguage("000") || rules.IsLockCodeOutdated("000"));
		}

		[Fact]
		public void BigButtonTapOrHoldAndRelease()
		{
			ButtonRuleSet rules = InitializedRules().ButtonRuleSet;
			ButtonComponent button = MakeInactive<ButtonComponent>();
			button.Bomb = MakeBomb("AB3CD4", "03:20");
			// A red button saying Hold is tapped.
			SetState(button, "ButtonColor", ButtonColor.red);
			SetState(button, "ButtonInstruction", ButtonInstruction.Hold);
			Assert.True(rules.ButtonReleased(button));
			SetState(button, "IsHolding", true);
			Assert.False(rules.ButtonReleased(button));
			// A yellow button is held; a red strip releases on a 3.
			SetState(button, "ButtonColor", ButtonColor.yellow);
			SetState(button, "ButtonInstruction", ButtonInstruction.Press);
			SetState(button, "IndicatorColor", BigButtonLEDColor.Red);
			Assert.True(rules.ButtonReleased(button));
			button.Bomb.GetTimer().text.text = "04:05";
			Assert.False(rules.ButtonReleased(button));
			SetState(button, "IsHolding", false);
			Assert.False(rules.ButtonReleased(button));
		}

		[Fact]
		public void KeypadSymbolsArePressedInTheirColumnsOrder()
		{
			KeypadRuleSet rules = InitializedRules().KeypadRuleSet;
			List<string> column = rules.PLists[0];
			KeypadButton[] buttons = MakeButtons("General/EMPTY", "General/EMPTY", "General/EMPTY", "General/EMPTY");
			string[] symbols = { column[4], column[0], column[6], column[2] };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].SetValue(symbols[i]);
			}
			Assert.False(rules.ButtonPushed(0, 0, buttons));
			Assert.True(rules.ButtonPushed(0, 1, buttons));
			buttons[1].IsStayingDown = true;
			Assert.Equal(3, rules.GetNextSolutionIndex(0, buttons));
			int strike = rules.GetNextStrikeIndex(0, buttons);
			Assert.True(strike != 3 && !buttons[strike].IsStayingDown);
		}

		[Fact]
		public void MemoryAndWhosOnFirstAnswers()
		{
			RuleManager rules = InitializedRules();
			// Memory, stage 1: a 2 on the display asks for the fourth position.
			MemoryComponent memory = MakeInactive<MemoryComponent>();
			memory.DisplayText = memory.gameObject.AddComponent<TextMeshPro>();
			memory.DisplayText.text = "2";
			Rule memoryRule = Rule.GetFirstRuleMet(rules.MemoryRuleSet.StageRules[0], memory);
			Assert.Equal(3, memoryRule.Solution.SolutionMethod(memory, memoryRule.SolutionArgs));

			// Who's on First: the first display word reads the third button, whose list puts the
			// fifth word of the group first.
			List<string> group = WhosOnFirstRuleSet.KeypadTerms[0];
			WhosOnFirstComponent whosOnFirst = MakeInactive<WhosOnFirstComponent>();
			whosOnFirst.Buttons = MakeButtons(group[0], group[1], group[2], group[3], group[4], group[5]);
			SetState(whosOnFirst, "CurrentDisplayTermIndex", 0);
			Assert.True(rules.WhosOnFirstRuleSet.ButtonPushed(whosOnFirst, 4));
			Assert.False(rules.WhosOnFirstRuleSet.ButtonPushed(whosOnFirst, 2));
		}

		[Fact]
		public void WiresAndVennAnswers()
		{
			RuleManager rules = InitializedRules();
			Bomb bomb = MakeBomb("AB3CD4", "05:00");
			// Awake, as a module is when the game asks its rules: Awake gives it its logger.
			WireSetComponent wires = new GameObject("Wires").AddComponent<WireSetComponent>();
			wires.Bomb = bomb;
			wires.wires = new List<SnippableWire>();
			foreach (WireColor color in new WireColor[] { WireColor.red, WireColor.yellow, WireColor.blue, WireColor.red })
			{
				SnippableWire wire = MakeInactive<SnippableWire>();
				SetState(wire, "color", color);
				wires.wires.Add(wire);
			}
			// Four wires with exactly one yellow: cut the yellow one.
			Assert.Equal(1, rules.WireRuleSet.GetSolutionIndex(wires));

			// A red Venn wire without symbol or LED is cut when the serial ends even.
			VennWireComponent venn = MakeInactive<VennWireComponent>();
			venn.Bomb = bomb;
			VennSnippableWire vennWire = MakeInactive<VennSnippableWire>();
			vennWire.SymbolText = new GameObject("Symbol");
			vennWire.SymbolText.SetActive(false);
			SetState(vennWire, "Color", VennWireColor.Red);
			SetState(venn, "ActiveWires", new VennSnippableWire[] { vennWire });
			Assert.True(rules.VennWireRuleSet.ShouldWireBeSnipped(venn, 0, true));
			SetState(bomb.WidgetManager.Widgets[0], "SerialNumber", "AB3CD5");
			Assert.False(rules.VennWireRuleSet.ShouldWireBeSnipped(venn, 0, true));
			Assert.NotEmpty(rules.VennWireRuleSet.GetStatesThatRequiresCutting());
		}

		[Fact]
		public void MorseWordsAndKnobDirections()
		{
			RuleManager rules = InitializedRules();
			MorseCodeRuleSet morse = rules.MorseCodeRuleSet;
			foreach (int frequency in morse.ValidFrequencies)
			{
				// Each word is spelled as the module plays it, and belongs to one frequency.
				string word = Localization.GetLocalizedString(morse.FrequencyTermMap[frequency]).Replace(" ", string.Empty);
				Assert.All(word, letter => Assert.True(morse.SignalDict.ContainsKey(letter)));
				Assert.Single(morse.ValidFrequencies, other => morse.FrequencyTermMap[other] == morse.FrequencyTermMap[frequency]);
			}

			// The fifth configuration points left of the backing's up; turned right, that is up.
			NeedyKnobComponent knob = MakeInactive<NeedyKnobComponent>();
			knob.RotationBacking = knob.gameObject.AddComponent<Rotater>();
			SetState(knob, "LEDConfiguration", rules.NeedyKnobRuleSet.LEDConfigurations[4]);
			Assert.Equal(Direction.Left, rules.NeedyKnobRuleSet.GetSolution(knob));
			knob.RotationBacking.TargetRotation = Direction.Right;
			Assert.Equal(Direction.Up, rules.NeedyKnobRuleSet.GetSolution(knob));
			Assert.NotEqual(Direction.Left, rules.NeedyKnobRuleSet.GetSolution(knob));
		}
	}
}
