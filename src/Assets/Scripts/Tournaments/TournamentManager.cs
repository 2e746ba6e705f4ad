/*
 * Keeps one lazily created tournament manager that holds the current tournament, and passes
 * finished game records on to it only while that tournament is running. Initialize only raises the
 * Initialized flag. ToString gives a plain text summary: the round, whose turn it is, then each
 * team's total score.
 */
using System.Text;
using Assets.Scripts.Records;

namespace Assets.Scripts.Tournaments
{
	public class TournamentManager
	{
		protected static TournamentManager instance;

		public static TournamentManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TournamentManager();
				}
				return instance;
			}
		}

		public bool Initialized { get; protected set; }

		public Tournament CurrentTournament { get; set; }

		public void Initialize()
		{
			Initialized = true;
		}

		public bool IsActive
		{
			get { return IsRunningTournament(); }
		}

		public bool IsRunningTournament()
		{
			// Running means started and not yet complete; outside that window RecordGameResult
			// drops the record.
			return CurrentTournament != null && CurrentTournament.IsStarted && !CurrentTournament.IsComplete;
		}

		public void RecordGameResult(GameRecord record)
		{
			if (IsRunningTournament())
			{
				CurrentTournament.RecordResult(record);
			}
		}

		public override string ToString()
		{
			if (CurrentTournament == null)
			{
				return "No tournament";
			}
			StringBuilder builder = new StringBuilder();
			// With no current round the turn shows "-", e.g. "Round 2 (tie-breaker), turn: -".
			builder.AppendFormat("Round {0}{1}, turn: {2}\n", CurrentTournament.CurrentRoundDisplayNum, CurrentTournament.IsTieBreaker ? " (tie-breaker)" : "", CurrentTournament.CurrentRound == null ? "-" : CurrentTournament.CurrentRound.CurrentTeam.Name);
			foreach (TournamentTeam team in CurrentTournament.Teams)
			{
				builder.AppendFormat("{0}: {1}\n", team.Name, team.TotalScore);
			}
			return builder.ToString();
		}
	}
}
