/*
 * Chooses four to six of the authored wires on Start, destroys the rest, and gives each kept wire
 * a random colour, LED and symbol state. One kept wire is then forced into a state the rule set
 * says must be cut, and only after that are unused colour models pruned. A wire's Snipped setter
 * calls WireSnipped, where the rule set picks a strike or, once every required cut is made, a
 * pass.
 */
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;

using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.VennWire
{
	public class VennWireComponent : BombComponent, IWireParent
	{
		public static readonly int MIN_WIRES = 4;
		public static readonly int MAX_WIRES = 6;

		public VennSnippableWire[] Wires;

		public VennSnippableWire[] ActiveWires { get; protected set; }

		protected override bool CanShowTouchUi
		{
			get
			{
				return true;
			}
		}

		protected override void Awake()
		{
			base.Awake();

			ComponentType = ComponentTypeEnum.Venn;
		}

		protected override void Start()
		{
			base.Start();

			if (touchUI != null)
			{
				Button[] buttons = touchUI.gameObject.GetComponentsInChildren<Button>();
				// Buttons map to wires by index, so this only runs when their count equals the
				// full authored wire count, not the kept count.
				if (buttons != null && buttons.Length == Wires.Length)
				{
					for (int i = 0; i < Wires.Length; i++)
					{
						Wires[i].TouchButton = buttons[i];
					}
				}
			}

			Selectable selectable = GetComponent<Selectable>();

			// The raw count runs from 4 to 10 before the clamp; e.g. Random.value 0.2 gives
			// (int)1.2 + 4 = 5, and any value of one third or more gives 6.
			int unclampedWireCount = (int)(UnityEngine.Random.value * MAX_WIRES) + MIN_WIRES;
			int activeWireCount = Mathf.Clamp(unclampedWireCount, MIN_WIRES, MAX_WIRES);

			// Shuffling a copy and dropping its first activeWireCount entries leaves a random set
			// to destroy; DestroyAllColors first removes those wires' colour models.
			List<VennSnippableWire> wiresToDestroy = new List<VennSnippableWire>(Wires);
			wiresToDestroy.Shuffle();
			wiresToDestroy.RemoveRange(0, activeWireCount);
			for (int i = 0; i < wiresToDestroy.Count; i++)
			{
				wiresToDestroy[i].DestroyAllColors();
				Destroy(wiresToDestroy[i].gameObject);
			}

			ActiveWires = new VennSnippableWire[activeWireCount];

			int activeIdx = 0;
			// WireIndex is the position in ActiveWires, not in Wires, and is also the wire's slot
			// among the Selectable children.
			for (int i = 0; i < Wires.Length; i++)
			{
				VennSnippableWire wire = Wires[i];
				if (!wiresToDestroy.Contains(wire))
				{
					ActiveWires[activeIdx] = wire;
					ActiveWires[activeIdx].WireIndex = activeIdx;
					ActiveWires[activeIdx].ParentComponent = this;
					selectable.Children[activeIdx] = wire.GetComponent<Selectable>();
					wire.GetComponent<Selectable>().Parent = selectable;
					activeIdx++;
				}
			}

			SetRandomWireStates();
		}

		public override void Activate()
		{
			base.Activate();

			for (int i = 0; i < ActiveWires.Length; i++)
			{
				ActiveWires[i].Activate();
			}
		}

		protected void SetRandomWireStates()
		{
			// Candidates are every VennWireColor value plus the bitwise OR of every pair, with
			// duplicates such as a colour ORed with itself skipped.
			VennWireColor[] colors = (VennWireColor[])Enum.GetValues(typeof(VennWireColor));

			List<VennWireColor> possibleColors = new List<VennWireColor>(colors);
			for (int i = 0; i < colors.Length; i++)
			{
				for (int j = 0; j < colors.Length; j++)
				{
					VennWireColor c = colors[i] | colors[j];
					if (!possibleColors.Contains(c))
					{
						possibleColors.Add(c);
					}
				}
			}

			for (int i = 0; i < ActiveWires.Length; i++)
			{
				VennWireColor color = possibleColors[UnityEngine.Random.Range(0, possibleColors.Count)];
				bool symbolOn = (UnityEngine.Random.value > 0.5f);
				bool ledOn = (UnityEngine.Random.value > 0.5f);

				ActiveWires[i].SetState(color, ledOn, symbolOn);
			}

			VennWireRuleSet rules = RuleManager.Instance.VennWireRuleSet;
			List<VennWireState> cuttableStates = rules.GetStatesThatRequiresCutting();

			// Overwriting a random wire with a state that requires cutting guarantees at least one
			// such wire; Random.Range needs the list to be non-empty. With no white flag, red and
			// blue give Red|Blue, either alone gives that colour, and neither gives White.
			VennWireState goodState = cuttableStates[UnityEngine.Random.Range(0, cuttableStates.Count)];
			VennWireColor goodColor = VennWireColor.White;
			if (goodState.HasRed)
			{
				goodColor = VennWireColor.Red;
				if (goodState.HasBlue)
				{
					goodColor |= VennWireColor.Blue;
				}
			}
			else if (goodState.HasBlue)
			{
				goodColor = VennWireColor.Blue;
			}

			VennSnippableWire wire = ActiveWires[UnityEngine.Random.Range(0, ActiveWires.Length)];
			wire.SetState(goodColor, goodState.HasLED, goodState.HasSymbol);

			// This must follow the overwrite: RemoveUnneededColors locks each wire's colour, and
			// any later SetColor only logs an error.
			for (int i = 0; i < ActiveWires.Length; i++)
			{
				ActiveWires[i].RemoveUnneededColors();
			}
		}

		/// <summary>
		/// A wrong cut always strikes; a right cut passes only when the module is not yet solved
		/// and no wire that must be cut is still intact. The solution is logged in both cases.
		/// </summary>
		public void WireSnipped(int indexOfCutWire)
		{
			VennWireRuleSet rules = RuleManager.Instance.VennWireRuleSet;
			bool correctCut = rules.ShouldWireBeSnipped(this, indexOfCutWire, true);
			if (correctCut)
			{
				logger.DebugFormat("Wire snipped correctly: {0}!", indexOfCutWire);
				if (!IsSolved && AreAllWiresSnippedCorrectly())
				{
					logger.Debug("All wires snipped correctly!");
					HandlePass();
				}
			}
			else
			{
				logger.DebugFormat("Wire snipped INCORRECTLY: {0}!", indexOfCutWire);
				HandleStrike(InteractionTypeEnum.CutWire);
			}
			LogSolution();
		}

		/// <summary>
		/// Only a wire that must be cut yet is still intact makes this return false; cut wires that
		/// needed no cut are not checked here.
		/// </summary>
		protected bool AreAllWiresSnippedCorrectly()
		{
			VennWireRuleSet rules = RuleManager.Instance.VennWireRuleSet;
			for (int i = 0; i < ActiveWires.Length; i++)
			{
				if (rules.ShouldWireBeSnipped(this, ActiveWires[i].WireIndex, false) && !ActiveWires[i].Snipped)
				{
					return false;
				}
			}

			return true;
		}

		protected void LogSolution()
		{
			VennWireRuleSet rules = RuleManager.Instance.VennWireRuleSet;
			for (int i = 0; i < ActiveWires.Length; i++)
			{
				logger.DebugFormat("Wire {0} should {1}be snipped. (IsSnipped={2})",
					ActiveWires[i].WireIndex,
					(rules.ShouldWireBeSnipped(this, ActiveWires[i].WireIndex, true) ? string.Empty : "not "),
					ActiveWires[i].Snipped);
			}
		}
	}
}
