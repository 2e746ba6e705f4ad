/*
 * Fills the freeplay results page with the settings of the current record: time, module count,
 * needy and hardcore flags, each written through a localization term on its text object. It calls
 * the base method first, so the dismiss handler and button setup are in place before these labels
 * are filled. Subclasses still supply the display and skip behaviour that the base page requires.
 */
using UnityEngine;
using TMPro;
using Assets.Scripts.Records;

public abstract class ResultFreeplayPage : ResultPage
{
	public TextMeshPro FreeplayTime;
	public TextMeshPro FreeplayModules;
	public TextMeshPro FreeplayNeedy;
	public TextMeshPro FreeplayHardcore;

	public override void ShowResultsPage(OnDismissEvent onDismiss, float delayBeforeInteractionAllowed)
	{
		base.ShowResultsPage(onDismiss, delayBeforeInteractionAllowed);
		var record = RecordManager.Instance.GetCurrentRecord();

		// Display the Mission Name
		MissionName.SetTerm("Missions/freeplay_DisplayName");

		// Display the Time
		var time = System.TimeSpan.FromSeconds(record.FreeplaySettings.Time);
		// Minutes are total minutes and are not wrapped at an hour: 330 seconds shows "5:30" and
		// 3900 seconds shows "65:00".
		FreeplayTime.text = string.Format("{0}:{1:00}", (int)time.TotalMinutes, time.Seconds);

		// Display the Modules
		var moduleCount = record.FreeplaySettings.ModuleCount;
		Localization.SetTerm("BombBinder/txtModuleCount", FreeplayModules.gameObject);
		// The term holds a MODULE_COUNT placeholder that is filled with the count after the term
		// is set.
		Localization.SetParameter("MODULE_COUNT", moduleCount.ToString(), FreeplayModules.gameObject);
        // Display the Needies
		var needy = record.FreeplaySettings.HasNeedy ? "BombBinder/results_NeedyOn" : "BombBinder/results_NeedyOff";
        // Custom missions show a blank needy line instead of the on or off term.
        if (record.MissionID == ModMission.CUSTOM_MISSION_ID)
        {
            needy = "General/EMPTY";
        }
		Localization.SetTerm(needy, FreeplayNeedy.gameObject);
		// Display the Hardcore
		var hardcore = record.FreeplaySettings.IsHardCore ? "BombBinder/results_HardcoreOn" : "BombBinder/results_HardcoreOff";
		Localization.SetTerm(hardcore, FreeplayHardcore.gameObject);
	}
}
