using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using log4net;

namespace Assets.Scripts.Tournaments
{
	/// <summary>
	/// Teams take turns on each round's seeded bomb. When the last round ends with the lead
	/// shared, the leading teams play a tie-breaker round, again until one team leads.
	/// </summary>
	public class Tournament
	{
		protected static ILog logger = LogManager.GetLogger(typeof(Tournament));

		public TournamentSettings Settings;
		public List<TournamentTeam> Teams;
		public List<TournamentRound> Rounds;
		public int CurrentRoundIndex;
		public bool IsStarted;

		protected System.Random random;

		public Tournament(TournamentSettings settings)
		{
			Settings = settings;
			random = new System.Random(settings.Seed);
			Teams = settings.TeamNames.Select(name => new TournamentTeam() { Name = name }).ToList();
			Rounds = new List<TournamentRound>();
			for (int i = 0; i < settings.NumRounds; i++)
			{
				Rounds.Add(new TournamentRound(random.Next(), Teams));
			}
		}

		public TournamentRound CurrentRound
		{
			get { return CurrentRoundIndex < Rounds.Count ? Rounds[CurrentRoundIndex] : null; }
		}

		public int CurrentRoundDisplayNum
		{
			get { return CurrentRoundIndex + 1; }
		}

		public bool IsTieBreaker
		{
			get { return CurrentRoundIndex >= Settings.NumRounds; }
		}

		public bool IsComplete
		{
			get { return IsStarted && CurrentRound == null; }
		}

		public void Start()
		{
			IsStarted = true;
			CurrentRoundIndex = 0;
			logger.InfoFormat("Tournament started: {0} teams, {1} rounds.", Teams.Count, Rounds.Count);
		}

		/// <summary>
		/// A defused bomb scores the time left on its timer (the record's mission's time limit less
		/// the time elapsed); an explosion scores nothing.
		/// </summary>
		public void RecordResult(GameRecord record)
		{
			int score = (record.Result == GameResultEnum.Defused) ? TournamentUtil.GetScore(MissionManager.Instance.GetMission(record.MissionID).GeneratorSetting.TimeLimit - record.TimeElapsed) : 0;
			CurrentRound.CurrentTeam.Scores[CurrentRoundIndex] = score;
			logger.InfoFormat("Round {0}, team {1}: {2}", CurrentRoundDisplayNum, CurrentRound.CurrentTeam.Name, score);
		}

		public void StartNextTurn()
		{
			CurrentRound.CurrentTeamIndex++;
			if (!CurrentRound.IsComplete)
			{
				return;
			}
			CurrentRoundIndex++;
			if (CurrentRoundIndex == Rounds.Count)
			{
				int best = Teams.Max(team => team.TotalScore);
				List<TournamentTeam> leaders = Teams.Where(team => team.TotalScore == best).ToList();
				if (leaders.Count > 1)
				{
					Rounds.Add(new TournamentRound(random.Next(), leaders));
				}
			}
		}
	}
}
