/*
 * Drives a Venn wire module one cut per step. FindUncut scans the active wires in order for the
 * first uncut wire whose rule verdict matches the flag. The solve step cuts the first wire that
 * should be cut, and the strike step cuts the first wire that should be left. If no wire matches,
 * the step presses nothing.
 */
using Assets.Scripts.Components.VennWire;
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class VennSolver : AbstractSolver
    {
        public VennSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.Venn) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            return true;
        }

        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            yield return CutFirst((VennWireComponent)component, true);
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            yield return CutFirst((VennWireComponent)component, false);
        }

        public override bool CanCauseStrike(BombComponent component)
        {
            // On top of the base check, a strike attempt needs an uncut wire that the rules say to
            // leave.
            return base.CanCauseStrike(component) && FindUncut((VennWireComponent)component, false) >= 0;
        }

        protected IEnumerator CutFirst(VennWireComponent venn, bool shouldBeSnipped)
        {
            // A result of -1 means that no uncut wire matches, and the step then ends without
            // pressing anything.
            int index = FindUncut(venn, shouldBeSnipped);
            if (index >= 0)
            {
                yield return defuseBot.ChangeToAndSelect(venn.ActiveWires[index].GetComponent<Selectable>());
            }
        }

        protected int FindUncut(VennWireComponent venn, bool shouldBeSnipped)
        {
            for (int i = 0; i < venn.ActiveWires.Length; i++)
            {
                // Snipped wires are skipped, so repeated steps move on to later wires.
                if (!venn.ActiveWires[i].Snipped && RuleManager.Instance.VennWireRuleSet.ShouldWireBeSnipped(venn, i, false) == shouldBeSnipped)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
