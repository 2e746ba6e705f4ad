/*
 * Drives TournamentManager by hand from inspector context-menu commands. Awake starts the
 * manager's initialization coroutine and finds the scene's whiteboard. The commands set a
 * tournament from the serialized settings, start it, or record a fake defused or exploded game
 * result and advance to the next turn. Each command refreshes the whiteboard afterwards. OnGUI
 * shows the manager's string form.
 */
using Assets.Scripts.Records;
using Assets.Scripts.Tournaments;
using System.Collections;
using UnityEngine;

public class TournamentTester : MonoBehaviour
{
	public TournamentSettings TournamentSettings;

	protected TournamentWhiteboard whiteboard;

	public void Awake()
	{
		StartCoroutine(Initialize());
		whiteboard = FindObjectOfType<TournamentWhiteboard>();
	}

	protected IEnumerator Initialize()
	{
		TournamentManager.Instance.Initialize();
		while (!TournamentManager.Instance.Initialized)
		{
			yield return null;
		}
	}

	[ContextMenu("Set Tournament")]
	public void SetTournament()
	{
		TournamentManager.Instance.CurrentTournament = new Tournament(TournamentSettings);
		whiteboard.UpdateState();
	}

	[ContextMenu("Start Tournament")]
	public void StartTournament()
	{
		// Starting only happens once Set Tournament has created a current tournament; otherwise
		// nothing is done.
		if (TournamentManager.Instance.CurrentTournament != null)
		{
			TournamentManager.Instance.CurrentTournament.Start();
			whiteboard.UpdateState();
		}
	}

	[ContextMenu("Fake Turn (Defused)")]
	public void FakeTurnDefuse()
	{
		FakeTurn(GameResultEnum.Defused);
	}

	[ContextMenu("Fake Turn (Explode)")]
	public void FakeTurnExplode()
	{
		FakeTurn(GameResultEnum.ExplodedDueToStrikes);
	}

	protected void FakeTurn(GameResultEnum result)
	{
		// The fake record uses a fixed mission ID and an elapsed time from the integer
		// Random.Range, whose upper bound is exclusive, so it falls between 0 and 299.
		TournamentManager.Instance.RecordGameResult(new GameRecord()
		{
			Result = result,
			MissionID = "firsttime",
			TimeElapsed = Random.Range(0, 300)
		});

		TournamentManager.Instance.CurrentTournament.StartNextTurn();

		whiteboard.UpdateState();
	}

	private void OnGUI()
	{
		GUILayout.Label(TournamentManager.Instance.ToString());
	}
}
