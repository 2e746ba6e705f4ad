/*
 * Results page for a tournament round. It reads the current record and its mission, shows a
 * defused or exploded stamp, and adds a handler that starts the next tournament turn when the page
 * is dismissed. Its reveal coroutine stamps the page, then types the remaining time and, for an
 * explosion, the cause, waiting for each line to finish before the next. ImmediatelyShow produces
 * the same end state when the player skips.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using Assets.Scripts.Tournaments;
using Assets.Scripts.Utility;
using log4net;

public class ResultTournamentPage : ResultMissionPage
{
	public TypewrittenText RemainingTimeTitle;
	public float AfterRemainingTimeTitlePause;
	public TypewrittenText RemainingTime;
	public float AfterRemainingTimePause;
	public TypewrittenText CauseOfExplosionTitle;
	public float AfterCauseOfExplosionTitlePause;
	public TypewrittenText CauseOfExplosion;
	
	/// <summary>
	/// Cached when the page is shown and read later by the coroutine and by ImmediatelyShow.
	/// </summary>
	protected GameRecord record;
	protected static ILog logger = LogManager.GetLogger(typeof(ResultTournamentPage));

	[ContextMenu("Show Results Page")]
	public override void DebugShowResultsPage()
	{
		base.DebugShowResultsPage();	
	}

	public override void ShowResultsPage(OnDismissEvent onDismiss, float delayBeforeInteractionAllowed)
	{
		record = RecordManager.Instance.GetCurrentRecord();
		var mission = MissionManager.Instance.GetMission(record.MissionID);

		MissionName.SetTerm(mission.DisplayNameTerm);

		// Display the stamp
		stamp.gameObject.SetActive(false);
		// The stamp type comes from the result, not from the StampType field used in Awake.
		if (record.Result == GameResultEnum.Defused)
		{
			stamp.Show(BombBinderStamp.StampTypeEnum.Defused);
		}
		else
		{
			stamp.Show(BombBinderStamp.StampTypeEnum.Exploded);
		}

		// Added after the caller's handler, so the next turn starts after the caller has handled
		// the dismissal.
		onDismiss += OnDismissTest;
		base.ShowResultsPage(onDismiss, delayBeforeInteractionAllowed);
	}
	
	protected void OnDismissTest(UserAction action) {
		if (TournamentManager.Instance.IsRunningTournament())
		{
			TournamentManager.Instance.CurrentTournament.StartNextTurn();
		}
	}

	protected override IEnumerator DisplayCoroutine()
	{
		var exploded = record.Result != GameResultEnum.Defused;

		// Populate Remaining Time
		var remainingTime = System.TimeSpan.FromSeconds(record.TimeRemaining);
		RemainingTime.FullText = Util.GetResultsFormattedTimeRemaining(remainingTime);

		// Determine the term for the cause of explosion
		var causeTerm = string.Empty;
		// A defused bomb leaves the cause term empty; the cause lines are typed only for
		// explosions.
		switch (record.Result)
		{
			case GameResultEnum.Defused:
				// Do nothing, we won!
				break;
				
			case GameResultEnum.ExplodedDueToTime:
				causeTerm = "BombBinder/results_TimeRanOut";
				break;

			case GameResultEnum.ExplodedDueToStrikes:
				// The last recorded strike is the one that set off the bomb.
				var type = record.Strikes[record.Strikes.Length - 1].ComponentType;
				var term = record.Strikes[record.Strikes.Length-1].GetComponentNameTerm();
			    if (term == null)
			    {
			        logger.ErrorFormat("Trying to write cause of explosion for {0} but there is no value for this key in the ModuleNameMapping.", type);
			    }
			    // When no name term exists, the component type's enum name is shown instead.
			    causeTerm = (term == null) ? type.ToString() : term;
				break;
		}
		Localization.SetTerm(causeTerm, CauseOfExplosion.gameObject);

		// Reveal everything with typewriter effect
		yield return new WaitForSeconds(InitialDelay);
		stamp.gameObject.SetActive(true);
		MasterAudio.PlaySound3DAtTransformAndForget("Stamp", stamp.transform);
		KTInputManager.Instance.AddInteractionPunch(stamp.transform.position, AbstractHapticUtil.HapticType.Stamp, 1f, 0.75f, 0.3f);

		yield return new WaitForSeconds(AfterStampPause);
		// TypeText returns the total typing time, so each wait covers the typing plus its
		// configured pause.
		var delay = RemainingTimeTitle.TypeText();
		yield return new WaitForSeconds(delay + AfterRemainingTimeTitlePause);
		delay = RemainingTime.TypeText();
		yield return new WaitForSeconds(delay + AfterRemainingTimePause);
		if (exploded)
		{
			delay = CauseOfExplosionTitle.TypeText();
			yield return new WaitForSeconds(delay + AfterCauseOfExplosionTitlePause);
			delay = CauseOfExplosion.TypeText();
			yield return new WaitForSeconds(delay);
		}

		// Cleared before the shared completion step so a later button press counts as dismissal,
		// not as a skip.
		displayRoutine = null;

		OnDisplayRoutineComplete();
	}

	/// <summary>
	/// Skip path: reveals the stamp and every line the coroutine would have typed, including the
	/// cause lines only when the bomb exploded.
	/// </summary>
	protected override void ImmediatelyShow()
	{
		var exploded = record.Result != GameResultEnum.Defused;
		stamp.gameObject.SetActive(true);

		RemainingTimeTitle.ImmediatelyShowText();
		RemainingTime.ImmediatelyShowText();

		if (exploded)
		{
			CauseOfExplosionTitle.ImmediatelyShowText();
			CauseOfExplosion.ImmediatelyShowText();
		}
	}
}
