/*
 * Runs a basic wire-cutting module. On Start it keeps a random number of wires between MIN_WIRES
 * and MAX_WIRES, removing the rest at random, then indexes, colours and links the survivors to the
 * selection hierarchy and the optional touch UI. A cut reported through WireSnipped is checked
 * against the solution index the rule set derives from this component, using the colour queries
 * below; the correct wire passes the module and any other gives a strike.
 */
using Assets.Scripts.Missions;
using Assets.Scripts.Rules;
using Assets.Scripts.Records;
using System.Collections.Generic;
using UnityEngine;
using BombGame;

public class WireSetComponent : BombComponent, IWireParent
{
    public static readonly int MIN_WIRES = 3;
    public static readonly int MAX_WIRES = 6;

    public List<SnippableWire> wires;
    public int WireCount { get { return wires.Count; } }

    protected override bool CanShowTouchUi { get { return true; } }

    protected override void Awake()
    {
        base.Awake();

        ComponentType = ComponentTypeEnum.Wires;
    }

    protected override void Start()
    {
        base.Start();
        Selectable selectable = GetComponent<Selectable>();

        // Random.value times 6 plus 3 gives 3 to 9, and clamping caps it at 6: 0.2 gives 4 wires,
        // while anything from 0.5 up gives 6.
        int rawRand = (int)(Random.value * MAX_WIRES) + MIN_WIRES;
        int numWires = Mathf.Clamp(rawRand, MIN_WIRES, MAX_WIRES);

        // If the prefab holds no more wires than numWires, this is zero or negative and nothing is
        // removed.
        int wiresToRemove = wires.Count - numWires;
        logger.DebugFormat("Num wires: {0} Removing {1} wires...", numWires, wiresToRemove);
        for (int i = 0; i < wiresToRemove; i++)
        {
            RemoveRandomWire();
        }

        logger.DebugFormat("Wires.Count is now {0}", wires.Count);
        // Indices are assigned after removal, so they match the positions the rule set and colour
        // queries use; selectable slots past the wire count are cleared.
        for (int i = 0; i < selectable.Children.Length; i++)
        {
            if (i < wires.Count)
            {
                wires[i].WireIndex = i;
                wires[i].ParentComponent = this;
                wires[i].SetRandomColor();
                selectable.Children[i] = wires[i].GetComponent<Selectable>();
                wires[i].GetComponent<Selectable>().Parent = selectable;
            }
            else
            {
                selectable.Children[i] = null;
            }
        }

        // Touch UI
        if (touchUI != null) { ((WireSetUI)touchUI).ConfigureForComponent(wires); }
    }

    protected void RemoveRandomWire()
    {
        if (wires.Count > 0)
        {
            int removeIdx = Random.Range(0, wires.Count);
            logger.DebugFormat("Removing wire {0} at index {1}", wires[removeIdx], removeIdx);
            SnippableWire victim = wires[removeIdx];

            // Removing the entry from the list before destroying the object keeps the count and
            // later indices in step.
            wires.RemoveAt(removeIdx);
            Destroy(victim.gameObject);
        }
    }

    public void WireSnipped(int indexOfCutWire)
    {
        int solutionIndex = GetSolutionIndex();
        if (indexOfCutWire == solutionIndex)
        {
            // Cutting the solution wire again after solving does nothing, while any wrong cut
            // still gives a strike.
            if (!IsSolved)
            {
                logger.Debug("Correct wire snipped: " + indexOfCutWire + "!");
                HandlePass();
            }
        }
        else
        {
            logger.DebugFormat("Wrong wire snipped: {0} but solution is {1}!",
                indexOfCutWire, solutionIndex);
            HandleStrike(InteractionTypeEnum.CutWire);
        }
    }

    protected int GetSolutionIndex()
    {
        return RuleManager.Instance.WireRuleSet.GetSolutionIndex(this);
    }

    public int GetColorCount(WireColor color)
    {
        int count = 0;
        foreach (SnippableWire wire in wires)
        {
            if (wire.GetColor() == color)
            {
                count++;
            }
        }
        logger.DebugFormat("There are {0} {1} wires.", count, color);
        return count;
    }

    // Gets the index of the first wire that has the specified color, or -1 if non exists.
    public int GetFirstIndexOfColor(WireColor color)
    {
        for (int i = 0; i < wires.Count; i++)
        {
            if (wires[i].GetColor() == color)
            {
                return i;
            }
        }
        logger.DebugFormat("Tried to get index of Color {0} wire, but none exists.", color);
        return -1;
    }

    // Gets the index of the last wire that has the specified color, or -1 if non exists.
    public int GetLastIndexOfColor(WireColor color)
    {
        int lastIndex = -1;
        for (int i = 0; i < wires.Count; i++)
        {
            if (wires[i].GetColor() == color)
            {
                lastIndex = i;
            }
        }
        return lastIndex;
    }

    // Gets the WireColor of the wire at the specified index.
    // Throws an exception if index is out of bounds.
    public WireColor GetColorOfWireIndex(int index)
    {
        return wires[index].GetColor();
    }
}
