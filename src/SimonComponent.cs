using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using Assets.Scripts.Rules;
using BombGame;
using UnityEngine;

/// <summary>
/// Simon Says: four coloured buttons flash a growing sequence. For every flash the player presses
/// the colour the rule set maps it to (by serial vowel and strikes so far), repeating the whole
/// sequence so far; the module passes when the full sequence is answered. A wrong press strikes
/// and the stage starts over.
/// </summary>
public class SimonComponent : BombComponent, IButtonParent
{
	public const int MIN_SEQUENCE_LENGTH = 3;
	public const int MAX_SEQUENCE_LENGTH = 5;

	/// <summary>
	/// The buttons and their lights, indexed by SimonColor.
	/// </summary>
	public KeypadButton[] Buttons;
	public GameObject[] Lights;
	public ToneGenerator ToneGenerator;

	public float FlashTime = 0.3f;
	public float FlashGap = 0.2f;

	/// <summary>
	/// Seconds of quiet before the sequence is flashed again.
	/// </summary>
	public float RepeatDelay = 3f;

	/// <summary>
	/// One pitch per colour.
	/// </summary>
	protected static readonly float[] TONES = new float[] { 554.37f, 659.25f, 783.99f, 987.77f };

	public List<SimonColor> Sequence { get; protected set; }

	/// <summary>
	/// The sequence flashes its first CurrentStage + 1 colours.
	/// </summary>
	public int CurrentStage { get; protected set; }

	/// <summary>
	/// Which flash of the stage the next press answers.
	/// </summary>
	public int InputIndex { get; protected set; }

	protected Coroutine flashRoutine;

	protected override void Awake()
	{
		base.Awake();
		ComponentType = ComponentTypeEnum.Simon;
	}

	protected override void Start()
	{
		base.Start();
		for (int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].ParentComponent = this;
			Buttons[i].ButtonIndex = i;
			Lights[i].SetActive(false);
		}

		Sequence = new List<SimonColor>();
		int length = Random.Range(MIN_SEQUENCE_LENGTH, MAX_SEQUENCE_LENGTH + 1);
		for (int i = 0; i < length; i++)
		{
			Sequence.Add((SimonColor)Random.Range(0, Buttons.Length));
		}
		logger.InfoFormat("Sequence: {0}", string.Join(", ", Sequence));
	}

	public override void Activate()
	{
		base.Activate();
		StartFlashing(0f);
	}

	/// <summary>
	/// The colour to press for the flash the next press answers.
	/// </summary>
	public SimonColor GetExpectedButton()
	{
		bool serialHasVowel = QueryableBombProperty.SerialNumberHasVowel(Bomb);
		return RuleManager.Instance.SimonRuleSet.GetButtonToPress(Sequence[InputIndex], Bomb.NumStrikes, serialHasVowel);
	}

	public bool ButtonDown(int index)
	{
		StopFlashing();
		StartCoroutine(Flash(index));
		if (!IsActive || IsSolved)
		{
			return false;
		}

		if ((SimonColor)index == GetExpectedButton())
		{
			InputIndex++;
			if (InputIndex > CurrentStage)
			{
				InputIndex = 0;
				CurrentStage++;
				if (CurrentStage >= Sequence.Count)
				{
					HandlePass();
					return false;
				}
				StartFlashing(FlashTime + FlashGap);
				return false;
			}
		}
		else
		{
			logger.InfoFormat("Pressed {0} for flash {1} of {2}, expected {3}", (SimonColor)index, InputIndex, Sequence[InputIndex], GetExpectedButton());
			InputIndex = 0;
			HandleStrike(InteractionTypeEnum.PushButton);
		}
		StartFlashing(RepeatDelay);
		// The buttons spring back up after every press.
		return false;
	}

	public bool ButtonUp(int index)
	{
		return false;
	}

	public bool IsLocked()
	{
		return Bomb.HasDetonated;
	}

	/// <summary>
	/// Stops the replay and puts out its light.
	/// </summary>
	protected void StopFlashing()
	{
		if (flashRoutine != null)
		{
			StopCoroutine(flashRoutine);
			flashRoutine = null;
		}
		foreach (GameObject light in Lights)
		{
			light.SetActive(false);
		}
	}

	protected void StartFlashing(float delay)
	{
		flashRoutine = StartCoroutine(FlashSequence(delay));
	}

	/// <summary>
	/// Flashes the stage's colours over and over; each replay starts the player's answer over.
	/// </summary>
	protected IEnumerator FlashSequence(float delay)
	{
		yield return new WaitForSeconds(delay);
		while (true)
		{
			InputIndex = 0;
			for (int i = 0; i <= CurrentStage; i++)
			{
				yield return Flash((int)Sequence[i]);
				yield return new WaitForSeconds(FlashGap);
			}
			yield return new WaitForSeconds(RepeatDelay);
		}
	}

	protected IEnumerator Flash(int index)
	{
		Lights[index].SetActive(true);
		ToneGenerator.PlayTune(new float[] { TONES[index] });
		yield return new WaitForSeconds(FlashTime);
		Lights[index].SetActive(false);
	}
}
