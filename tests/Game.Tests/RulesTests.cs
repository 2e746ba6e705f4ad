/*
 * Builds rule sets straight from their generators and checks them without modules. Each generator
 * must be repeatable per seed, Simon and Wire Sequence must give their default answers, mazes must
 * be connected with distinct identifier cells and SVG images, and the password wheels must spell
 * no second word. Fingerprint turns a rule set into comparable JSON and is used by
 * RuleManagerTests too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts.Manual;
using Assets.Scripts.Rules;
using BombGame;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Rule sets that stand apart from the modules' classes: seeds, default answers, the mazes and
	/// their images, and the password wheels.
	/// </summary>
	public class RulesTests
	{
		/// <summary>
		/// A rule set's data as JSON (delegates left out), to compare two builds.
		/// </summary>
		internal static string Fingerprint(AbstractRuleSet rules)
		{
			return JsonConvert.SerializeObject(rules, new JsonSerializerSettings { ContractResolver = new DataOnlyResolver() });
		}

		private class DataOnlyResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				// Delegate members such as solution methods hold no comparable data, so they are
				// skipped; the |= keeps members the base resolver already ignores.
				property.Ignored |= typeof(Delegate).IsAssignableFrom(property.PropertyType);
				return property;
			}
		}

		/// <summary>
		/// For every rule set generator, the same seed gives the same rules, another seed and the
		/// default seed other rules.
		/// </summary>
		[Fact]
		public void SameSeedGivesSameRulesAndAnotherSeedOtherRules()
		{
			Headless.Reset();
			// Factories give each build below a fresh generator, so nothing left in one instance
			// can shape the next build.
			Func<AbstractRuleSetGenerator>[] generators =
			{
				() => new ButtonRuleSetGenerator(), () => new KeypadRuleSetGenerator(), () => new MemoryRuleSetGenerator(),
				() => new MorseCodeRuleSetGenerator(), () => new NeedyKnobRuleSetGenerator(), () => new VennWireRuleSetGenerator(),
				() => new WhosOnFirstRuleSetGenerator(), () => new WireRuleSetGenerator(),
				() => new MazeRuleSetGenerator(), () => new SimonRuleSetGenerator(), () => new WireSequenceRuleSetGenerator()
			};
			foreach (Func<AbstractRuleSetGenerator> generator in generators)
			{
				string rules = Fingerprint(generator().GenerateRuleSet(2));
				Assert.Equal(rules, Fingerprint(generator().GenerateRuleSet(2)));
				Assert.NotEqual(rules, Fingerprint(generator().GenerateRuleSet(3)));
				// The default seed must differ from seed 2 as well, so seed 2 never reproduces the
				// default manual.
				Assert.NotEqual(rules, Fingerprint(generator().GenerateRuleSet(AbstractRuleSetGenerator.DEFAULT_SEED)));
			}
		}

		[Fact]
		public void SimonAndWireSequenceDefaultAnswers()
		{
			Headless.Reset();
			SimonRuleSet simon = (SimonRuleSet)new SimonRuleSetGenerator().GenerateRuleSet(AbstractRuleSetGenerator.DEFAULT_SEED);
			// Under the default seed, a red flash with no strikes asks for green, and one strike
			// changes that answer.
			Assert.Equal(SimonColor.Green, simon.GetButtonToPress(SimonColor.Red, 0, false));
			Assert.NotEqual(SimonColor.Green, simon.GetButtonToPress(SimonColor.Red, 1, false));
			// Strikes past the last row count as the last row.
			Assert.Equal(SimonColor.Red, simon.GetButtonToPress(SimonColor.Yellow, 4, true));

			WireSequenceRuleSet wireSequence = (WireSequenceRuleSet)new WireSequenceRuleSetGenerator().GenerateRuleSet(AbstractRuleSetGenerator.DEFAULT_SEED);
			// Black: the first is cut on A or B, the second only on C.
			Assert.True(wireSequence.ShouldBeSnipped(WireColor.black, 1, 0));
			// The first black wire on C (index 2) stays, while the second black wire on C is cut.
			Assert.False(wireSequence.ShouldBeSnipped(WireColor.black, 1, 2));
			Assert.True(wireSequence.ShouldBeSnipped(WireColor.black, 2, 2));
		}

		[Fact]
		public void MazesAreConnectedAndToldApartAndTheirImagesAreWritten()
		{
			Headless.Reset();
			foreach (int seed in new int[] { AbstractRuleSetGenerator.DEFAULT_SEED, 2 })
			{
				List<Maze> mazes = ((MazeRuleSet)new MazeRuleSetGenerator().GenerateRuleSet(seed)).Mazes;
				// Shared by all mazes of one seed, so an identifier position repeated in any two
				// of them fails Add.
				HashSet<string> identifiers = new HashSet<string>();
				foreach (Maze maze in mazes)
				{
					// Every cell is reached from a corner through open sides, open both ways.
					HashSet<MazeCell> reached = new HashSet<MazeCell> { maze.GetCell(0, 0) };
					// Breadth-first search from the corner; cells are marked as reached when they
					// are enqueued, so each is dequeued and its identifier counted only once.
					Queue<MazeCell> next = new Queue<MazeCell>(reached);
					while (next.Count > 0)
					{
						MazeCell cell = next.Dequeue();
						if (cell.IsIdentifier)
						{
							Assert.True(identifiers.Add(cell.X + "," + cell.Y));
						}
						foreach (List<MazeCell> column in maze.CellGrid)
						{
							foreach (MazeCell other in column)
							{
								if (!reached.Contains(other) && !MazeCell.WallBetween(cell, other, false))
								{
									// Openness must hold both ways; a wall seen from only one side
									// fails here.
									Assert.False(MazeCell.WallBetween(other, cell, false));
									reached.Add(other);
									next.Enqueue(other);
								}
							}
						}
					}
					// The test expects 36 cells to be reached from the corner.
					Assert.Equal(36, reached.Count);
				}
				// Because every Add was distinct, this requires twice the maze count in distinct
				// identifier positions across the seed's mazes.
				Assert.Equal(2 * mazes.Count, identifiers.Count);

				string dir = Directory.CreateTempSubdirectory().FullName;
				MazeImageGenerator.BuildMazeImages(dir, mazes);
				for (int i = 0; i < mazes.Count; i++)
				{
					string svg = File.ReadAllText(Path.Combine(dir, "maze", "maze" + i + ".svg"));
					Assert.StartsWith("<svg", svg);
					// Splitting on the marker gives one more piece than there are occurrences, so
					// this checks for exactly two green strokes.
					Assert.Equal(2, svg.Split("stroke=\"green\"").Length - 1);
				}
			}
		}

		[Fact]
		public void PasswordWheelsSpellOnlyTheChosenWord()
		{
			Headless.Reset();
			PasswordRuleSet rules = (PasswordRuleSet)new PasswordRuleSetGenerator().GenerateRuleSet(AbstractRuleSetGenerator.DEFAULT_SEED);
			Assert.Equal(35, rules.possibleWords.Count);
			// Each round checks the word GetWord returns against every possible word.
			for (int round = 0; round < 20; round++)
			{
				string word = rules.GetWord();
				List<List<char>> wheels = rules.GetCharacterValues(word);
				// Keeps each word whose letter at every wheel position is on that wheel; only the
				// chosen word may survive.
				List<string> spellable = rules.possibleWords.FindAll(other =>
				{
					for (int i = 0; i < wheels.Count; i++)
					{
						if (!wheels[i].Contains(other[i]))
						{
							return false;
						}
					}
					return true;
				});
				Assert.Equal(new List<string> { word }, spellable);
				Assert.True(wheels.TrueForAll(wheel => wheel.Count <= rules.CharactersPerPosition + 1));
			}
		}
	}
}
