/*
 * Abstract base for one score table row: subclasses build their columns once, then receive the
 * team name, round scores and total.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.UI
{
	public abstract class ScoreTableRow : MonoBehaviour
	{
		protected bool isConfigured;

		public abstract void Configure(int numRounds);
		public abstract void ConfigureAsHeader(int numRounds);

		public abstract void SetData(string name, List<string> scores, string totalScore);
	}
}
