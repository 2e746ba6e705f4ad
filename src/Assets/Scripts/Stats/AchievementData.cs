/*
 * Holds the time an achievement was unlocked, as a DateTime value.
 */
using System;

namespace Assets.Scripts.Stats
{
    public class AchievementData
    {
        public DateTime TimeUnlocked;
    }
}
