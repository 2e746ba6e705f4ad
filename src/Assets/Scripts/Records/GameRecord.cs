using System;
using Assets.Scripts.Settings;

namespace Assets.Scripts.Records
{
    /// <summary>
    /// One played round: the mission, how it ended, the times and every strike in order.
    /// </summary>
    [Serializable]
    public class GameRecord
    {
        public string MissionID;

        public GameResultEnum Result;

        /// <summary>
        /// Bomb timer seconds left and used when the round ended, and real seconds played.
        /// </summary>
        public float TimeRemaining;
        public float TimeElapsed;
        public float RealTimeElapsed;

        public StrikeSource[] Strikes = new StrikeSource[0];

        /// <summary>
        /// The settings of a freeplay round; null for a mission.
        /// </summary>
        public FreeplaySettings FreeplaySettings;

        public DateTime DatePlayed;
    }
}
