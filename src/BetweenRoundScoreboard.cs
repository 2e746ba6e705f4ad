using Assets.Scripts.Tournaments;
using Assets.Scripts.UI;
using UnityEngine;

/// <summary>
/// The mirror overlay's table of scores, shown between turns.
/// </summary>
public class BetweenRoundScoreboard : MonoBehaviour
{
	public Transform ScoreTable;
	public ScoreTableRow RowPrefab;

	private void OnEnable()
	{
		if (TournamentManager.Instance.CurrentTournament != null)
		{
			TournamentUtil.FillScoreTable(ScoreTable, RowPrefab, TournamentManager.Instance.CurrentTournament);
		}
	}
}
