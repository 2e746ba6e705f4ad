/*
 * Drives a Simon module. The rule set maps three things to a colour: the colour flashed at the
 * player's current input position, the bomb's strike count and whether the serial number has a
 * vowel. The solve step presses that colour's button, and the strike step presses the button after
 * it in index order.
 */
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using BombGame;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class SimonSolver : AbstractSolver
    {
        public SimonSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.Simon) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            return true;
        }

        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            SimonComponent simon = (SimonComponent)component;
            // The SimonColor value is used directly as the index into Buttons.
            yield return defuseBot.ChangeToAndSelect(simon.Buttons[(int)GetButtonToPress(simon)].GetComponent<Selectable>());
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            SimonComponent simon = (SimonComponent)component;
            // For example, colour index 2 with four buttons presses button 3, and the last index
            // wraps round to 0.
            int wrongIndex = ((int)GetButtonToPress(simon) + 1) % simon.Buttons.Length;
            yield return defuseBot.ChangeToAndSelect(simon.Buttons[wrongIndex].GetComponent<Selectable>());
        }

        protected SimonColor GetButtonToPress(SimonComponent simon)
        {
            bool serialHasVowel = QueryableBombProperty.SerialNumberHasVowel(simon.Bomb);
            // Strikes are read on every call, so the colour mapping follows each new strike.
            return RuleManager.Instance.SimonRuleSet.GetButtonToPress(simon.Sequence[simon.InputIndex], simon.Bomb.NumStrikes, serialHasVowel);
        }
    }
}
