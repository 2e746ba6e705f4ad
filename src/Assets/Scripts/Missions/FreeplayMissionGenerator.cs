using System.Collections.Generic;
using Assets.Scripts.Settings;

namespace Assets.Scripts.Missions
{
	/// <summary>
	/// Builds the mission for a freeplay bomb from the freeplay device's settings: the time, the
	/// module count (a needy module takes one of the slots), and one strike in hardcore; the
	/// player's vetoed modules are left out.
	/// </summary>
	public static class FreeplayMissionGenerator
	{
		public const string FREEPLAY_MISSION_ID = "freeplay";
		public const int NORMAL_STRIKES = 3;
		public const int HARDCORE_STRIKES = 1;

		public static Mission Generate(FreeplaySettings settings)
		{
			Mission mission = new Mission();
			mission.ID = FREEPLAY_MISSION_ID;
			mission.DisplayNameTerm = "Missions/freeplay_DisplayName";
			mission.GeneratorSetting.TimeLimit = settings.Time;
			mission.GeneratorSetting.NumStrikes = settings.IsHardCore ? HARDCORE_STRIKES : NORMAL_STRIKES;

			int solvableCount = settings.ModuleCount;
			if (settings.HasNeedy)
			{
				solvableCount--;
				mission.GeneratorSetting.ComponentPools.Add(new ComponentPool
				{
					Count = 1,
					ComponentTypes = MissionUtil.GetNeedyComponentList()
				});
			}
			// The player's freeplay vetoes (dossier, accessibility page) leave those modules out.
			List<ComponentTypeEnum> solvableTypes = MissionUtil.GetBaseGameSpecialComponentList(SpecialComponentTypeEnum.ALL_SOLVABLE);
			solvableTypes.RemoveAll(type => System.Array.IndexOf(PlayerSettingsManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto, type) >= 0);
			mission.GeneratorSetting.ComponentPools.Add(new ComponentPool
			{
				Count = solvableCount,
				ComponentTypes = solvableTypes
			});
			return mission;
		}
	}
}
