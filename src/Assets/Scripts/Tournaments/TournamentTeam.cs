using System.Collections.Generic;

namespace Assets.Scripts.Tournaments
{
	public class TournamentTeam
	{
		public string Name;

		/// <summary>
		/// Score per round index; a round the team has not played has no entry.
		/// </summary>
		public Dictionary<int, int> Scores = new Dictionary<int, int>();

		public int TotalScore
		{
			get
			{
				int total = 0;
				foreach (int score in Scores.Values)
				{
					total += score;
				}
				return total;
			}
		}
	}
}
