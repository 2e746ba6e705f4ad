/*
 * Builds the rules for the simple wire module: for each wire count, an ordered list of rules in
 * which the first rule met names the wire to cut. With useDefault, fixed lists for 3 to 6 wires
 * are returned. Otherwise, for every count from WireSetComponent.MIN_WIRES to MAX_WIRES, NUM_RULES
 * random conditional rules are followed by one rule without queries. Cut pairs a WireSolutions
 * entry and its argument with queries built by ColorQuery and SerialOddQuery.
 */
using System;
using System.Collections.Generic;
using BombGame;

namespace Assets.Scripts.Rules
{
	public class WireRuleSetGenerator : AbstractRuleSetGenerator
	{
		/// <summary>
		/// This is the number of random conditional rules per wire count; each list then gets one
		/// more rule without queries, so it holds four.
		/// </summary>
		public static readonly int NUM_RULES = 3;

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			WireRuleSet rules = new WireRuleSet();
			if (useDefault)
			{
				// Position arguments are 1-based because CutWireAtPosition subtracts one, so 3
				// here means the third wire.
				rules.RulesByWireCount[3] = new List<Rule>
				{
					Cut(WireSolutions.CutWireAtPosition, "position", 3, ColorQuery(QueryableWireProperty.MoreThanOneWireOfColor, WireColor.white)),
					Cut(WireSolutions.CutWireAtPosition, "position", 1, ColorQuery(QueryableWireProperty.LastWireIsColor, WireColor.blue), SerialOddQuery()),
					Cut(WireSolutions.CutWireAtPosition, "position", 2, ColorQuery(QueryableWireProperty.NoWiresOfColor, WireColor.black)),
					Cut(WireSolutions.CutWireAtPosition, "position", 1),
				};
				rules.RulesByWireCount[4] = new List<Rule>
				{
					Cut(WireSolutions.CutFirstWireOfColor, "color", (int)WireColor.yellow, ColorQuery(QueryableWireProperty.ExactlyOneWireOfColor, WireColor.yellow)),
					Cut(WireSolutions.CutWireAtPosition, "position", 4, ColorQuery(QueryableWireProperty.NoWiresOfColor, WireColor.blue)),
					Cut(WireSolutions.CutWireAtPosition, "position", 2, ColorQuery(QueryableWireProperty.LastWireIsColor, WireColor.red)),
					Cut(WireSolutions.CutWireAtPosition, "position", 3),
				};
				rules.RulesByWireCount[5] = new List<Rule>
				{
					Cut(WireSolutions.CutLastWireOfColor, "color", (int)WireColor.black, SerialOddQuery(), ColorQuery(QueryableWireProperty.MoreThanOneWireOfColor, WireColor.black)),
					Cut(WireSolutions.CutWireAtPosition, "position", 1, ColorQuery(QueryableWireProperty.NoWiresOfColor, WireColor.white)),
					Cut(WireSolutions.CutLastWire, null, 0, ColorQuery(QueryableWireProperty.ExactlyOneWireOfColor, WireColor.red)),
					Cut(WireSolutions.CutWireAtPosition, "position", 2),
				};
				rules.RulesByWireCount[6] = new List<Rule>
				{
					Cut(WireSolutions.CutWireAtPosition, "position", 4, ColorQuery(QueryableWireProperty.NoWiresOfColor, WireColor.yellow), SerialOddQuery()),
					Cut(WireSolutions.CutFirstWireOfColor, "color", (int)WireColor.blue, ColorQuery(QueryableWireProperty.MoreThanOneWireOfColor, WireColor.blue)),
					Cut(WireSolutions.CutLastWire, null, 0, ColorQuery(QueryableWireProperty.LastWireIsColor, WireColor.white)),
					Cut(WireSolutions.CutWireAtPosition, "position", 3),
				};
				return rules;
			}

			Array colors = Enum.GetValues(typeof(WireColor));
			QueryableWireProperty[] presentQueries = new QueryableWireProperty[] { QueryableWireProperty.ExactlyOneWireOfColor, QueryableWireProperty.MoreThanOneWireOfColor, QueryableWireProperty.LastWireIsColor };
			for (int wireCount = WireSetComponent.MIN_WIRES; wireCount <= WireSetComponent.MAX_WIRES; wireCount++)
			{
				List<Rule> wireRules = new List<Rule>();
				for (int i = 0; i < NUM_RULES; i++)
				{
					WireColor color = (WireColor)colors.GetValue(rand.Next(colors.Length));
					List<Query> queries = new List<Query>();
					Rule rule;
					// Each of three rule shapes is chosen with chance 1/3. The first cuts the
					// first or last wire of a colour a query says is present; the second cuts a
					// fixed position when the colour is absent; the third cuts the last wire when
					// the colour is present.
					switch (rand.Next(3))
					{
						case 0:
							// Cutting a wire of the colour needs a query that says one is there.
							queries.Add(ColorQuery(presentQueries[rand.Next(presentQueries.Length)], color));
							if (rand.Next(2) == 0)
							{
								queries.Add(SerialOddQuery());
							}
							rule = Cut(rand.Next(2) == 0 ? WireSolutions.CutFirstWireOfColor : WireSolutions.CutLastWireOfColor, "color", (int)color, queries.ToArray());
							break;
						case 1:
							queries.Add(ColorQuery(QueryableWireProperty.NoWiresOfColor, color));
							if (rand.Next(2) == 0)
							{
								queries.Add(SerialOddQuery());
							}
							// rand.Next(1, wireCount + 1) gives 1..wireCount, so the position is
							// always within the wires; with 4 wires it is 1 to 4.
							rule = Cut(WireSolutions.CutWireAtPosition, "position", rand.Next(1, wireCount + 1), queries.ToArray());
							break;
						default:
							queries.Add(ColorQuery(presentQueries[rand.Next(presentQueries.Length)], color));
							rule = Cut(WireSolutions.CutLastWire, null, 0, queries.ToArray());
							break;
					}
					wireRules.Add(rule);
				}
				// The closing rule gets no queries, in the same way as the final rule of each
				// default list, and a random position from 1 to wireCount.
				wireRules.Add(Cut(WireSolutions.CutWireAtPosition, "position", rand.Next(1, wireCount + 1)));
				rules.RulesByWireCount[wireCount] = wireRules;
			}
			return rules;
		}

		protected static Rule Cut(Solution solution, string argName, int argValue, params Query[] queries)
		{
			Rule rule = RuleUtil.CreateRule(solution, queries);
			// Solutions that take no argument, such as CutLastWire, are given a null name, and
			// argValue is then dropped.
			if (argName != null)
			{
				rule.SolutionArgs[argName] = argValue;
			}
			return rule;
		}

		/// <summary>
		/// The colour is stored under the query's "color" key as its int enum value.
		/// </summary>
		protected static Query ColorQuery(QueryableWireProperty property, WireColor color)
		{
			return RuleUtil.CreateQuery(property, "color", (int)color);
		}

		/// <summary>
		/// The serial query takes no argument, hence the null name and the unused 0.
		/// </summary>
		protected static Query SerialOddQuery()
		{
			return RuleUtil.CreateQuery(QueryableBombProperty.SerialLastDigitOdd, null, 0);
		}
	}
}
