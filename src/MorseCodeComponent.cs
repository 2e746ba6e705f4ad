/*
 * Morse-code bomb module. At Start it picks a random frequency from the rule set's valid list and
 * looks up that frequency's term, then blinks the localized word (spaces removed) on an LED in a
 * loop once activated. Up and Down step an index through the same valid-frequency list and refresh
 * the display. Transmit compares the selected frequency with the chosen one, passing on a match
 * and striking otherwise. All timing is built from DotLength units: a dot is 1, a dash 3, a gap
 * inside a letter 1, and the letter and word gaps use their configured unit counts.
 */
using BombGame;
using Assets.Scripts.Events;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MorseCodeComponent : BombComponent, IButtonParent
{
	public bool UseCharacterSpaceMaterial;

    public Color LEDColor;

	protected enum LEDStateEnum
	{
        On,
		Off,
		CharSpace
	};

	public enum SignalEnum
	{
		Dot,
		Dash
	};

	public int ChosenFrequency { get; protected set; }

	public int CurrentFrequencyIndex { get; protected set; }

	/// <summary>
	/// Reads the rule set's list at CurrentFrequencyIndex on every access, so it follows Up/Down
	/// presses without a cached value.
	/// </summary>
	public int CurrentFrequency
	{
		get
		{
			return RuleManager.Instance.MorseCodeRuleSet.ValidFrequencies[CurrentFrequencyIndex];
		}
	}

    public GameObject LEDLit;

    public GameObject LEDUnlit;

	public Material LEDCharSpaceMat;

	public TextMeshPro DisplayText;

	public KeypadButton TransmitButton;

	public KeypadButton UpButton;

	public KeypadButton DownButton;

	protected string chosenWord;

	protected string chosenTerm;

	[Tooltip ("The duration of a dot in seconds, which is the unit length upon which all other durations are based")]
	public float DotLength = 0.45f;

	[Range (3, 6)]
	[Tooltip ("The duration of the silence between letters, in dot units. Standard is 3. Can be increased for Farnsworth timing.")]
	public int LetterSpaceDurationInUnits = 3;

	[Range (7, 14)]
	[Tooltip ("The duration of the silence between words, in dot units. Standard is 7. Can be increased for Farnsworth timing.")]
	public int WordSpaceDurationInUnits = 7;

	protected override void Awake ()
	{
		base.Awake ();
		ComponentType = Assets.Scripts.Missions.ComponentTypeEnum.Morse;
	}

	protected override void Start ()
	{
		base.Start ();
		UpButton.OnPush += OnButtonUpPushed;
		DownButton.OnPush += OnButtonDownPushed;
		TransmitButton.OnPush += OnButtonTransmitPushed;

        // The frequency text stays hidden from Start until Activate turns these renderers back on.
        foreach (var renderer in DisplayText.GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = false;
        }

		SetLED (LEDStateEnum.Off);
		CurrentFrequencyIndex = 0;

		PickRandomWord ();
		RefreshDisplay ();
	}

    public override void Activate()
    {
        base.Activate();

        foreach (var renderer in DisplayText.GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = true;
        }

        if (!Bomb.HasDetonated)
        {
            // Blinking starts only if the bomb has not already detonated. The loop ends on its own
            // once the module is solved or the bomb detonates.
            StartCoroutine(LoopRoutine());
        }
    }

    protected void PickRandomWord ()
	{
		MorseCodeRuleSet ruleSet = RuleManager.Instance.MorseCodeRuleSet;
		ChosenFrequency = ruleSet.ValidFrequencies [UnityEngine.Random.Range (0, ruleSet.ValidFrequencies.Count)];
		chosenTerm = ruleSet.FrequencyTermMap [ChosenFrequency];
		// Spaces are stripped so no space character is ever looked up in SignalDict, and a
		// multi-word term plays as one run of letters.
		chosenWord = Localization.GetLocalizedString (chosenTerm).Replace (" ", string.Empty);

		logger.DebugFormat ("Chosen word is: {0} (\"{1}\") (freq={2}).", chosenTerm, chosenWord, ChosenFrequency);
	}

	protected void OnButtonUpPushed ()
	{
		int validCount = RuleManager.Instance.MorseCodeRuleSet.ValidFrequencies.Count;

		// Clamped at both ends: Up at the last index, or Down at index zero, changes nothing and
		// skips the refresh.
		if (CurrentFrequencyIndex < validCount - 1)
		{
			CurrentFrequencyIndex++;
			RefreshDisplay ();
		}
	}

	protected void OnButtonDownPushed ()
	{
		if (CurrentFrequencyIndex > 0)
		{
			CurrentFrequencyIndex--;
			RefreshDisplay ();
		}
	}

	protected void RefreshDisplay ()
	{
		int freqValue = RuleManager.Instance.MorseCodeRuleSet.ValidFrequencies [CurrentFrequencyIndex];
		Localization.SetParameter ("FREQ", freqValue.ToString (), DisplayText.gameObject);
	}

	protected IEnumerator LoopRoutine ()
	{
		// Each pass waits for PlayWord to finish, so the solved/detonated check happens only
		// between repetitions. A correct Transmit cuts it short with StopAllCoroutines.
		while (!IsSolved && !Bomb.HasDetonated)
		{
			yield return StartCoroutine (PlayWord (chosenWord));
		}
	}

	protected IEnumerator PlayWord (string word)
	{
		logger.DebugFormat ("PlayWord: {0}", word);

		for (int i = 0; i < word.Length; i++)
		{
			yield return StartCoroutine (PlaySequence (RuleManager.Instance.MorseCodeRuleSet.SignalDict [word [i]]));

			// The letter gap is skipped after the last letter because the word gap follows
			// instead. With DotLength 0.45 and the defaults, a letter gap lasts 1.35 s and the
			// word gap 3.15 s.
			if (i < word.Length - 1)
			{
				SetLED (LEDStateEnum.CharSpace);
				yield return new WaitForSeconds (DotLength * LetterSpaceDurationInUnits);
			}
		}

		SetLED (LEDStateEnum.CharSpace);
		yield return new WaitForSeconds (DotLength * WordSpaceDurationInUnits);
	}

	protected IEnumerator PlaySequence (List<SignalEnum> signals)
	{
		for (int i = 0; i < signals.Count; i++)
		{
			switch (signals [i])
			{
				case SignalEnum.Dot:
					SetLED (LEDStateEnum.On);
					yield return new WaitForSeconds (DotLength);
					break;

				case SignalEnum.Dash:
					SetLED (LEDStateEnum.On);
					yield return new WaitForSeconds (DotLength * 3);
					break;

				default:
					break;
			}

			// No off-gap follows the last signal, so the letter or word gap after it lasts exactly
			// its own length.
			if (i < signals.Count - 1)
			{
				SetLED (LEDStateEnum.Off);
				yield return new WaitForSeconds (DotLength);
			}
		}
	}

	protected void SetLED (LEDStateEnum state)
	{
		// Without UseCharacterSpaceMaterial, character-space gaps are drawn as plain Off.
		if (!UseCharacterSpaceMaterial && state == LEDStateEnum.CharSpace)
		{
			state = LEDStateEnum.Off;
		}

		switch (state)
		{
			case LEDStateEnum.On:
				LEDLit.SetActive(true);
                LEDUnlit.SetActive(false);
                break;

			case LEDStateEnum.Off:
				LEDLit.SetActive(false);
                LEDUnlit.SetActive(true);
                break;

			case LEDStateEnum.CharSpace:
                LEDLit.SetActive(false);
                LEDUnlit.SetActive(true);
                break;
		}
	}

	public void OnButtonTransmitPushed ()
	{
		MorseCodeRuleSet ruleSet = RuleManager.Instance.MorseCodeRuleSet;

		// A wrong selection strikes. A correct one passes only while unsolved, then stops the
		// blinking loop and leaves the LED off.
		if (ruleSet.ValidFrequencies [CurrentFrequencyIndex] != ChosenFrequency)
		{
			logger.DebugFormat ("Transmit button pressed when selected frequency is {0} (Correct freq is {1})", ruleSet.ValidFrequencies [CurrentFrequencyIndex], ChosenFrequency);
			HandleStrike (InteractionTypeEnum.PushButton);
		}
		else if (!IsSolved)
		{
			logger.DebugFormat ("Transmit button pressed when selected frequency is {0}. Correct!", ChosenFrequency);
			HandlePass ();
			StopAllCoroutines ();
			SetLED (LEDStateEnum.Off);
		}
	}

	/// <summary>
	/// Presses arrive through the OnPush events subscribed in Start, so these IButtonParent
	/// callbacks just return false.
	/// </summary>
	public bool ButtonDown (int index)
	{
		return false;
	}

	public bool ButtonUp (int index)
	{
		return false;
	}

	/// <summary>
	/// Input is locked once the bomb has detonated.
	/// </summary>
	public bool IsLocked ()
	{
		return Bomb.HasDetonated;
	}
}
