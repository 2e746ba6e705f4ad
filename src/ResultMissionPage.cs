/*
 * Fills the mission results page with the planned setup of the mission that was played: its time
 * limit, module count and strike count. Values come from the mission's generator settings, looked
 * up by the current record's mission ID, not from how the run ended.
 */
using UnityEngine;
using TMPro;
using Assets.Scripts.Records;
using Assets.Scripts.Missions;

public abstract class ResultMissionPage : ResultPage
{
	public TextMeshPro InitialTime;
	public TextMeshPro NumModules;
	public TextMeshPro NumStrikes;

	public override void ShowResultsPage(OnDismissEvent onDismiss, float delayBeforeInteractionAllowed)
	{
		base.ShowResultsPage(onDismiss, delayBeforeInteractionAllowed);
		var record = RecordManager.Instance.GetCurrentRecord();
		var mission = MissionManager.Instance.GetMission(record.MissionID);

		// Display  the Timer
		var time = System.TimeSpan.FromSeconds(mission.GeneratorSetting.TimeLimit);
		// Shows whole total minutes and two-digit seconds; a 300-second limit reads "5:00".
		InitialTime.text = string.Format("{0}:{1:00}", (int)time.TotalMinutes, time.Seconds);

		// Display the Modules
		var moduleCount = mission.GeneratorSetting.GetComponentCount();
		Localization.SetTerm("BombBinder/txtModuleCount", NumModules.gameObject);
		Localization.SetParameter("MODULE_COUNT", moduleCount.ToString(), NumModules.gameObject);

		// Display the Strikes
		var strikeCount = mission.GeneratorSetting.NumStrikes;
		// The strike count is passed into the term's STRIKE_COUNT placeholder.
		Localization.SetTerm("BombBinder/txtStrikeCount", NumStrikes.gameObject);
		Localization.SetParameter("STRIKE_COUNT", strikeCount.ToString(), NumStrikes.gameObject);
	}
}
