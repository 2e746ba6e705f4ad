using Assets.Scripts.Tournaments;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

/// <summary>
/// Shown while a bomb is live during a tournament; the round and team are set once on enable, the
/// score every frame.
/// </summary>
public class MidRoundScoreboard : MonoBehaviour
{
	public Canvas Canvas;
	public Text RoundText;
	public Text TeamText;
	public Text ScoreText;

	public void OnEnable()
	{
		// Update the round text once in OnEnable since this will never change in the middle of the round
		if (TournamentManager.Instance.IsRunningTournament())
		{
			// CurrentRound.CurrentTeam is read without a null check, so a running tournament is
			// assumed to have both.
			var tournament = TournamentManager.Instance.CurrentTournament;
			if (tournament != null)
			{
				SetRoundTerm(tournament);
				TeamText.text = tournament.CurrentRound.CurrentTeam.Name;

				// Clear out the score, this will update with the current score later on
				ScoreText.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// The last index in Rounds is the final round unless it is a tie breaker, e.g. with 3 rounds,
	/// indices 0 and 1 get the numbered label and index 2 gets the final label.
	/// </summary>
	protected void SetRoundTerm(Tournament tournament)
	{
		if (tournament.IsTieBreaker)
		{
			Localization.SetTerm("Tournament/label_tieBreakerRound", RoundText.gameObject);
		}
		else if (tournament.CurrentRoundIndex < tournament.Rounds.Count - 1)
		{
			Localization.SetTerm("Tournament/label_roundNum", RoundText.gameObject);
			Localization.SetParameter("ROUND_NUM", tournament.CurrentRoundDisplayNum.ToString(), RoundText.gameObject);
		}
		else // This is the Final Round
		{
			Localization.SetTerm("Tournament/label_finalRound", RoundText.gameObject);
		}
	}

	/// <summary>
	/// LateUpdate runs after the bomb timer's own Update, so the score matches this frame's
	/// remaining time.
	/// </summary>
	private void LateUpdate()
	{
		// only show during gameplay
		if (SceneManager.Instance != null &&
		    SceneManager.Instance.GameplayState != null &&
		    SceneManager.Instance.GameplayState.Bomb != null &&
		    SceneManager.Instance.GameplayState.Bomb.GetTimer() != null &&
		    SceneManager.Instance.GameplayState.Bomb.GetTimer().text != null &&
		    SceneManager.Instance.GameplayState.Bomb.GetTimer().text.text != null &&
		    SceneManager.Instance.GameplayState.Bomb.gameObject != null &&
		    SceneManager.Instance.GameplayState.Bomb.gameObject.activeInHierarchy)
		{
			Canvas.gameObject.SetActive(true);
			// The score comes from the time left on the timer, so it drops as the timer runs down.
			ScoreText.text = TournamentUtil.GetScore(SceneManager.Instance.GameplayState.Bomb.GetTimer().TimeRemaining).ToString();
		}
		else
		{
			Canvas.gameObject.SetActive(false);
		}
	}

}
