/*
 * Drives the vent-gas needy module. It counts as ready whenever it is running, and the solve step
 * answers the question shown. The strike step always answers yes, which is wrong only for the
 * detonate question, so CanCauseStrike allows a strike attempt only while that question is up.
 */
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class NeedyVentSolver : AbstractSolver
    {
        public NeedyVentSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.NeedyVentGas) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            return ((NeedyComponent)component).State == NeedyComponent.NeedyStateEnum.Running;
        }

        /// <summary>
        /// "Vent gas?" is answered yes, "Detonate?" no.
        /// </summary>
        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            NeedyVentComponent vent = (NeedyVentComponent)component;
            KeypadButton button = (vent.Question == NeedyVentComponent.QuestionEnum.VENT) ? vent.YesButton : vent.NoButton;
            yield return defuseBot.ChangeToAndSelect(button.GetComponent<Selectable>());
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            // Yes is the right answer to VENT, so this press can only strike when the question is
            // DETONATE, which is what CanCauseStrike checks.
            yield return defuseBot.ChangeToAndSelect(((NeedyVentComponent)component).YesButton.GetComponent<Selectable>());
        }

        public override bool CanCauseStrike(BombComponent component)
        {
            NeedyVentComponent vent = (NeedyVentComponent)component;
            return IsReadyToBeSolved(component) && vent.Question == NeedyVentComponent.QuestionEnum.DETONATE;
        }
    }
}
