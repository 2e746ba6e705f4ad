/*
 * StartRound copies the room's pacing actions and arms the timers, and Update polls the game state
 * each frame until EndRound. The one-minute check comes first and runs every matching action once
 * per round, even after a strike. The idle countdown advances only while the bomb has no strikes,
 * and each time it expires it runs one idle action chosen at random.
 */
using System.Collections.Generic;
using Assets.Scripts.Missions;
using log4net;
using UnityEngine;

namespace Assets.Scripts.Pacing
{
	/// <summary>
	/// Runs the room's pacing actions during a round: while the player is doing well (no strikes),
	/// an idle action every so often, and the one-minute actions once when a minute is left.
	/// </summary>
	public class PaceMaker : MonoBehaviour
	{
		protected static ILog logger = LogManager.GetLogger(typeof(PaceMaker));

		public float MinIdleSeconds = 60f;
		public float MaxIdleSeconds = 120f;

		private List<PacingAction> actions = new List<PacingAction>();

		/// <summary>
		/// Drawn between MinIdleSeconds and MaxIdleSeconds. For example, 90 means about 90 seconds
		/// of strike-free play before the first idle action.
		/// </summary>
		private float secondsUntilNextIdleAction;

		private bool isRunning;

		/// <summary>
		/// Once set, the one-minute actions do not run again every frame while the timer stays
		/// under 60 seconds. StartRound clears it.
		/// </summary>
		private bool oneMinuteLeftDone;

		public void StartRound(Mission mission)
		{
			// Copies the room's list, so later changes to the room's list do not alter this
			// round's actions.
			actions = new List<PacingAction>(SceneManager.Instance.GameplayState.Room.PacingActions);
			secondsUntilNextIdleAction = Random.Range(MinIdleSeconds, MaxIdleSeconds);
			oneMinuteLeftDone = false;
			isRunning = true;
		}

		public void EndRound()
		{
			isRunning = false;
		}

		protected void Update()
		{
			if (!isRunning)
			{
				return;
			}

			GameplayState state = SceneManager.Instance.GameplayState;
			if (!oneMinuteLeftDone && state.GetTimeRemaining() <= 60f)
			{
				oneMinuteLeftDone = true;
				foreach (PacingAction action in actions.FindAll(a => a.EventType == PaceEvent.OneMinuteLeft))
				{
					Run(action);
				}
			}

			// While the bomb has any strike, the countdown is frozen, not reset.
			if (state.Bomb.NumStrikes > 0)
			{
				return;
			}
			secondsUntilNextIdleAction -= Time.deltaTime;
			if (secondsUntilNextIdleAction <= 0f)
			{
				// The timer is rearmed even when the room has no idle action, so the list is
				// checked again only after the next interval.
				secondsUntilNextIdleAction = Random.Range(MinIdleSeconds, MaxIdleSeconds);
				List<PacingAction> idleActions = actions.FindAll(a => a.EventType == PaceEvent.Idle_DoingWell);
				if (idleActions.Count > 0)
				{
					// The integer form of Random.Range excludes its upper bound, so the index
					// stays within the list.
					Run(idleActions[Random.Range(0, idleActions.Count)]);
				}
			}
		}

		protected void Run(PacingAction action)
		{
			logger.InfoFormat("Pacing action: {0}", action.Name);
			action.Action();
		}
	}
}
