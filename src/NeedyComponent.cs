/*
 * Base for needy modules. Awake builds a countdown timer child, and the module moves from
 * InitialSetup to AwaitingActivation, then through Running and Cooldown cycles, ending in
 * Terminated or BombComplete. Activation happens once: when the bomb timer's elapsed seconds reach
 * SecondsBeforeForcedActivation, or after other modules strike or pass (a random chance the first
 * time, certain the second). When the countdown expires, or OnSolved runs while Running, the
 * module waits a random delay and restarts, unless shouldReset is off. Bomb solved or detonated
 * events stop its coroutines, timer and warning sound.
 */
using BombGame;
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;

public class NeedyComponent : BombComponent
{
	public float CountdownTime = 40.0f;

	public float ResetDelayMin = 10.0f;

    public float ResetDelayMax = 40.0f;

	protected float PanicFlashMaxSpeed = 3f;

	protected NeedyTimer timer;

	protected bool shouldReset = true;

	public float TimeRemaining
	{
		get { return timer.TimeRemaining; }
	}

	public NeedyStateEnum State { get; protected set; }

	public enum NeedyStateEnum
	{
		InitialSetup,
		AwaitingActivation,
		Running,
		Cooldown,
		Terminated,
		BombComplete
	}

	protected override void Awake ()
	{
		base.Awake ();
		ChangeState (NeedyStateEnum.InitialSetup);

		IsSolvable = false;

		// The timer is parented with an identity local transform so it sits at this module's
		// origin. Its total and remaining time both start at CountdownTime.
		timer = Instantiate (Prefabs.Instance.NeedyTimerPrefab, Vector3.zero, transform.rotation);
		timer.transform.parent = transform;
		timer.transform.localPosition = Vector3.zero;
		timer.transform.localRotation = Quaternion.identity;
		timer.transform.localScale = Vector3.one;
		timer.ParentComponent = this;
		timer.TotalTime = CountdownTime;
		timer.TimeRemaining = CountdownTime;
		timer.OnTimerExpire += OnTimerExpired;
		timer.OnTimerWarn += OnTimerWarn;
		timer.OnTimerWarnOff += OnTimerWarnOff;
	}

	protected override void Start ()
	{
		base.Start();
		timer.Display.On = false;
		ChangeState (NeedyStateEnum.AwaitingActivation);
		// The bomb timer's tick drives forced activation in OnBombTimerTick.
		Bomb.GetTimer ().TimerTick += OnBombTimerTick;
	}

	protected virtual void ChangeState (NeedyStateEnum newState)
	{
		State = newState;
	}

	protected override void OnEnable ()
	{
		// These subscriptions are paired with the removals in OnDisable, so a disabled module
		// stops reacting to other modules and to the bomb ending.
		base.OnEnable ();
		Assets.Scripts.Events.BombComponentEvents.OnComponentStrike += ComponentStrikeEvent;
		Assets.Scripts.Events.BombComponentEvents.OnComponentPass += ComponentPassEvent;
		Assets.Scripts.Events.BombEvents.OnBombSolved += BombSolved;
		Assets.Scripts.Events.BombEvents.OnBombDetonated += BombDetonated;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		Assets.Scripts.Events.BombComponentEvents.OnComponentStrike -= ComponentStrikeEvent;
		Assets.Scripts.Events.BombComponentEvents.OnComponentPass -= ComponentPassEvent;
		Assets.Scripts.Events.BombEvents.OnBombSolved -= BombSolved;
		Assets.Scripts.Events.BombEvents.OnBombDetonated -= BombDetonated;
	}

	protected virtual void Update ()
	{

	}

	protected virtual void ResetAndStart ()
	{
		// Once the bomb is solved, a restart does nothing and the state stays as it was.
		if (!Bomb.IsSolved())
		{
			timer.Reset();
			timer.StartTimer();

			NeedyActivationUI nau = SceneManager.Instance.GameplayState.NeedyActivationUI;
			// The activation UI may be absent, so the animation is played only when it exists.
			if (nau != null)
			{
				nau.PlayNeedyActivationAnimation();
			}

			MasterAudio.PlaySound3DFollowTransformAndForget("needy_activated", transform);

			ChangeState (NeedyStateEnum.Running);
		}
	}

	protected bool hasStarted;

	protected virtual void OnSolved ()
	{
		if (State == NeedyStateEnum.Running)
		{
			timer.StopTimer ();

			StopWarningSound();

			// An inactive object cannot start a coroutine, so in that case, or with shouldReset
			// off, the module ends in Terminated.
			if (shouldReset && gameObject.activeInHierarchy)
			{
				StartCoroutine (WaitAndResetRoutine ());
			}
			else
			{
				ChangeState (NeedyStateEnum.Terminated);
			}
		}
	}

