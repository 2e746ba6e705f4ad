using System;
using System.Collections.Generic;
using Assets.Scripts.Missions;
using Assets.Scripts.Platform;
using Assets.Scripts.Settings;
using log4net;
using UnityEngine;

namespace Assets.Scripts.Records
{
    /// <summary>
    /// Keeps the record of the round being played and the best (defused, most time left) record
    /// per mission, which is saved to the records file.
    /// </summary>
    public class RecordManager
    {
        public const string RECORDS_FILE = "records.xml";

        /// <summary>
        /// The saved form of the records.
        /// </summary>
        [Serializable]
        public class RecordsSaveData
        {
            public List<GameRecord> BestRecords = new List<GameRecord>();
        }

        protected static ILog logger = LogManager.GetLogger(typeof(RecordManager));

        protected static RecordManager instance;

        public static RecordManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RecordManager();
                }
                return instance;
            }
        }

        public bool Initialized { get; protected set; }

        /// <summary>
        /// While set (automated tests), finished rounds never replace a best record.
        /// </summary>
        public bool DisableBestRecords;

        protected RecordsSaveData saveData = new RecordsSaveData();

        protected GameRecord currentRecord;

        protected List<StrikeSource> currentStrikes = new List<StrikeSource>();

        protected float currentTimeLimit;

        public void Initialize()
        {
            if (Initialized)
            {
                return;
            }
            AbstractFileUtility.Instance.LoadFile<RecordsSaveData>(RECORDS_FILE, true, delegate(RecordsSaveData data, bool success)
            {
                saveData = success && data != null ? data : new RecordsSaveData();
                Initialized = true;
            });
        }

        public void StartNewRound(Mission mission, Bomb bomb, FreeplaySettings freeplaySettings)
        {
            currentRecord = new GameRecord();
            currentRecord.MissionID = mission.ID;
            currentRecord.DatePlayed = DateTime.Now;
            currentRecord.FreeplaySettings = freeplaySettings == null ? null : (FreeplaySettings)freeplaySettings.Clone();
            currentTimeLimit = freeplaySettings == null ? mission.GeneratorSetting.TimeLimit : freeplaySettings.Time;
            currentStrikes.Clear();
            logger.InfoFormat("New round of {0}", mission.ID);
        }

        public void RecordStrike(StrikeSource strikeSource)
        {
            if (currentRecord == null)
            {
                return;
            }
            currentStrikes.Add(strikeSource);
            currentRecord.Strikes = currentStrikes.ToArray();
        }

        /// <summary>
        /// Ends the current round. timeElapsed is bomb timer time, so it runs faster after strikes.
        /// </summary>
        public void SetResult(GameResultEnum result, float timeElapsed, float realTimeElapsed)
        {
            currentRecord.Result = result;
            currentRecord.TimeElapsed = timeElapsed;
            currentRecord.RealTimeElapsed = realTimeElapsed;
            currentRecord.TimeRemaining = result == GameResultEnum.ExplodedDueToTime ? 0f : Mathf.Max(0f, currentTimeLimit - timeElapsed);
            logger.InfoFormat("Round of {0} ended: {1}, {2} strikes, {3:0.00}s remaining", currentRecord.MissionID, result, currentRecord.Strikes.Length, currentRecord.TimeRemaining);
        }

        public GameRecord GetCurrentRecord()
        {
            return currentRecord;
        }

        /// <summary>
        /// Closes the current round: a defusal with more time left than the mission's best record
        /// becomes the new best, and a running tournament scores it for the team whose turn it is. The
        /// current record stays readable for the results.
        /// </summary>
        public void FinalizeRound()
        {
            if (currentRecord == null)
            {
                return;
            }
            if (!DisableBestRecords && currentRecord.Result == GameResultEnum.Defused)
            {
                GameRecord best = GetBestRecordForMission(currentRecord.MissionID);
                if (best == null || currentRecord.TimeRemaining > best.TimeRemaining)
                {
                    saveData.BestRecords.Remove(best);
                    saveData.BestRecords.Add(currentRecord);
                }
            }
            Tournaments.TournamentManager.Instance.RecordGameResult(currentRecord);
        }

        /// <summary>
        /// The defused record with the most time left, or null when the mission was never defused.
        /// </summary>
        public GameRecord GetBestRecordForMission(string missionID)
        {
            return saveData.BestRecords.Find(r => r.MissionID == missionID);
        }

        public List<GameRecord> GetBestRecords()
        {
            return saveData.BestRecords;
        }

        public void WriteRecordsSaveData()
        {
            AbstractFileUtility.Instance.Save<RecordsSaveData>(RECORDS_FILE, saveData, true, null);
        }
    }
}
