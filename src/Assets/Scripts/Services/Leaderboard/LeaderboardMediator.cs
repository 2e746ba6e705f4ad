using Assets.Scripts.Records;
using log4net;

namespace Assets.Scripts.Services.Leaderboard
{
	/// <summary>
	/// Passes leaderboard requests to the platform's services, unless requests are switched off.
	/// </summary>
	public class LeaderboardMediator
	{
		protected static ILog logger = LogManager.GetLogger(typeof(LeaderboardMediator));

		/// <summary>
		/// While set (automated tests), no score reaches a leaderboard.
		/// </summary>
		public bool DisableLeaderboardRequests;

		public void SubmitScore(GameRecord record)
		{
			if (DisableLeaderboardRequests || !AbstractServices.Instance.LeaderboardsSupported())
			{
				logger.DebugFormat("Leaderboard request for {0} not sent.", record.MissionID);
				return;
			}
			AbstractServices.Instance.SubmitLeaderboardScore(record);
		}
	}
}
