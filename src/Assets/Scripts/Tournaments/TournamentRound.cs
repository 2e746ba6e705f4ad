using System.Collections.Generic;

namespace Assets.Scripts.Tournaments
{
	/// <summary>
	/// One round: every team in it plays the same seeded bomb in turn.
	/// </summary>
	public class TournamentRound
	{
		public List<TournamentTeam> Teams;
		public int CurrentTeamIndex;

		protected int seed;

		public TournamentRound(int seed, List<TournamentTeam> teams)
		{
			this.seed = seed;
			Teams = teams;
		}

		public int GetSeed()
		{
			return seed;
		}

		public TournamentTeam CurrentTeam
		{
			get { return CurrentTeamIndex < Teams.Count ? Teams[CurrentTeamIndex] : null; }
		}

		public bool IsComplete
		{
			get { return CurrentTeamIndex >= Teams.Count; }
		}
	}
}
