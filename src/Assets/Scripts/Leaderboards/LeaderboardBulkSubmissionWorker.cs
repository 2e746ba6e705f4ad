using Assets.Scripts.Records;
using Assets.Scripts.Services;

namespace Assets.Scripts.Leaderboards
{
	/// <summary>
	/// Sends the saved best records to the leaderboards, for services that take them in bulk.
	/// </summary>
	public class LeaderboardBulkSubmissionWorker
	{
		public void SubmitAllUnreportedScores()
		{
			foreach (GameRecord record in RecordManager.Instance.GetBestRecords())
			{
				AbstractServices.Instance.LeaderboardMediator.SubmitScore(record);
			}
		}
	}
}
