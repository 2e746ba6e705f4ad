/*
 * Drives a Password module one press per call. The solve step spins the first wheel that does not
 * show its letter of the word up one step. Once every wheel matches, it submits. The strike step
 * submits a word that differs from the right one, first spinning wheel 0 when the word is already
 * spelled.
 */
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class PasswordSolver : AbstractSolver
    {
        public PasswordSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.Password) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            // The wheels get their letters when the module activates.
            return component.IsActive;
        }

        /// <summary>
        /// Spins the first wheel that does not show its letter of the word one step; with the
        /// word spelled, submits.
        /// </summary>
        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            PasswordComponent password = (PasswordComponent)component;
            // Wheel i is compared with letter i of CorrectWord, so the word needs at least as many
            // letters as there are wheels.
            for (int i = 0; i < password.Spinners.Count; i++)
            {
                if (password.Spinners[i].GetCurrentChar() != password.CorrectWord[i])
                {
                    yield return defuseBot.ChangeToAndSelect(password.Spinners[i].UpButton.GetComponent<Selectable>());
                    // One press per step. Later wheels wait until the earlier ones match, on later
                    // calls.
                    yield break;
                }
            }
            yield return defuseBot.ChangeToAndSelect(password.SubmitButton.GetComponent<Selectable>());
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            PasswordComponent password = (PasswordComponent)component;
            bool spelled = true;
            for (int i = 0; i < password.Spinners.Count; i++)
            {
                // This accumulates over every wheel, so a single mismatch leaves spelled false.
                spelled &= password.Spinners[i].GetCurrentChar() == password.CorrectWord[i];
            }
            if (spelled)
            {
                // Spin wheel 0 up one step so that the letters submitted below are no longer the
                // spelled word.
                yield return defuseBot.ChangeToAndSelect(password.Spinners[0].UpButton.GetComponent<Selectable>());
            }
            yield return defuseBot.ChangeToAndSelect(password.SubmitButton.GetComponent<Selectable>());
        }
    }
}
