using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;
using BombGame;
using UnityEngine;

/// <summary>
/// The wire sequence: pages of three numbered slots, each holding a wire to terminal A, B or C or
/// nothing. Down moves to the next page once every wire the rules want cut on this page is cut
/// (otherwise a strike); up goes back. Leaving the last page solves the module.
/// </summary>
public class WireSequenceComponent : BombComponent, IButtonParent
{
	public struct WireConfiguration
	{
		public WireColor Color;

		/// <summary>
		/// Which occurrence of its colour in the whole sequence this wire is (the first is 1).
		/// </summary>
		public int Number;

		/// <summary>
		/// The terminal the wire runs to: 0 = A, 1 = B, 2 = C.
		/// </summary>
		public int To;

		public bool NoWire;
		public bool IsSnipped;
		public WireSequenceWire Wire;
	}

	public const int UP_BUTTON_INDEX = 0;
	public const int DOWN_BUTTON_INDEX = 1;

	public List<WireSequencePage> Pages;
	public KeypadButton UpButton;
	public KeypadButton DownButton;

	public List<WireConfiguration> WireSequence { get; protected set; }

	public int CurrentPage { get; protected set; }

	public bool HasPlayerStarted { get; protected set; }

	protected Selectable moduleSelectable;

	protected override void Awake()
	{
		base.Awake();
		ComponentType = ComponentTypeEnum.WireSequence;
	}

	protected override void Start()
	{
		base.Start();
		moduleSelectable = GetComponent<Selectable>();

		UpButton.ParentComponent = this;
		UpButton.ButtonIndex = UP_BUTTON_INDEX;
		DownButton.ParentComponent = this;
		DownButton.ButtonIndex = DOWN_BUTTON_INDEX;

		int numPerPage = WireSequenceRuleSetGenerator.NUM_PER_PAGE;
		WireSequence = CreateSequence(Pages.Count, numPerPage);
		for (int i = 0; i < Pages.Count; i++)
		{
			Pages[i].ParentComponent = this;
			Pages[i].InitPage(i, numPerPage, WireSequence, touchUI);
		}
		ShowPage(0);
	}

	/// <summary>
	/// Each page gets one to three wires in random slots with random colours and terminals.
	/// </summary>
	protected List<WireConfiguration> CreateSequence(int numPages, int numPerPage)
	{
		List<WireConfiguration> sequence = new List<WireConfiguration>();
		Array colors = Enum.GetValues(typeof(WireColor));
		Dictionary<WireColor, int> counts = new Dictionary<WireColor, int>();
		for (int page = 0; page < numPages; page++)
		{
			int numWires = UnityEngine.Random.Range(1, numPerPage + 1);
			List<bool> used = new List<bool>();
			for (int slot = 0; slot < numPerPage; slot++)
			{
				used.Add(slot < numWires);
			}
			used.Shuffle();

			for (int slot = 0; slot < numPerPage; slot++)
			{
				WireConfiguration config = new WireConfiguration() { NoWire = !used[slot] };
				if (used[slot])
				{
					config.Color = (WireColor)colors.GetValue(UnityEngine.Random.Range(0, colors.Length));
					int count;
					counts.TryGetValue(config.Color, out count);
					counts[config.Color] = config.Number = count + 1;
					config.To = UnityEngine.Random.Range(0, numPerPage);
				}
				sequence.Add(config);
			}
		}
		return sequence;
	}

	/// <summary>
	/// Shows one page and puts its wires between the up and down buttons in the selection column.
	/// </summary>
	protected void ShowPage(int page)
	{
		CurrentPage = page;
		for (int i = 0; i < Pages.Count; i++)
		{
			Pages[i].gameObject.SetActive(i == page);
		}

		int numPerPage = WireSequenceRuleSetGenerator.NUM_PER_PAGE;
		for (int slot = 0; slot < numPerPage; slot++)
		{
			WireConfiguration config = WireSequence[page * numPerPage + slot];
			Selectable wireSelectable = config.NoWire ? null : config.Wire.GetComponent<Selectable>();
			moduleSelectable.Children[slot + 1] = wireSelectable;
			if (wireSelectable != null)
			{
				wireSelectable.Parent = moduleSelectable;
			}
		}
		moduleSelectable.Init();
	}

	public void PlayerStarted()
	{
		if (!HasPlayerStarted)
		{
			HasPlayerStarted = true;
			logger.Info("Player started the sequence");
		}
	}

	public void HandleWrongWireCut()
	{
		HandleStrike(InteractionTypeEnum.CutWire);
	}

	public bool ButtonDown(int index)
	{
		if (IsSolved)
		{
			return false;
		}

		if (index == UP_BUTTON_INDEX)
		{
			if (CurrentPage > 0)
			{
				ShowPage(CurrentPage - 1);
			}
		}
		else if (!Pages[CurrentPage].IsValid())
		{
			logger.Info("Moved on with a wire left that had to be cut");
			HandleStrike(InteractionTypeEnum.PushButton);
		}
		else if (CurrentPage < Pages.Count - 1)
		{
			ShowPage(CurrentPage + 1);
		}
		else
		{
			HandlePass();
		}

		// The arrows spring back up after every press.
		return false;
	}

	public bool ButtonUp(int index)
	{
		return false;
	}

	public bool IsLocked()
	{
		return Bomb.HasDetonated;
	}
}
