using log4net;
using UnityEngine;

/// <summary>
/// Carries out a mod's KMGameCommands: a mod mission named by its full ID is started as a custom
/// mission.
/// </summary>
public class ModGameCommands : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger(typeof(ModGameCommands));

	protected void Awake()
	{
		GetComponent<KMGameCommands>().OnStartMission = StartMission;
	}

	protected void StartMission(string missionID, int seed)
	{
		ModMission modMission = ModManager.Instance.ModMissions.Find(m => m.ID == missionID);
		if (modMission == null)
		{
			logger.WarnFormat("No mod mission with ID \"{0}\"", missionID);
			return;
		}
		SceneManager.Instance.StartCustomMission(modMission.ToMission(), seed);
	}
}