	protected virtual void OnTimerExpired ()
	{
		StopWarningSound ();

		// A detonated bomb or shouldReset being off ends the cycle in Terminated instead of
		// cooling down.
		if (shouldReset && !Bomb.HasDetonated)
		{
			StartCoroutine (WaitAndResetRoutine ());
		}
		else
		{
			ChangeState (NeedyStateEnum.Terminated);
		}
	}

	protected virtual void OnTimerWarn ()
	{
		// Any earlier warning is stopped first, so only one warning variation is tracked at a
		// time.
		StopWarningSound();

		PlaySoundResult result = MasterAudio.PlaySound3DFollowTransform("needy_warning", transform);

		if (result != null)
		{
			warningSound = result.ActingVariation;
			warningSound.ParentGroup.targetDespawnedBehavior = MasterAudioGroup.TargetDespawnedBehavior.Stop;
		}
		else
		{
			logger.Error("Tried to play sound effect \"needy_warning\", but PlaySound3DAtTransform returned null!");
		}
	}

	protected virtual void OnTimerWarnOff ()
	{
		StopWarningSound();
	}

	protected void OnBombTimerTick (int elapsed, int remaining)
	{
		// hasStarted makes forced activation fire once. With the default 90, the first tick where
		// elapsed is at least 90 starts the module.
		if (!hasStarted && elapsed >= SecondsBeforeForcedActivation)
		{
			logger.DebugFormat("Elapsed time >= secondsBeforeActivation ({0} >= {1}). Activating!", elapsed, SecondsBeforeForcedActivation);
			StartRunning ();
		}
	}

	protected IEnumerator WaitAndResetRoutine ()
	{
		ChangeState (NeedyStateEnum.Cooldown);
		// The float Random.Range includes both ends, so the defaults give a cooldown of 10 to 40
		// s.
		yield return new WaitForSeconds (Random.Range (ResetDelayMin, ResetDelayMax));
		ResetAndStart ();
	}


	protected int playerChangedBombEventCount;
	protected float activationChanceAfterFirstChange = 0.85f;
	public int SecondsBeforeForcedActivation = 90;

	private DarkTonic.MasterAudio.SoundGroupVariation warningSound;

	protected bool changedBombResponseInProgress = false;
	protected IEnumerator PlayerChangedBomb (float secondsDelay)
	{
		logger.Debug("PlayerChangedBomb");
		// Only one response runs at a time, and only before activation; events arriving during the
		// delay are dropped.
		if (!changedBombResponseInProgress && State == NeedyStateEnum.AwaitingActivation)
		{
			changedBombResponseInProgress = true;
			yield return new WaitForSeconds (secondsDelay);
			++playerChangedBombEventCount;

			// The first counted event activates with probability 0.85 (Random.value <= 0.85). Any
			// later counted event activates for certain.
			if (playerChangedBombEventCount <= 1)
			{
				float rand = Random.value;
				if (rand <= activationChanceAfterFirstChange)
				{
					logger.DebugFormat("Random.value {0} <= {1}. Activating!", rand, activationChanceAfterFirstChange);
					StartRunning();
				}
				else
				{
					logger.DebugFormat("Random.value {0} > {1}. Not activating.", rand, activationChanceAfterFirstChange);
				}
			}
			else
			{
				logger.DebugFormat("Second PlayerChangedBomb event. Activating!");
				StartRunning();
			}

			changedBombResponseInProgress = false;
			
		}
	}


	private void StartRunning()
	{

		// Every activation path goes through this guard, so the module starts only once. Later
		// restarts come from WaitAndResetRoutine.
		if (!hasStarted)
		{
			hasStarted = true;
			ResetAndStart();
		}
	}

	protected void ComponentStrikeEvent(BombComponent component, bool finalStrike)
	{
		// Only other modules' non-final strikes count, after a 0.75 s delay. Passes use 0.25 s.
		if (component != this && !finalStrike && State == NeedyStateEnum.AwaitingActivation)
		{
			StartCoroutine(PlayerChangedBomb(0.75f));
		}
	}

	protected void ComponentPassEvent(BombComponent component, bool finalPass)
	{
		if (component != this && !finalPass && State == NeedyStateEnum.AwaitingActivation)
		{
			StartCoroutine(PlayerChangedBomb(0.25f));
		}
	}

	protected void BombSolved ()
	{
		TurnOff(true);
	}

	protected void BombDetonated ()
	{
		TurnOff(false);
	}

	public virtual void TurnOff (bool solved)
	{
		// Also cancels pending cooldown restarts and player-change responses.
		StopAllCoroutines ();
		timer.StopTimer();
		StopWarningSound();
		ChangeState (NeedyStateEnum.BombComplete);
	}

	private void StopWarningSound ()
	{
		if (warningSound)
		{
			warningSound.Stop(false);
			warningSound = null;
		}
	}
}
