using Assets.Scripts.Missions;
using Assets.Scripts.Tournaments;
using Assets.Scripts.UI;
using UnityEngine;

/// <summary>
/// The setup room's tournament board: the score table and the detail page of the current turn's
/// mission, whose start button plays it.
/// </summary>
public class TournamentWhiteboard : MonoBehaviour
{
	public TournamentDetailPage TournamentDetailPage;
	public Transform ScoreTable;
	public ScoreTableRow RowPrefab;

	private void Start()
	{
		UpdateState();
	}

	public void UpdateState()
	{
		Tournament tournament = TournamentManager.Instance.CurrentTournament;
		if (tournament == null)
		{
			return;
		}
		TournamentUtil.FillScoreTable(ScoreTable, RowPrefab, tournament);
		TournamentDetailPage.SetMission(tournament.IsComplete ? null : MissionManager.Instance.GetMission(tournament.Settings.MissionID));
	}
}
