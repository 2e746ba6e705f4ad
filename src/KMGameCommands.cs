using System;
using UnityEngine;

/// <summary>
/// Commands a mod may give the game: starting one of the mods' missions by ID with a seed.
/// ModGameCommands carries them out.
/// </summary>
public class KMGameCommands : MonoBehaviour
{
	public Action<string, int> OnStartMission;

	public void StartMission(string missionID, int seed)
	{
		if (OnStartMission != null)
		{
			OnStartMission(missionID, seed);
		}
	}
}
