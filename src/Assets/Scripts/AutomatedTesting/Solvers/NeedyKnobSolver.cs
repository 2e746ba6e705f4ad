using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class NeedyKnobSolver : AbstractSolver
    {
        public NeedyKnobSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.NeedyKnob) { }

        /// <summary>
        /// Only a running knob that points the wrong way needs the bot; one pointing right is left
        /// for the modules still to solve.
        /// </summary>
        public override bool IsReadyToBeSolved(BombComponent component)
        {
            NeedyKnobComponent knob = (NeedyKnobComponent)component;
            return knob.State == NeedyComponent.NeedyStateEnum.Running && knob.PointingKnob.CurrentRotation != RuleManager.Instance.NeedyKnobRuleSet.GetSolution(knob);
        }

        /// <summary>
        /// A running knob that points right strikes once it is turned away.
        /// </summary>
        public override bool CanCauseStrike(BombComponent component)
        {
            NeedyKnobComponent knob = (NeedyKnobComponent)component;
            return knob.State == NeedyComponent.NeedyStateEnum.Running && knob.PointingKnob.CurrentRotation == RuleManager.Instance.NeedyKnobRuleSet.GetSolution(knob);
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
