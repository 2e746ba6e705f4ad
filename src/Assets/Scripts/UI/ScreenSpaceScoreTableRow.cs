/*
 * Builds one score table row out of uGUI Text columns cloned from TextPrefab: a team column, one
 * column per round and a total column. Configure makes a data row with placeholder text, and
 * ConfigureAsHeader makes a localized header row. One of them must run before SetData fills in the
 * texts. Only the first configure call takes effect, because both set isConfigured and destroy the
 * prefab after cloning it.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
	public class ScreenSpaceScoreTableRow : ScoreTableRow
	{
		public Text TextPrefab;

		protected Text teamName;
		protected Text[] roundScores;
		protected Text totalScore;

		/// <summary>
		/// Preferred sizes handed to each column's LayoutElement, in canvas units: the team column
		/// is 700 wide, round and total columns 150, header rows 50 high and data rows 60.
		/// </summary>
		protected float teamNameColumnWidth = 700f;
		protected float roundColumnWidth = 150f;
		protected float headerRowHeight = 50f;
		protected float teamRowHeight = 60f;

		public override void Configure(int numRounds)
		{
			if (!isConfigured)
			{
				// Columns are added as children in order, so their sibling order is team, then
				// each round, then total.
				this.teamName = this.AddColumn("Team", string.Empty, null, this.teamNameColumnWidth, this.teamRowHeight);

				this.roundScores = new Text[numRounds];
				for (int i = 0; i < this.roundScores.Length; i++)
				{
					this.roundScores[i] = this.AddColumn("Score" + i, "-", null, this.roundColumnWidth, this.teamRowHeight);
				}

				this.totalScore = this.AddColumn("Total", "0", null, this.roundColumnWidth, this.teamRowHeight);

				// The template is destroyed once cloning is done, so AddColumn cannot run after
				// this; the isConfigured guard keeps a second configure call from trying.
				Destroy(this.TextPrefab.gameObject);
				this.isConfigured = true;
			}
		}

		public override void ConfigureAsHeader(int numRounds)
		{
			if (!isConfigured)
			{
				this.teamName = this.AddColumn("Team", null, "Tournament/header_team", this.teamNameColumnWidth, this.headerRowHeight);

				this.roundScores = new Text[numRounds];
				for (int i = 0; i < this.roundScores.Length; i++)
				{
					this.roundScores[i] = this.AddColumn("Round" + i, null, "Tournament/header_round", this.roundColumnWidth, this.headerRowHeight);
					// ROUND_NUM is 1-based: the column named Round0 gets 1, Round1 gets 2.
					Localization.SetParameter("ROUND_NUM", (i + 1).ToString(), this.roundScores[i].gameObject);
				}

				this.totalScore = this.AddColumn("Total", null, "Tournament/header_total", this.roundColumnWidth, this.headerRowHeight);

				Destroy(this.TextPrefab.gameObject);
				this.isConfigured = true;
			}
		}

		protected Text AddColumn(string name, string text, string term, float preferredWidth, float preferredHeight)
		{
			// The clone is parented to this row, and its local position and rotation are zeroed so
			// it starts at the row's origin.
			Text textClone = Instantiate(TextPrefab, Vector3.zero, Quaternion.identity, this.transform);
			textClone.gameObject.name = name;
			textClone.transform.localPosition = Vector3.zero;
			textClone.transform.localRotation = Quaternion.identity;

			// Set the text
			if (!string.IsNullOrEmpty(text))
			{
				textClone.text = text;
			}
			else
			{
				// Make it localized.
				textClone.gameObject.AddComponent<I2.Loc.Localize>();
				// A null or empty text takes this branch, which adds an I2 Localize component and
				// assigns the given term instead of literal text.
				Localization.SetTerm(term, textClone.gameObject);
			}

			// Setup the layout
			textClone.gameObject.GetComponent<LayoutElement>().preferredWidth = preferredWidth;
			// The prefab must carry a LayoutElement, because the clone's component is used without
			// a null check.
			textClone.gameObject.GetComponent<LayoutElement>().preferredHeight = preferredHeight;

			return textClone;
		}

		public override void SetData(string name, List<string> scores, string totalScore)
		{
			// Calls made before either configure method are ignored.
			if (isConfigured)
			{
				this.teamName.text = name;

				// Scores are matched to columns by position, so a shorter list leaves the later
				// round columns unchanged, but a list longer than numRounds throws
				// IndexOutOfRangeException.
				for (int i = 0; i < scores.Count; i++)
				{
					this.roundScores[i].text = scores[i];
				}

				this.totalScore.text = totalScore;
			}
		}
	}
}
