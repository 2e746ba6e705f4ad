/*
 * Capacitor needy module. While running, its countdown fills a death bar and raises a tone, and
 * holding the discharge switch pushes the remaining time back up. Start turns shouldReset off, so
 * it never restarts after expiry. Expiry strikes, explodes the capacitor and stops the tone.
 * Update does nothing once the capacitor is no longer intact.
 */
using UnityEngine;
using Assets.Scripts.Events;
using Assets.Scripts.Records;
using BombGame;

public class NeedyDischargeComponent : NeedyComponent
{
	public DeathBarParent DeathBarParent;
	public float DischargeSpeed = 5f;

	public SpringedSwitch DischargeButton;

	public LightBulb DischargeLight;

	protected DeathBar deathBarCountdown;

	public Capacitor Capacitor;
	public ToneGenerator ToneGenerator;
	public float MaxTone;
	public float MinTone;
	public float ToneStartTime;

	private bool buttonHeld;

	protected override void Awake ()
	{
		base.Awake ();
		ComponentType = Assets.Scripts.Missions.ComponentTypeEnum.NeedyCapacitor;
	}

	protected override void Start ()
	{
		base.Start();
		shouldReset = false;
		deathBarCountdown = DeathBarParent.DeathBar;
		deathBarCountdown.Value = 0.0f;
		DischargeLight.Brightness = 0f;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		DischargeButton.OnPush += OnPush;
		DischargeButton.OnRelease += OnRelease;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		DischargeButton.OnPush -= OnPush;
		DischargeButton.OnRelease -= OnRelease;
	}

	protected override void Update()
	{
		base.Update();

		if(!Capacitor.Intact()) {
			return;
		}
		
		// Adding stops once remaining time exceeds TotalTime, though the last frame can carry it
		// slightly past.
		if(buttonHeld && timer.TimeRemaining <= timer.TotalTime) {
			// With DischargeSpeed 5, each held second adds 5 s.
			timer.TimeRemaining = timer.TimeRemaining+Time.deltaTime*DischargeSpeed;
			UpdateDeathBar();
			DischargeLight.Brightness = deathBarCountdown.Value;
			// Overshoot above TotalTime makes the bar value negative, so it is clamped back to
			// zero here.
			if(deathBarCountdown.Value < 0.0f) {
				deathBarCountdown.Value = 0.0f;
			}
		} else {
			DischargeLight.Brightness = 0f;
			UpdateDeathBar();
		}
		if(timer.TimeRemaining < timer.TotalTime) {
			float timeElapsed = timer.TotalTime-timer.TimeRemaining;
			// The tone fades in after ToneStartTime seconds have elapsed. For example, with
			// TotalTime 40, ToneStartTime 10 and 25 s elapsed, ratio is 0.5, giving volume 0.125
			// and a pitch halfway from MinTone to MaxTone.
			float ratio = Mathf.Clamp((timeElapsed-ToneStartTime)/(timer.TotalTime-ToneStartTime),0,1);
			float targetTone = (ratio)*(MaxTone-MinTone)+MinTone;
			ToneGenerator.SetVolume(ratio/4f);
			ToneGenerator.PlayFrequency(targetTone);
		}
	}

	private void UpdateDeathBar() {
		// The bar shows the elapsed fraction: 30 of 40 s remaining gives 0.25.
		deathBarCountdown.Value = 1f-(timer.TimeRemaining/timer.TotalTime);
	}

	protected override void OnTimerExpired ()
	{
		HandleStrike (InteractionTypeEnum.Needy);
		Capacitor.Explode();
		ToneGenerator.StopTune();
		base.OnTimerExpired ();
	}

	/// <summary>
	/// This empty override keeps the base warning sound from playing for this module.
	/// </summary>
	protected override void OnTimerWarn ()
	{

	}

	[ContextMenu ("Start")]
	protected override void ResetAndStart ()
	{
		base.ResetAndStart ();
		DischargeLight.Brightness = 0f;
		UpdateDeathBar();
	}

	public void OnPush()
	{
		buttonHeld = true;
	}
	public void OnRelease()
	{
		buttonHeld = false;
	}
}
