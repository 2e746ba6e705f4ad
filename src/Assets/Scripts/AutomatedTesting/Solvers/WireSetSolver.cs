/*
 * Drives a simple wires module. The rule set names one wire index as the solution. The solve step
 * cuts that wire, and the strike step cuts the first uncut wire that is not the solution.
 * CanCauseStrike stops strike attempts once no such wire is left.
 */
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class WireSetSolver : AbstractSolver
    {
        public WireSetSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.Wires) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            return true;
        }

        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            WireSetComponent wireSet = (WireSetComponent)component;
            // The solution is worked out afresh from the module on each call.
            int index = RuleManager.Instance.WireRuleSet.GetSolutionIndex(wireSet);
            yield return defuseBot.ChangeToAndSelect(wireSet.wires[index].GetComponent<Selectable>());
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            WireSetComponent wireSet = (WireSetComponent)component;
            yield return defuseBot.ChangeToAndSelect(wireSet.wires[FindUncutWrongWire(wireSet)].GetComponent<Selectable>());
        }

        public override bool CanCauseStrike(BombComponent component)
        {
            // Once every wrong wire is cut, only the right one is left.
            return base.CanCauseStrike(component) && FindUncutWrongWire((WireSetComponent)component) >= 0;
        }

        protected int FindUncutWrongWire(WireSetComponent wireSet)
        {
            int solution = RuleManager.Instance.WireRuleSet.GetSolutionIndex(wireSet);
            // Scans wires 0 to WireCount - 1 in order. For example, with a solution of 0 and wire
            // 1 already cut, it returns 2. With every other wire cut, it returns -1.
            for (int i = 0; i < wireSet.WireCount; i++)
            {
                if (i != solution && !wireSet.wires[i].Snipped)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
