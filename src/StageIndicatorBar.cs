using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of lights beside a staged module: the lights below the current stage are lit.
/// </summary>
public class StageIndicatorBar : MonoBehaviour
{
	/// <summary>
	/// One light per stage, bottom first.
	/// </summary>
	public List<GameObject> StageLights = new List<GameObject>();

	public int NumStages
	{
		get { return StageLights.Count; }
	}

	/// <summary>
	/// Lights the first <paramref name="stage"/> lights; a stage past the last lights them all.
	/// </summary>
	public void SetStage(int stage)
	{
		for (int i = 0; i < StageLights.Count; i++)
		{
			StageLights[i].SetActive(i < stage);
		}
	}
}
