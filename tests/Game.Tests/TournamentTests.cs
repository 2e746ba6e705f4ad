/*
 * Drives tournaments through the shared TournamentManager. Turns end either directly through
 * RecordManager and Tournament, or through the setup room's whiteboard and results page, or
 * through TournamentTester's commands. Scores, team order, round seeds and tie breakers are then
 * checked on the tournament's state. Dispose clears the running tournament after each test,
 * because the manager outlives the test instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using Assets.Scripts.Tournaments;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TournamentTests : IDisposable
	{
		/// <summary>
		/// The tournament manager outlives a test; no other test may find a tournament running.
		/// </summary>
		public void Dispose()
		{
			TournamentManager.Instance.CurrentTournament = null;
		}

		/// <summary>
		/// Ends a turn as the game does: the round's record is closed (PostGameState), then the
		/// results page's dismissal starts the next turn (ResultTournamentPage).
		/// </summary>
		private static void PlayTurn(GameResultEnum result, float timeElapsed)
		{
			Tournament tournament = TournamentManager.Instance.CurrentTournament;
			RecordManager.Instance.StartNewRound(MissionManager.Instance.GetMission(tournament.Settings.MissionID), null, null);
			RecordManager.Instance.SetResult(result, timeElapsed, timeElapsed);
			RecordManager.Instance.FinalizeRound();
			tournament.StartNextTurn();
		}

		[Fact]
		public void TeamsTakeTurnsOnTheRoundsSeedAndScoreTheTimeLeft()
		{
			Headless.Reset();
			// A fresh temporary data path keeps the records saved here apart from other tests'
			// data.
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			RecordManager.Instance.Initialize();
			MissionManager.Instance.Initialize();
			TournamentManager.Instance.CurrentTournament = new Tournament(new TournamentSettings() { TeamNames = new List<string>() { "Red", "Blue" }, NumRounds = 2, Seed = 7 });
			Tournament tournament = TournamentManager.Instance.CurrentTournament;
			// A tournament set as current does not count as running until Start is called.
			Assert.False(TournamentManager.Instance.IsRunningTournament());
			tournament.Start();
			// Kept so the test can show that the second team plays the same seed in the same
			// round.
			int firstSeed = tournament.CurrentRound.GetSeed();
			float timeLimit = MissionManager.Instance.GetMission(tournament.Settings.MissionID).GeneratorSetting.TimeLimit;

			// This leaves 100.5 seconds; the later assert expects 100 points, without the half
			// second.
			PlayTurn(GameResultEnum.Defused, timeLimit - 100.5f);
			Assert.Equal("Blue", tournament.CurrentRound.CurrentTeam.Name);
			Assert.Equal(firstSeed, tournament.CurrentRound.GetSeed());
			// An explosion from strikes scores nothing, whatever the elapsed time.
			PlayTurn(GameResultEnum.ExplodedDueToStrikes, 30f);

			Assert.Equal(100, tournament.Teams[0].TotalScore);
			Assert.Equal(0, tournament.Teams[1].TotalScore);
			// Once every team has played, the tournament moves to round 2 and Red starts again.
			Assert.Equal(2, tournament.CurrentRoundDisplayNum);
			Assert.Equal("Red", tournament.CurrentRound.CurrentTeam.Name);
			Assert.True(TournamentManager.Instance.IsActive);
		}

		[Fact]
		public void ATiedLeadPlaysATieBreakerBetweenTheLeaders()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			RecordManager.Instance.Initialize();
			MissionManager.Instance.Initialize();
			TournamentManager.Instance.CurrentTournament = new Tournament(new TournamentSettings() { TeamNames = new List<string>() { "Red", "Blue", "Green" }, NumRounds = 1 });
			Tournament tournament = TournamentManager.Instance.CurrentTournament;
			tournament.Start();
			float timeLimit = MissionManager.Instance.GetMission(tournament.Settings.MissionID).GeneratorSetting.TimeLimit;

			// Red and Blue both defuse with 50 seconds left, and Green explodes on time and scores
			// nothing, so the lead is a tie.
			PlayTurn(GameResultEnum.Defused, timeLimit - 50f);
			PlayTurn(GameResultEnum.Defused, timeLimit - 50f);
			PlayTurn(GameResultEnum.ExplodedDueToTime, timeLimit);

			Assert.True(tournament.IsTieBreaker);
			// Only the tied leaders play the tie breaker, in their original order.
			Assert.Equal(new List<string>() { "Red", "Blue" }, tournament.CurrentRound.Teams.ConvertAll(team => team.Name));
			// Red then leaves 10 seconds and Blue 20, so Blue totals 50 + 20 = 70 and the tie is
			// broken.
			PlayTurn(GameResultEnum.Defused, timeLimit - 10f);
			PlayTurn(GameResultEnum.Defused, timeLimit - 20f);

			Assert.True(tournament.IsComplete);
			// A completed tournament no longer counts as running.
			Assert.False(TournamentManager.Instance.IsRunningTournament());
			Assert.Equal(70, tournament.Teams[1].TotalScore);
		}

		[Fact]
		public void TheSetupRoomsWhiteboardStartsTheTurnsSeededBombAndItsResultsPageEndsTheTurn()
		{
			Tournament tournament = new Tournament(new TournamentSettings() { TeamNames = new List<string>() { "Red", "Blue" }, NumRounds = 1, Seed = 3 });
			TournamentManager.Instance.CurrentTournament = tournament;
			tournament.Start();
			SetupRoom room = MissionTests.StartInSetupRoom(false);
			Assert.True(room.TournamentWhiteboard.gameObject.activeInHierarchy);
			Assert.False(room.BombBinder.gameObject.activeSelf);

			MissionTests.Interact(room.TournamentWhiteboard.TournamentDetailPage.StartButton);
			Bomb bomb = MissionTests.WaitForBomb();
			// The bomb takes the current round's seed, so both teams' bombs in a round come from
			// one seed.
			Assert.Equal(tournament.CurrentRound.GetSeed(), bomb.Seed);

			// With one second left the timer soon runs out, so the game reaches PostGame.
			bomb.GetTimer().TimeRemaining = 1f;
			Assert.True(Headless.RunUntil(() => SceneManager.Instance.CurrentState == SceneManager.State.PostGame, 30f));
			ResultPage page = SceneManager.Instance.PostGameState.TournamentPage;
			Assert.True(page.gameObject.activeInHierarchy);
			Headless.RunFor(10f);
			// Continuing from the results page starts the next team's turn before the scene
			// returns to setup.
			MissionTests.ChooseWithDPad(page.ContinueButton);
			Assert.Equal("Blue", tournament.CurrentRound.CurrentTeam.Name);
			Assert.True(Headless.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentState == SceneManager.State.Setup, 20f));
		}

		/// <summary>
		/// The tournament tester's commands beside the setup room's whiteboard: a new tournament
		/// from its settings, started, then a defused and an exploded made-up turn; the defused
		/// one scores the time its mission had left, and the board shows it.
		/// </summary>
		[Fact]
		public void TheTesterSetsStartsAndFakesTurnsOnTheWhiteboard()
		{
			TournamentManager.Instance.CurrentTournament = new Tournament(new TournamentSettings() { TeamNames = new List<string>() { "Red", "Blue" }, NumRounds = 1 });
			TournamentManager.Instance.CurrentTournament.Start();
			SetupRoom room = MissionTests.StartInSetupRoom(false);
			TournamentTester tester = new GameObject("TournamentTester").AddComponent<TournamentTester>();
			tester.TournamentSettings = new TournamentSettings() { TeamNames = new List<string>() { "Green", "Gold" }, NumRounds = 2 };

			// SetTournament replaces the running tournament with one built from the tester's
			// settings, which Assert.Same then checks by reference.
			tester.SetTournament();
			tester.StartTournament();
			tester.FakeTurnDefuse();
			tester.FakeTurnExplode();
			Headless.Step();

			Tournament tournament = TournamentManager.Instance.CurrentTournament;
			Assert.Same(tester.TournamentSettings, tournament.Settings);
			Assert.Equal(2, tournament.CurrentRoundDisplayNum);
			int timeLimit = (int)MissionManager.Instance.GetMission("firsttime").GeneratorSetting.TimeLimit;
			// The faked defuse's score must fall within 299 of the first-time mission's time
			// limit, so its exact elapsed time is left open.
			Assert.InRange(tournament.Teams[0].TotalScore, timeLimit - 299, timeLimit);
			Assert.Equal(0, tournament.Teams[1].TotalScore);
			// Child 1 of the score table is expected to be the row for Green, the first team.
			Transform greenRow = room.TournamentWhiteboard.ScoreTable.GetChild(1);
			Assert.Equal("Green", greenRow.Find("Team").GetComponent<TMPro.TextMeshPro>().text);
			Assert.Equal(tournament.Teams[0].TotalScore.ToString(), greenRow.Find("Total").GetComponent<TMPro.TextMeshPro>().text);
		}
	}
}
