/*
 * Builds one score table row for a world-space table from TextMeshPro columns cloned from
 * PrefabText: team, one per round, then total. Configure gives placeholder data text and
 * ConfigureAsHeader gives localized headers, and SetData only writes once one of them has run.
 * Both set isConfigured and destroy the template after cloning, so only the first configure call
 * takes effect.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;

namespace Assets.Scripts.UI
{
	public class WorldSpaceScoreTableRow : ScoreTableRow
	{
		public TextMeshPro PrefabText;

		protected TextMeshPro teamName;
		protected TextMeshPro[] roundScores;
		protected TextMeshPro totalScore;

		/// <summary>
		/// Preferred column sizes in world-space units, fed to each clone's LayoutElement: team
		/// 0.45 wide, round and total 0.17, header rows 0.07 high and data rows 0.1.
		/// </summary>
		protected float teamNameColumnWidth = 0.45f;
		protected float roundColumnWidth = 0.17f;
		protected float headerRowHeight = 0.07f;
		protected float teamRowHeight = 0.1f;

		public override void Configure(int numRounds)
		{
			if (!isConfigured)
			{
				// Children are created in order, which fixes their sibling order as team, rounds,
				// total.
				this.teamName = this.AddColumn("Team", string.Empty, null, this.teamNameColumnWidth, this.teamRowHeight);

				this.roundScores = new TextMeshPro[numRounds];
				for (int i = 0; i < this.roundScores.Length; i++)
				{
					this.roundScores[i] = this.AddColumn("Score" + i, "-", null, this.roundColumnWidth, this.teamRowHeight);
				}

				this.totalScore = this.AddColumn("Total", "0", null, this.roundColumnWidth, this.teamRowHeight);

				// After this the template is gone and AddColumn would have nothing to clone, which
				// is why the method is guarded by isConfigured.
				Destroy(this.PrefabText.gameObject);
				this.isConfigured = true;
			}
		}

		public override void ConfigureAsHeader(int numRounds)
		{
			if (!isConfigured)
			{
				this.teamName = this.AddColumn("Team", null, "Tournament/header_team", this.teamNameColumnWidth, this.headerRowHeight);

				this.roundScores = new TextMeshPro[numRounds];
				for (int i = 0; i < this.roundScores.Length; i++)
				{
					this.roundScores[i] = this.AddColumn("Round" + i, null, "Tournament/header_round", this.roundColumnWidth, this.headerRowHeight);
					// Header numbering starts at 1, so Round0 displays round 1.
					Localization.SetParameter("ROUND_NUM", (i + 1).ToString(), this.roundScores[i].gameObject);
				}

				this.totalScore = this.AddColumn("Total", null, "Tournament/header_total", this.roundColumnWidth, this.headerRowHeight);

				Destroy(this.PrefabText.gameObject);
				this.isConfigured = true;
			}
		}

		protected TextMeshPro AddColumn(string name, string text, string term, float preferredWidth, float preferredHeight)
		{
			// The clone is placed under this row with local position and rotation reset to the
			// row's origin.
			TextMeshPro textClone = Instantiate(PrefabText, Vector3.zero, Quaternion.identity, this.transform);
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
				textClone.gameObject.AddComponent<Localize>();
				// Null or empty text means a localized column: a Localize component is added and
				// given the term.
				Localization.SetTerm(term, textClone.gameObject);
			}

			// Setup the layout
			textClone.gameObject.GetComponent<LayoutElement>().preferredWidth = preferredWidth;
			// Relies on PrefabText having a LayoutElement; without one these lookups return null
			// and throw.
			textClone.gameObject.GetComponent<LayoutElement>().preferredHeight = preferredHeight;

			return textClone;
		}
		
		public override void SetData(string name, List<string> scores, string totalScore)
		{
			// Does nothing until the row has been configured.
			if (isConfigured)
			{
				this.teamName.text = name;

				// Writes scores by index: fewer scores than rounds leaves the remaining columns as
				// they were, and more than numRounds throws IndexOutOfRangeException.
				for (int i = 0; i < scores.Count; i++)
				{
					this.roundScores[i].text = scores[i];
				}

				this.totalScore.text = totalScore;
			}
		}
	}
}
