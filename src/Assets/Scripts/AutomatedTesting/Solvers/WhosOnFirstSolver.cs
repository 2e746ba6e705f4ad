using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class WhosOnFirstSolver : AbstractSolver
    {
        public WhosOnFirstSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.WhosOnFirst) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            // Between stages the buttons stay up a moment with no display term.
            WhosOnFirstComponent whosOnFirst = (WhosOnFirstComponent)component;
            return whosOnFirst.ButtonsEmerged && whosOnFirst.CurrentDisplayTermIndex >= 0;
        }

        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            yield return PressFirst((WhosOnFirstComponent)component, true);
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            yield return PressFirst((WhosOnFirstComponent)component, false);
        }

        /// <summary>
        /// Presses the first button whose push the rule set judges right (or wrong, for a strike).
        /// </summary>
        protected IEnumerator PressFirst(WhosOnFirstComponent whosOnFirst, bool right)
        {
            for (int i = 0; i < whosOnFirst.Buttons.Length; i++)
            {
                if (RuleManager.Instance.WhosOnFirstRuleSet.ButtonPushed(whosOnFirst, i) == right)
                {
                    yield return defuseBot.ChangeToAndSelect(whosOnFirst.Buttons[i].GetComponent<Selectable>());
                    yield break;
                }
            }
        }
    }
}
