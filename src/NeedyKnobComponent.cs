/*
 * Knob needy module. Each time it starts, it turns the backing to a random Direction and picks a
 * random LED pattern from the rule set. When the countdown expires, the knob's rotation is
 * compared with the rule set's solution for this module, giving a pass or a strike, and the LEDs
 * are cleared. The LEDs blink in panic once the timer display reaches PanicSecondsRemaining. When
 * a touch UI is present, its left and right events rotate the knob and direct knob interaction is
 * disabled.
 */
using BombGame;
using UnityEngine;
using Assets.Scripts.Events;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;

public class NeedyKnobComponent : NeedyComponent
{
	public Rotater RotationBacking;
	public PointingKnob PointingKnob;

	public NeedyKnobLED[] LEDs;

	public int PanicSecondsRemaining = 5;

	public bool[] LEDConfiguration { get; protected set; }

	protected enum LEDState
	{
		Normal,
		Panic,
		Strike
	}

	protected override void Awake ()
	{
		base.Awake ();
		ComponentType = Assets.Scripts.Missions.ComponentTypeEnum.NeedyKnob;

		if (touchUI != null)
		{
			NeedyKnobTouchUI knobUI = touchUI.GetComponent<NeedyKnobTouchUI>();
			knobUI.OnLeft += OnTouchUILeft;
			knobUI.OnRight += OnTouchUIRight;
			PointingKnob.EnableInteraction(false);
		}
	}

	protected override void Start ()
	{
		// Cleared before base Start so the LEDs show no pattern until the first ResetAndStart.
		LEDConfiguration = null;
		base.Start();
	}
	
	protected override void Update ()
	{
		base.Update ();

		// This is an exact match, so panic starts on frames where the display shows that second;
		// StartPanic ignores repeat calls.
		if (timer.Display.DisplayValue == PanicSecondsRemaining)
		{
			MatchLEDsToConfig (LEDState.Panic);
		}
	}
	
	protected override void OnTimerExpired ()
	{
		if (PointingKnob.CurrentRotation == RuleManager.Instance.NeedyKnobRuleSet.GetSolution(this))
		{
			LEDConfiguration = null;
			HandlePass ();
			MatchLEDsToConfig (LEDState.Normal);
		}
		else
		{
			LEDConfiguration = null;
			HandleStrike (InteractionTypeEnum.Needy);
			MatchLEDsToConfig (LEDState.Normal);
		}
		base.OnTimerExpired ();
	}

	public override void TurnOff(bool solved)
	{
		base.TurnOff(solved);
		StopAllCoroutines();
		LEDConfiguration = null;
		MatchLEDsToConfig(LEDState.Normal);
	}

	[ContextMenu ("Start")]
	protected override void ResetAndStart ()
	{
		base.ResetAndStart ();
		// The base skips the restart on a solved bomb, so randomizing is skipped too.
		if (!Bomb.IsSolved())
		{
			Randomize ();
		}
	}

	protected void Randomize ()
	{
		System.Array values = System.Enum.GetValues (typeof(Direction));
		RotationBacking.TargetRotation = (Direction)values.GetValue (UnityEngine.Random.Range (0, values.Length));

		var configs = RuleManager.Instance.NeedyKnobRuleSet.LEDConfigurations;
		LEDConfiguration = configs [Random.Range (0, configs.Count)];

		// A restart with little time already shown makes the new pattern blink in panic right
		// away.
		if (timer.Display.DisplayValue <= PanicSecondsRemaining)
		{
			MatchLEDsToConfig (LEDState.Panic);
		}
		else
		{
			MatchLEDsToConfig (LEDState.Normal);
		}
	}

	protected void MatchLEDsToConfig (LEDState ledState)
	{
		// A null pattern turns every LED off. Otherwise entry i of LEDConfiguration drives
		// LEDs[i], so the pattern must not be longer than LEDs.
		if (LEDConfiguration == null)
		{
			foreach (NeedyKnobLED led in LEDs)
			{
				led.SetInactive ();
			}
		}
		else
		{
			for (int i = 0; i < LEDConfiguration.Length; i++)
			{
				if (LEDConfiguration [i])
				{
					switch (ledState)
					{
						case LEDState.Panic:
							LEDs [i].StartPanic ();
							break;

						case LEDState.Strike:
							LEDs [i].StopPanic ();
							LEDs [i].SetStrike ();
							break;

						case LEDState.Normal:
						default:
							LEDs [i].StopPanic ();
							LEDs [i].SetPass ();
							break;
					}
				}
				else
				{
					LEDs [i].SetInactive ();
				}
			}
		}
	}

	void OnTouchUILeft()
	{
		PointingKnob.RotateLeft();
	}
	void OnTouchUIRight()
	{
		PointingKnob.RotateRight();
	}
}
