using UnityEngine;
using Newtonsoft.Json;
using Assets.Scripts.Settings;
using System;

namespace Assets.Scripts.AutomatedTesting
{
	/// <summary>
	/// Clone uses MemberwiseClone, a shallow copy, so the clone and the original share the same
	/// FreeplaySettings object.
	/// </summary>
	[Serializable]
	public class TestMissionData :ICloneable
	{
		// Provide a mission id (i.e. Mission:freeplay) to load a specific mission when the game starts, or otherwise
		// initialize the test mission data with the freeplay settings like fast vanish and tutorial mode.
		public string MissionID; 
		// The drag/drop editor will only show data out of these settings
		public FreeplaySettings FreeplaySettings;

		// If true, the RequestedBombSeed will be used as the bomb seed, and requests for bomb components will return the same set every time. Otherwise
		// the game will create a new seed based on time.
		public bool OverrideBombSeed;
		public int RequestedBombSeed=-1; // This is the seed that is asked to be used.
		[HideInInspector]
		public int ActualBombSeed=-1; // This is the seed the game says it actually used as a result of doing ProvideSetupInformation (the RequestedBombSeed, if any, plus a time offset)

		public string LangCode;

		public override string ToString()
		{
			string baseInfo = string.Empty;
			// When FreeplaySettings is set, it is described instead of MissionID, even if a
			// MissionID is also present.
			if (FreeplaySettings==null)
			{
				baseInfo = string.Format("Mission: {0}", this.MissionID);
			}
			else
			{
				baseInfo = string.Format("Freeplay: {0}", this.FreeplaySettings.ToString());
			}

			// The requested seed is shown only when the override is on. The actual seed is always
			// shown, as -1 until the game reports one.
			if (OverrideBombSeed)
			{
				return string.Format("{0} RequestedBombSeed: {1} ActualBombSeed: {2} Language: {3}", baseInfo, RequestedBombSeed, ActualBombSeed, LangCode);
			}
			else
			{
				return string.Format("{0} ActualBombSeed: {1} Language: {2}", baseInfo, ActualBombSeed, LangCode);
			}
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
