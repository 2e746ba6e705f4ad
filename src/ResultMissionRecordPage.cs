using System.Collections;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using Assets.Scripts.Utility;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Results of a mission: the mission's name, its time, modules and strikes, then the stamp, the time left and, after an explosion, its cause, typed
/// out one after the other.
/// </summary>
public class ResultMissionRecordPage : ResultMissionPage
{
	public TypewrittenText RemainingTimeTitle;
	public TypewrittenText RemainingTime;
	public TypewrittenText CauseOfExplosionTitle;
	public TypewrittenText CauseOfExplosion;
	public float AfterTextPause;

	protected GameRecord record;

	public override void ShowResultsPage(OnDismissEvent onDismiss, float delayBeforeInteractionAllowed)
	{
		record = RecordManager.Instance.GetCurrentRecord();
		MissionName.SetTerm(MissionManager.Instance.GetMission(record.MissionID).DisplayNameTerm);
		stamp.gameObject.SetActive(false);
		base.ShowResultsPage(onDismiss, delayBeforeInteractionAllowed);
	}

	protected override IEnumerator DisplayCoroutine()
	{
		bool exploded = record.Result != GameResultEnum.Defused;
		RemainingTime.FullText = Util.GetResultsFormattedTimeRemaining(System.TimeSpan.FromSeconds(record.TimeRemaining));
		Localization.SetTerm(GetCauseOfExplosionTerm(), CauseOfExplosion.gameObject);

		yield return new WaitForSeconds(InitialDelay);
		stamp.gameObject.SetActive(true);
		MasterAudio.PlaySound3DAtTransformAndForget("Stamp", stamp.transform);
		KTInputManager.Instance.AddInteractionPunch(stamp.transform.position, AbstractHapticUtil.HapticType.Stamp, 1f, 0.75f, 0.3f);
		yield return new WaitForSeconds(AfterStampPause);

		yield return new WaitForSeconds(RemainingTimeTitle.TypeText() + AfterTextPause);
		yield return new WaitForSeconds(RemainingTime.TypeText() + AfterTextPause);
		if (exploded)
		{
			yield return new WaitForSeconds(CauseOfExplosionTitle.TypeText() + AfterTextPause);
			yield return new WaitForSeconds(CauseOfExplosion.TypeText());
		}

		displayRoutine = null;
		OnDisplayRoutineComplete();
	}

	protected override void ImmediatelyShow()
	{
		stamp.gameObject.SetActive(true);
		RemainingTimeTitle.ImmediatelyShowText();
		RemainingTime.ImmediatelyShowText();
		if (record.Result != GameResultEnum.Defused)
		{
			CauseOfExplosionTitle.ImmediatelyShowText();
			CauseOfExplosion.ImmediatelyShowText();
		}
	}

	/// <summary>
	/// Time running out, or the module of the last strike; empty for a defusal.
	/// </summary>
	protected string GetCauseOfExplosionTerm()
	{
		switch (record.Result)
		{
			case GameResultEnum.ExplodedDueToTime:
				return "BombBinder/results_TimeRanOut";
			case GameResultEnum.ExplodedDueToStrikes:
				if (record.Strikes.Length > 0)
				{
					return record.Strikes[record.Strikes.Length - 1].GetComponentNameTerm();
				}
				break;
		}
		return "General/EMPTY";
	}
}
