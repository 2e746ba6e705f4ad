using UnityEngine;
using Assets.Scripts.Missions;

/// <summary>
/// A mission from a mod, as the game lists it. CUSTOM_MISSION_ID stands for a mission built at run
/// time rather than found by ID.
/// </summary>
public class ModMission : ScriptableObject
{
	public const string CUSTOM_MISSION_ID = "custom";

	public string ID;
	public string ModID;
	public string DisplayName;
	public string Description;
	public GeneratorSetting GeneratorSetting;

	/// <summary>
	/// The ID is prefixed with the mod's, so two mods may use the same mission ID.
	/// </summary>
	public void ConfigureFrom(KMMission mission, string modID)
	{
		ModID = modID;
		ID = "mod_" + modID + "_" + mission.ID;
		name = ID;
		DisplayName = mission.DisplayName;
		Description = mission.Description;
		GeneratorSetting = mission.GeneratorSetting;
	}

	/// <summary>
	/// The mission as the game plays it; the mod's names stand where the game's missions have terms.
	/// </summary>
	public Mission ToMission()
	{
		return new Mission
		{
			ID = ID,
			DisplayNameTerm = DisplayName,
			DescriptionTerm = Description,
			GeneratorSetting = GeneratorSetting
		};
	}
}
