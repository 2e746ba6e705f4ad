using Assets.Scripts.Missions;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class NeedyDischargeSolver : AbstractSolver
    {
        public NeedyDischargeSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.NeedyCapacitor) { }

        /// <summary>
        /// The capacitor runs on; the bot turns to it once half its time has run down.
        /// </summary>
        public override bool IsReadyToBeSolved(BombComponent component)
        {
            NeedyComponent needy = (NeedyComponent)component;
            return needy.State == NeedyComponent.NeedyStateEnum.Running && needy.TimeRemaining < needy.CountdownTime / 2f;
        }

        /// <summary>
        /// Holds the lever down until the capacitor's timer is back near full, then lets go.
        /// </summary>
        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            NeedyDischargeComponent discharge = (NeedyDischargeComponent)component;
            Selectable lever = discharge.DischargeButton.GetComponent<Selectable>();
            yield return defuseBot.ChangeSelectionTo(lever.x, lever.y);
            yield return defuseBot.SelectAndHold();
            while (discharge.State == NeedyComponent.NeedyStateEnum.Running && discharge.TimeRemaining < discharge.CountdownTime - 1f)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return defuseBot.ReleaseHeldSelection();
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            // Leaving the lever alone lets the capacitor overload when its timer runs out.
            yield return null;
        }
    }
}
