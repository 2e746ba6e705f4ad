/*
 * Drives a Wire Sequence module page by page. FindUncut looks only at the slots of the current
 * page and skips empty slots and cut wires. It returns the first wire whose rule verdict matches
 * the flag, or null. The solve step cuts such a wire, or presses down to move on once the page has
 * none left to cut. The strike step either moves on while a needed cut remains or cuts a wire that
 * should stay.
 */
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class WireSequenceSolver : AbstractSolver
    {
        public WireSequenceSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.WireSequence) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            return true;
        }

        /// <summary>
        /// Cuts the next wire of the shown page that the rules want cut; with none left, moves on
        /// with the down button.
        /// </summary>
        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            WireSequenceComponent wireSequence = (WireSequenceComponent)component;
            WireSequenceWire wire = FindUncut(wireSequence, true);
            if (wire != null)
            {
                yield return defuseBot.ChangeToAndSelect(wire.GetComponent<Selectable>());
            }
            else
            {
                yield return defuseBot.ChangeToAndSelect(wireSequence.DownButton.GetComponent<Selectable>());
            }
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            WireSequenceComponent wireSequence = (WireSequenceComponent)component;
            // First choice is an uncut wire that should be cut; if there is none, the first uncut
            // wire that should be left.
            WireSequenceWire wire = FindUncut(wireSequence, true) ?? FindUncut(wireSequence, false);
            if (FindUncut(wireSequence, true) != null)
            {
                // Moving on with a wire left that had to be cut is a strike.
                yield return defuseBot.ChangeToAndSelect(wireSequence.DownButton.GetComponent<Selectable>());
            }
            else if (wire != null)
            {
                // This is reached only when the page has no uncut wire left to cut, so wire here
                // is one that the rules say to leave.
                yield return defuseBot.ChangeToAndSelect(wire.GetComponent<Selectable>());
            }
            else
            {
                // The page has no uncut wire of either kind, so the step can only move on.
                yield return defuseBot.ChangeToAndSelect(wireSequence.DownButton.GetComponent<Selectable>());
            }
        }

        protected WireSequenceWire FindUncut(WireSequenceComponent wireSequence, bool shouldBeSnipped)
        {
            int perPage = WireSequenceRuleSetGenerator.NUM_PER_PAGE;
            // Slots are laid out NUM_PER_PAGE to a page. If it were 3, page 1 would cover slots 3
            // to 5.
            for (int i = wireSequence.CurrentPage * perPage; i < (wireSequence.CurrentPage + 1) * perPage; i++)
            {
                WireSequenceComponent.WireConfiguration config = wireSequence.WireSequence[i];
                // Slots marked NoWire hold no wire and are skipped. The rule's verdict depends on
                // the wire's colour, its number and where it leads.
                if (!config.NoWire && !config.IsSnipped && RuleManager.Instance.WireSequenceRuleSet.ShouldBeSnipped(config.Color, config.Number, config.To) == shouldBeSnipped)
                {
                    return config.Wire;
                }
            }
            return null;
        }
    }
}
