/*
 * Keeps one ProgressionSaveData in memory. Initialize loads it from the progression file through
 * AbstractFileUtility, the Record methods change only the copy in memory, and
 * WriteProgressionSaveData writes it back. Anything recorded before the load callback runs goes
 * into the fresh object that the callback then replaces. Each list is kept free of duplicates by
 * checking Contains before every Add.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Missions;
using Assets.Scripts.Platform;
using Assets.Scripts.Rules;
using log4net;

namespace Assets.Scripts.Progression
{
	/// <summary>
	/// The player's progress: unlocked bomb classes (manual versions), first-time steps, beaten
	/// missions and module types disarmed. Saved to the progression file.
	/// </summary>
	public class ProgressionManager
	{
		public const string PROGRESSION_FILE = "progression.xml";

		/// <summary>
		/// The saved form of the progress.
		/// </summary>
		[Serializable]
		public class ProgressionSaveData
		{
			/// <summary>
			/// Holds manual version strings. HasUnlockedCurrentBombClass looks up RuleManager's
			/// current version here.
			/// </summary>
			public List<string> UnlockedBombClasses = new List<string>();
			public bool HasWatchedGameOverview;
			public bool HasCompletedControlsTutorial;
			public bool HasStartedAGame;
			public List<string> BeatenMissions = new List<string>();
			/// <summary>
			/// XmlSerializer writes enum values by member name. Reordering ComponentTypeEnum keeps
			/// saved files readable, but renaming a member makes the load fail.
			/// </summary>
			public List<ComponentTypeEnum> DisarmedComponentTypes = new List<ComponentTypeEnum>();
		}

		protected static ILog logger = LogManager.GetLogger(typeof(ProgressionManager));

		protected static ProgressionManager instance;

		public static ProgressionManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ProgressionManager();
				}
				return instance;
			}
		}

		public bool Initialized { get; protected set; }

		protected ProgressionSaveData saveData = new ProgressionSaveData();

		public void Initialize()
		{
			// Initialized is set only inside the load callback. A call made before that callback
			// has run starts another load.
			if (Initialized)
			{
				return;
			}
			AbstractFileUtility.Instance.LoadFile<ProgressionSaveData>(PROGRESSION_FILE, true, delegate(ProgressionSaveData data, bool success)
			{
				// A missing or unreadable file gives a new, empty record, so progress starts with
				// nothing unlocked.
				saveData = success && data != null ? data : new ProgressionSaveData();
				Initialized = true;
			});
		}

		/// <summary>
		/// True once a lock code for the current manual version was verified.
		/// </summary>
		public bool HasUnlockedCurrentBombClass()
		{
			// Strings must match exactly, so a class unlocked under another manual version does
			// not count.
			return saveData.UnlockedBombClasses.Contains(RuleManager.Instance.GetManualVersion());
		}

		public void RecordUnlockedBombClass(string manualVersion)
		{
			// Recording the same version twice leaves one entry. Nothing reaches the file until
			// WriteProgressionSaveData.
			if (!saveData.UnlockedBombClasses.Contains(manualVersion))
			{
				logger.InfoFormat("Unlocked bomb class {0}", manualVersion);
				saveData.UnlockedBombClasses.Add(manualVersion);
			}
		}

		public bool HasWatchedGameOverview()
		{
			return saveData.HasWatchedGameOverview;
		}

		public void RecordHasWatchedGameOverview()
		{
			saveData.HasWatchedGameOverview = true;
		}

		public bool HasCompletedControlsTutorial()
		{
			return saveData.HasCompletedControlsTutorial;
		}

		public void RecordCompletedControlsTutorial()
		{
			saveData.HasCompletedControlsTutorial = true;
		}

		/// <summary>
		/// Freeplay opens once the player has started a mission from the binder.
		/// </summary>
		public bool CanPlayFreeplay()
		{
			return saveData.HasStartedAGame;
		}

		public void RecordStartedAGame()
		{
			saveData.HasStartedAGame = true;
		}

		public bool HasBeatenMission(string missionID)
		{
			// An ID that was never recorded gives false. IDs match exactly, case included.
			return saveData.BeatenMissions.Contains(missionID);
		}

		public void RecordBeatMission(string missionID)
		{
			if (!saveData.BeatenMissions.Contains(missionID))
			{
				saveData.BeatenMissions.Add(missionID);
			}
		}

		public void RecordDisarmedComponent(ComponentTypeEnum componentType)
		{
			if (!saveData.DisarmedComponentTypes.Contains(componentType))
			{
				saveData.DisarmedComponentTypes.Add(componentType);
			}
		}

		public ComponentTypeEnum[] GetDisarmedComponentTypes()
		{
			// Returns a copy, so changing the array does not alter the saved list.
			return saveData.DisarmedComponentTypes.ToArray();
		}

		public void WriteProgressionSaveData()
		{
			// Saves the whole object in memory with no completion callback, so the caller is not
			// told when the save fails.
			AbstractFileUtility.Instance.Save<ProgressionSaveData>(PROGRESSION_FILE, saveData, true, null);
		}
	}
}
