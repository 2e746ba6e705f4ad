using Assets.Scripts.Services;
using UnityEngine;

/// <summary>
/// The results page's leaderboard panel; shown only where the platform's services keep
/// leaderboards.
/// </summary>
public class LeaderboardPage : MonoBehaviour
{
	public GameObject Panel;

	public void TryDisplayLeaderboard()
	{
		Panel.SetActive(AbstractServices.Instance.LeaderboardsSupported());
	}
}
