using System;
using System.Collections.Generic;

namespace Assets.Scripts.Tournaments
{
	/// <summary>
	/// What a tournament is played with: the teams, the mission every turn plays, and the number of
	/// rounds. Each round's bomb seed is drawn from Seed.
	/// </summary>
	[Serializable]
	public class TournamentSettings
	{
		public List<string> TeamNames = new List<string>();
		public string MissionID = "firsttime";
		public int NumRounds = 3;
		public int Seed;
	}
}
