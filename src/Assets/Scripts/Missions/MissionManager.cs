using System.Collections.Generic;
using log4net;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Missions
{
	/// <summary>
	/// Loads the mission database shipped with the game and looks missions up by ID.
	/// </summary>
	public class MissionManager
	{
		public const string GAME_OVERVIEW_MISSION_ID = "gameoverview";
		public const string CONTROLS_TUTORIAL_MISSION_ID = "controlstutorial";
		public const string MISSION_DB_PATH = "Missions/MissionDB";

		protected static ILog logger = LogManager.GetLogger(typeof(MissionManager));

		protected static MissionManager instance;

		public static MissionManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MissionManager();
				}
				return instance;
			}
		}

		public MissionDB MissionDB { get; protected set; }

		protected Dictionary<string, Mission> missions = new Dictionary<string, Mission>();

		public void Initialize()
		{
			TextAsset data = Resources.Load<TextAsset>(MISSION_DB_PATH);
			if (data == null)
			{
				logger.ErrorFormat("Mission database {0} not found", MISSION_DB_PATH);
				MissionDB = new MissionDB();
			}
			else
			{
				MissionDB = JsonConvert.DeserializeObject<MissionDB>(data.text);
			}

			missions.Clear();
			foreach (Mission mission in MissionDB.Missions)
			{
				missions[mission.ID] = mission;
			}
			logger.InfoFormat("Loaded {0} missions", missions.Count);
		}

		/// <summary>
		/// A mission of the database or of a loaded mod; null when no mission has the ID.
		/// </summary>
		public Mission GetMission(string missionID)
		{
			Mission mission;
			if (missionID != null && missions.TryGetValue(missionID, out mission))
			{
				return mission;
			}
			ModMission modMission = ModManager.Instance.ModMissions.Find(m => m.ID == missionID);
			return modMission != null ? modMission.ToMission() : null;
		}

		/// <summary>
		/// The mod module IDs the mission's pools name that no loaded mod provides.
		/// </summary>
		public List<string> GetMissingModuleNames(Mission mission)
		{
			List<string> missing = new List<string>();
			foreach (ComponentPool pool in mission.GeneratorSetting.ComponentPools)
			{
				foreach (string modType in pool.ModTypes)
				{
					if (!ModManager.Instance.HasModule(modType) && !missing.Contains(modType))
					{
						missing.Add(modType);
					}
				}
			}
			return missing;
		}
	}
}
