/*
 * Chooses which scoreboard the mirror overlay shows from the scene state, checked every
 * LateUpdate. Gameplay shows the mid-round board, and Setup and PostGame show the between-round
 * board. Transitioning leaves the current choice, and any other state hides both.
 */
using UnityEngine;
using UnityEngine.Assertions;

using Assets.Scripts.Tournaments;

public class MirrorOverlayScoreboard : MonoBehaviour
{
	public MidRoundScoreboard MidRoundScoreboard;
	public BetweenRoundScoreboard BetweenRoundScoreboard;

	private void Awake()
	{
		// Hide the scoreboard when first awaken or then any scene loads
		HideAll();
	}

	private void LateUpdate()
	{
		// With no SceneManager instance, both boards keep whatever visibility they already had.
		if (SceneManager.Instance != null)
		{
			switch (SceneManager.Instance.CurrentState)
			{
				case SceneManager.State.Gameplay:
					ShowMidRound();
					break;
				case SceneManager.State.Setup:
				case SceneManager.State.PostGame:
					ShowBetweenRound();
					break;
				case SceneManager.State.Transitioning:
					// no changes
					break;
				default:
					HideAll();
					break;
			}
		}
	}

	protected void ShowMidRound()
	{
		// Reactivating MidRoundScoreboard runs its OnEnable, which refreshes the round and team
		// text; SetActive(true) on an object that is already active does not run it again.
		MidRoundScoreboard.gameObject.SetActive(true);
		BetweenRoundScoreboard.gameObject.SetActive(false);
	}

	protected void ShowBetweenRound()
	{
		MidRoundScoreboard.gameObject.SetActive(false);
		BetweenRoundScoreboard.gameObject.SetActive(true);
	}

	protected void HideAll()
	{
		MidRoundScoreboard.gameObject.SetActive(false);
		BetweenRoundScoreboard.gameObject.SetActive(false);
	}
}
