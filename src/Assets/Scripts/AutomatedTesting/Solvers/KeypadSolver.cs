/*
 * Presses one keypad button per step. The keypad rule set takes the component's pListIndex and its
 * buttons and returns the index of the button to press next, or in the strike step the index of a
 * wrong one. The bot then moves to that button and selects it.
 */
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class KeypadSolver : AbstractSolver
    {
        public KeypadSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.Keypad) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            return true;
        }

        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            KeypadComponent keypad = (KeypadComponent)component;
            // Each call presses a single button, so the caller repeats the step to enter the whole
            // sequence.
            int nextButtonIndex = RuleManager.Instance.KeypadRuleSet.GetNextSolutionIndex(keypad.pListIndex, keypad.buttons);
            Selectable desiredSelectable = keypad.buttons[nextButtonIndex].GetComponent<Selectable>();
            yield return defuseBot.ChangeToAndSelect(desiredSelectable);
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            KeypadComponent keypad = (KeypadComponent)component;
            int nextButtonIndex = RuleManager.Instance.KeypadRuleSet.GetNextStrikeIndex(keypad.pListIndex, keypad.buttons);
            Selectable desiredSelectable = keypad.buttons[nextButtonIndex].GetComponent<Selectable>();
            yield return defuseBot.ChangeToAndSelect(desiredSelectable);
        }
    }
}
