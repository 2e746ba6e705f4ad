/*
 * Declares the stat and achievement IDs and fills two static tables from them. Each stat gets its
 * value bounds, and each achievement names the stat it watches and the value that unlocks it.
 * Initialize clears both tables before refilling them, so calling it again adds no duplicates;
 * until it runs, both tables are empty.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Stats
{
    /// <summary>
    /// The stats the game counts and the achievements they unlock.
    /// </summary>
    public static class StatsIDs
    {
        public const string STAT_STRIKES = "STAT_STRIKES";
        public const string STAT_MODULES_DISARMED = "STAT_MODULES_DISARMED";
        public const string STAT_MODULE_TYPE_PROGRESS = "STAT_MODULE_TYPE_PROGRESS";

        public const string ACH_FIRST_STRIKE = "ACH_FIRST_STRIKE";
        public const string ACH_FIRST_MODULE = "ACH_FIRST_MODULE";
        public const string ACH_HUNDRED_MODULES = "ACH_HUNDRED_MODULES";
        public const string ACH_ELEVEN_MODULE_TYPES = "ACH_ELEVEN_MODULE_TYPES";

        public static Dictionary<string, StatInfo> Stats = new Dictionary<string, StatInfo>();
        public static Dictionary<string, AchievementInfo> Achievements = new Dictionary<string, AchievementInfo>();

        public static void Initialize()
        {
            Stats.Clear();
            // MinInt = 0 is the lower bound that StatsManager clamps these counters to.
            Stats[STAT_STRIKES] = new StatInfo { Type = StatType.Int, MinInt = 0 };
            Stats[STAT_MODULES_DISARMED] = new StatInfo { Type = StatType.Int, MinInt = 0 };
            Stats[STAT_MODULE_TYPE_PROGRESS] = new StatInfo { Type = StatType.Int, MinInt = 0 };

            Achievements.Clear();
            // Two achievements watch STAT_MODULES_DISARMED at different thresholds, so one change
            // can unlock both. For example, a jump from 0 to 100 passes both 1 and 100.
            Achievements[ACH_FIRST_STRIKE] = new AchievementInfo { Type = AchievementType.StatValue, Stat = STAT_STRIKES, StatUnlockValue = 1 };
            Achievements[ACH_FIRST_MODULE] = new AchievementInfo { Type = AchievementType.StatValue, Stat = STAT_MODULES_DISARMED, StatUnlockValue = 1 };
            Achievements[ACH_HUNDRED_MODULES] = new AchievementInfo { Type = AchievementType.StatValue, Stat = STAT_MODULES_DISARMED, StatUnlockValue = 100 };
            Achievements[ACH_ELEVEN_MODULE_TYPES] = new AchievementInfo { Type = AchievementType.StatValue, Stat = STAT_MODULE_TYPE_PROGRESS, StatUnlockValue = 11 };
        }
    }
}
