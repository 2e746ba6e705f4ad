using Assets.Scripts.Records;
using log4net;

namespace Assets.Scripts.Services
{
	/// <summary>
	/// The services of a platform with no online service: no leaderboards, nothing submitted and
	/// no achievement shown by a platform.
	/// </summary>
	public class LocalServices : AbstractServices
	{
		protected static ILog logger = LogManager.GetLogger(typeof(LocalServices));

		public override void Initialize()
		{
			logger.Info("No online services on this platform.");
		}

		public override void OnDataLoaded()
		{
		}

		public override void OnUpdate()
		{
		}

		public override bool LeaderboardsSupported()
		{
			return false;
		}

		public override bool SupportsBulkLeaderboardSubmission()
		{
			return false;
		}

		public override bool HasQueuedAchievements()
		{
			return false;
		}

		public override void SubmitLeaderboardScore(GameRecord record)
		{
		}
	}
}
