using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Tournaments
{
	public static class TournamentUtil
	{
		/// <summary>
		/// The score of a defused bomb: whole seconds left on its timer.
		/// </summary>
		public static int GetScore(float timeRemaining)
		{
			return Mathf.FloorToInt(timeRemaining);
		}

		/// <summary>
		/// Rebuilds a score table under container: a header row, then a row per team with its
		/// score for each round played and its total.
		/// </summary>
		public static void FillScoreTable(Transform container, ScoreTableRow rowPrefab, Tournament tournament)
		{
			foreach (Transform child in container.Cast<Transform>().ToList())
			{
				Object.Destroy(child.gameObject);
			}
			int numRounds = tournament.Rounds.Count;
			ScoreTableRow header = Object.Instantiate(rowPrefab, container);
			header.ConfigureAsHeader(numRounds);
			foreach (TournamentTeam team in tournament.Teams)
			{
				ScoreTableRow row = Object.Instantiate(rowPrefab, container);
				row.Configure(numRounds);
				List<string> scores = new List<string>();
				for (int i = 0; i < numRounds; i++)
				{
					scores.Add(team.Scores.ContainsKey(i) ? team.Scores[i].ToString() : "-");
				}
				row.SetData(team.Name, scores, team.TotalScore.ToString());
			}
		}
	}
}
