using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Records;
using Assets.Scripts.Tournaments;
using log4net;
using UnityEngine;

/// <summary>
/// The results after a round: a room with the binder open at the page for the round (a mission,
/// freeplay or a tournament turn, defused or exploded). Continue goes back to the setup room,
/// Retry plays the same bomb settings again.
/// </summary>
public class PostGameState : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger("State");

	public Room Room;
	public ResultPage MissionDefusedPage;
	public ResultPage MissionExplodedPage;
	public ResultPage FreeplayDefusedPage;
	public ResultPage FreeplayExplodedPage;
	public ResultPage TournamentPage;
	public float DelayBeforeInteractionAllowed = 1f;

	void Awake()
	{
		Room.gameObject.SetActive(false);
	}

	public void EnterState(bool success)
	{
		logger.InfoFormat("Enter PostGameState (success: {0})", success);
		RecordManager.Instance.FinalizeRound();

		Room.gameObject.SetActive(true);
		Room.SetInitialState();
		SceneManager.Instance.PlayerController.SetPosition(Room.PlayerSpawnPosition.position, true);

		ResultPage page = GetResultPage(success);
		foreach (ResultPage other in Room.GetComponentsInChildren<ResultPage>(true))
		{
			other.gameObject.SetActive(other == page);
		}
		page.ShowResultsPage(OnDismiss, DelayBeforeInteractionAllowed);
		if (success)
		{
			MusicManager.Instance.PlayPostGameWinMusic();
		}
		else
		{
			MusicManager.Instance.PlayPostGameLoseMusic();
		}
	}

	protected ResultPage GetResultPage(bool success)
	{
		if (TournamentManager.Instance.IsRunningTournament())
		{
			return TournamentPage;
		}
		if (RecordManager.Instance.GetCurrentRecord().FreeplaySettings != null)
		{
			return success ? FreeplayDefusedPage : FreeplayExplodedPage;
		}
		return success ? MissionDefusedPage : MissionExplodedPage;
	}

	protected void OnDismiss(ResultPage.UserAction action)
	{
		KTInputManager.Instance.ClearSelection();
		if (action == ResultPage.UserAction.Retry)
		{
			SceneManager.Instance.EnterGameplayState(true);
		}
		else
		{
			SceneManager.Instance.ReturnToSetupState();
		}
	}
}
