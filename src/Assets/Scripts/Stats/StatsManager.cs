/*
 * Keeps the player's stat values and unlocked achievements in one Stats object, created when
 * Instance is first read and filled by the file-load callback. Stat changes go through
 * ReplaceStatValue, which clamps known IDs to their StatsIDs bounds, stores the value and checks
 * achievements; RecordStatChange adds to the current value through it. Newly unlocked IDs wait in
 * newAchievements until DisplayNewAchievements logs and clears them. WriteStatsSaveData saves the
 * Stats object.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Platform;
using log4net;
using UnityEngine;

namespace Assets.Scripts.Stats
{
    /// <summary>
    /// Counts the player's stats, unlocks the achievements they reach and saves both to the stats
    /// file. Loaded on first use.
    /// </summary>
    public class StatsManager
    {
        public const string STATS_FILE = "stats.xml";

        protected static ILog logger = LogManager.GetLogger(typeof(StatsManager));

        protected static StatsManager instance;

        public static StatsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StatsManager();
                    // Load runs right after construction, so the first read of Instance starts the
                    // load. Until the callback assigns stats, it holds an empty Stats.
                    instance.Load();
                }
                return instance;
            }
        }

        /// <summary>
        /// While set (automated tests), stats stay as they are.
        /// </summary>
        public bool DisableStatChanges;

        protected Stats stats = new Stats();

        protected List<string> newAchievements = new List<string>();

        protected void Load()
        {
            AbstractFileUtility.Instance.LoadFile<Stats>(STATS_FILE, true, delegate(Stats loaded, bool success)
            {
                stats = success && loaded != null ? loaded : new Stats();
            });
        }

        public void RecordStatChange(string statID, int change)
        {
            // IDs with no stored data read as 0, so a first change of +1 stores 1.
            ReplaceStatValue(statID, GetStatValue(statID) + change);
        }

        public void ReplaceStatValue(string statID, int value)
        {
            if (DisableStatChanges)
            {
                return;
            }
            StatInfo info;
            // IDs missing from StatsIDs.Stats are stored without clamping.
            if (StatsIDs.Stats.TryGetValue(statID, out info))
            {
                value = Mathf.Clamp(value, info.MinInt, info.MaxInt);
            }
            StatData data;
            if (!stats.StatsData.TryGetValue(statID, out data))
            {
                data = new StatData();
                stats.StatsData[statID] = data;
            }
            data.IntValue = value;
            // Achievements are checked against the clamped value that was just stored.
            CheckAchievements(statID, value);
        }

        protected int GetStatValue(string statID)
        {
            StatData data;
            return stats.StatsData.TryGetValue(statID, out data) ? data.IntValue : 0;
        }

        protected void CheckAchievements(string statID, int value)
        {
            foreach (KeyValuePair<string, AchievementInfo> achievement in StatsIDs.Achievements)
            {
                // Achievements already unlocked are skipped, so each is queued only once. A value
                // that later falls below the threshold does not remove the unlock.
                if (achievement.Value.Stat == statID && value >= achievement.Value.StatUnlockValue && !stats.AchievementsData.ContainsKey(achievement.Key))
                {
                    stats.AchievementsData[achievement.Key] = new AchievementData { TimeUnlocked = DateTime.Now };
                    newAchievements.Add(achievement.Key);
                }
            }
        }

        /// <summary>
        /// Shows the achievements unlocked since the last call, once each.
        /// </summary>
        public void DisplayNewAchievements()
        {
            foreach (string achievementID in newAchievements)
            {
                logger.InfoFormat("Achievement unlocked: {0}", achievementID);
            }
            newAchievements.Clear();
        }

        public void WriteStatsSaveData()
        {
            AbstractFileUtility.Instance.Save<Stats>(STATS_FILE, stats, true, null);
        }
    }
}
