/*
 * Drives a Morse module one press per call. While the tuned frequency is below or above the chosen
 * one, the solve step presses up or down once; when the two match, it presses transmit. The bot
 * calls it again after each press. The strike step makes sure the frequency differs from the
 * chosen one and then transmits it.
 */
using Assets.Scripts.Missions;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class MorseCodeSolver : AbstractSolver
    {
        public MorseCodeSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.Morse) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            return true;
        }

        /// <summary>
        /// Tunes one step towards the signalled word's frequency, then transmits.
        /// </summary>
        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            MorseCodeComponent morse = (MorseCodeComponent)component;
            KeypadButton button = morse.TransmitButton;
            if (morse.CurrentFrequency < morse.ChosenFrequency)
            {
                button = morse.UpButton;
            }
            else if (morse.CurrentFrequency > morse.ChosenFrequency)
            {
                button = morse.DownButton;
            }
            yield return defuseBot.ChangeToAndSelect(button.GetComponent<Selectable>());
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            MorseCodeComponent morse = (MorseCodeComponent)component;
            if (morse.CurrentFrequency == morse.ChosenFrequency)
            {
                // When the tuning is right, step off it before transmitting. This presses down
                // unless the index is already 0; at index 0 it presses up, so that the transmit
                // below sends a frequency that is not the chosen one.
                yield return defuseBot.ChangeToAndSelect((morse.CurrentFrequencyIndex > 0 ? morse.DownButton : morse.UpButton).GetComponent<Selectable>());
            }
            // This runs in both cases. If the frequency already differed, transmitting it as it
            // stands is the whole strike step.
            yield return defuseBot.ChangeToAndSelect(morse.TransmitButton.GetComponent<Selectable>());
        }
    }
}
