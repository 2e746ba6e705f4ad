/*
 * Drives a Memory module for the test bot. The solve step presses the button that the rule set
 * picks for the stage now showing, and the strike step presses the next button along, wrapping
 * round. Both read the stage from the module on each call, so one call acts on one stage, and the
 * bot must call again for the next stage once IsInputValid is true.
 */
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class MemorySolver : AbstractSolver
    {
        public MemorySolver(DefuseBot bot) : base(bot, ComponentTypeEnum.Memory) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            // The buttons sink between stages and take no input until they are back up.
            return ((MemoryComponent)component).IsInputValid;
        }

        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            MemoryComponent memory = (MemoryComponent)component;
            yield return defuseBot.ChangeToAndSelect(memory.Buttons[GetSolutionIndex(memory)].GetComponent<Selectable>());
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            MemoryComponent memory = (MemoryComponent)component;
            // The next button after the solution, wrapping round. With four buttons and a solution
            // of 3, (3 + 1) % 4 presses button 0. This differs from the solution whenever there
            // are two or more buttons.
            int wrongIndex = (GetSolutionIndex(memory) + 1) % memory.Buttons.Length;
            yield return defuseBot.ChangeToAndSelect(memory.Buttons[wrongIndex].GetComponent<Selectable>());
        }

        protected int GetSolutionIndex(MemoryComponent memory)
        {
            // The current stage selects its own list of rules. The rule found there supplies a
            // solution method, which turns the module and the rule's arguments into a button
            // index.
            Rule rule = Rule.GetFirstRuleMet(RuleManager.Instance.MemoryRuleSet.StageRules[memory.CurrentStage], memory);
            return rule.Solution.SolutionMethod(memory, rule.SolutionArgs);
        }
    }
}
