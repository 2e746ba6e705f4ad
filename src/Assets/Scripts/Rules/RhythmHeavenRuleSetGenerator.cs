/*
 * Creates RhythmHeavenRuleSet rules with fixed thresholds of 3. Each of the four kinds gets a
 * different don't-touch number drawn at random from 6 to 9.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace Assets.Scripts.Rules
{
	public class RhythmHeavenRuleSetGenerator : AbstractRuleSetGenerator
	{

		public static readonly int THRESHOLD_WIRE = 3;
		public static readonly int THRESHOLD_FUSE = 3;
		public static readonly int THRESHOLD_SWITCH = 3;
		public static readonly int THRESHOLD_KNOB = 3;
		public static readonly int DONT_TOUCH_MAX = 10;
		public static readonly int DONT_TOUCH_MIN = DONT_TOUCH_MAX - 4;

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			// DONT_TOUCH_MIN is 6, so the loop adds 6, 7, 8 and 9. The constructor argument only
			// sets the list's initial capacity.
			List<int> choices = new List<int>(DONT_TOUCH_MAX - DONT_TOUCH_MIN - 1);
			for (int i = DONT_TOUCH_MIN; i < DONT_TOUCH_MAX; i++)
			{
				choices.Add(i);
			}

			// Arguments are evaluated left to right, and each call removes the value it picks, so
			// the four numbers are distinct.
			RhythmHeavenRuleSet rules = new RhythmHeavenRuleSet(THRESHOLD_WIRE, RemoveRandomFromList(choices),
				THRESHOLD_FUSE, RemoveRandomFromList(choices),
				THRESHOLD_SWITCH, RemoveRandomFromList(choices),
				THRESHOLD_KNOB, RemoveRandomFromList(choices)
			);
			return rules;
		}

		protected virtual int RemoveRandomFromList(List<int> list)
		{
			int i = rand.Next(0, list.Count);
			int value = list[i];
			list.RemoveAt(i);
			return value;
		}

	}
}
