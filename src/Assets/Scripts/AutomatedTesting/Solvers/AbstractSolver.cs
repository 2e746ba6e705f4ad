using Assets.Scripts.Missions;
using System.Collections.Generic;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    /// <summary>
    /// One solver per component type. The bot uses it to either advance a puzzle or deliberately
    /// cause a strike.
    /// </summary>
    public abstract class AbstractSolver
    {
        public ComponentTypeEnum ComponentType;
        protected DefuseBot defuseBot;

        public AbstractSolver(DefuseBot bot, ComponentTypeEnum componentType)
        {
            ComponentType = componentType;
            defuseBot = bot;
        }

        public abstract bool IsReadyToBeSolved(BombComponent component);
        public abstract IEnumerator PerformSolveStep(BombComponent component);
        public abstract IEnumerator PerformStrikeStep(BombComponent component);

        /// <summary>
        /// Returning false keeps the bot on this component until the step finishes.
        /// </summary>
        public virtual bool CanBeInterrupted()
        {
            return true;
        }

        public virtual bool CanCauseStrike(BombComponent component)
        {
            // A solved component accepts no more input, and one not ready takes none yet, so
            // neither can produce a strike.
            return !component.IsSolved && IsReadyToBeSolved(component);
        }
    }
}
