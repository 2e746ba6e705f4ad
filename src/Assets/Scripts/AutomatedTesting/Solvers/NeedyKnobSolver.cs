using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class NeedyKnobSolver : AbstractSolver
    {
        public NeedyKnobSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.NeedyKnob) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            return ((NeedyComponent)component).State == NeedyComponent.NeedyStateEnum.Running;
        }

        /// <summary>
        /// Turns the knob a quarter until it points the way the lights ask; the module checks it
        /// when its timer runs out.
        /// </summary>
        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            NeedyKnobComponent knob = (NeedyKnobComponent)component;
            if (knob.PointingKnob.CurrentRotation != RuleManager.Instance.NeedyKnobRuleSet.GetSolution(knob))
            {
                yield return defuseBot.ChangeToAndSelect(knob.PointingKnob.GetComponent<Selectable>());
            }
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            NeedyKnobComponent knob = (NeedyKnobComponent)component;
            if (knob.PointingKnob.CurrentRotation == RuleManager.Instance.NeedyKnobRuleSet.GetSolution(knob))
            {
                yield return defuseBot.ChangeToAndSelect(knob.PointingKnob.GetComponent<Selectable>());
            }
        }
    }
}
