using Assets.Scripts.Records;
using Assets.Scripts.Services.Leaderboard;

namespace Assets.Scripts.Services
{
	/// <summary>
	/// The platform's online services: leaderboards and achievements.
	/// </summary>
	public abstract class AbstractServices
	{
		protected static AbstractServices instance;

		/// <summary>
		/// The services of the platform this program runs on.
		/// </summary>
		public static AbstractServices Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LocalServices();
				}
				return instance;
			}
		}

		public LeaderboardMediator LeaderboardMediator { get; protected set; }

		protected AbstractServices()
		{
			LeaderboardMediator = new LeaderboardMediator();
		}

		public abstract void Initialize();

		/// <summary>
		/// Called once the saved records are loaded.
		/// </summary>
		public abstract void OnDataLoaded();

		public abstract void OnUpdate();

		public abstract bool LeaderboardsSupported();

		public abstract bool SupportsBulkLeaderboardSubmission();

		/// <summary>
		/// True while unlocked achievements wait to be shown by the platform.
		/// </summary>
		public abstract bool HasQueuedAchievements();

		public abstract void SubmitLeaderboardScore(GameRecord record);
	}
}
