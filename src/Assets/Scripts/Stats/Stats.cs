/*
 * Serializable container of stat and achievement records, each keyed by a string. The constructor
 * creates both dictionaries, so they start non-null and empty.
 */
using System;
using UnityEngine;
using Assets.Scripts.Utility;

namespace Assets.Scripts.Stats
{
    [Serializable]
    public class Stats
    {
        public SerializableDictionary<string, StatData> StatsData;
        public SerializableDictionary<string, AchievementData> AchievementsData;

        public Stats()
        {
            StatsData = new SerializableDictionary<string, StatData>();
            AchievementsData = new SerializableDictionary<string, AchievementData>();
        }
    }
}
