/*
 * Music bomb module. At Start it picks one of the eleven fixed tunes (arrays of note frequencies)
 * together with the note index at which the player must stop it. Button 0 has the tone generator
 * play the tune. Button 1 checks whether the generator, while playing, is at the expected note
 * index, passing on a match and striking otherwise, then stops the tune. Each button is given this
 * component and its array index, which comes back as the index in ButtonDown.
 */
using BombGame;
using log4net;
using UnityEngine;
using System;

public class MusicComponent : BombComponent, IButtonParent
{
	private static float C = 554.37f;
	private static float D = 587.33f;
	private static float E = 659.25f;
	private static float F = 698.46f;
	private static float G = 783.99f;
	private static float A = 880.00f;
	private static float B = 987.77f;

	private static float[] tune4A = new float[]{ F, E, E, D };
	private static float[] tune4B = new float[]{ A, B, A, B };
	private static float[] tune4C = new float[]{ C, A, D, G };
	private static float[] tune4D = new float[]{ A, G, C, B };
	
	private static float[] tune5A = new float[]{ A, A, A, D, D };
	private static float[] tune5B = new float[]{ G, A, G, A, G };
	private static float[] tune5C = new float[]{ A, B, B, A, C };
	private static float[] tune5D = new float[]{ G, F, E, E, G };
	
	private static float[] tune6A = new float[]{ A, A, B, B, C, C };
	private static float[] tune6B = new float[]{ D, C, A, B, D, C };
	private static float[] tune6C = new float[]{ G, G, G, G, G, G };
	
	/// <summary>
	/// Read at the same position as tunes, giving the note index Solve expects for each tune; for
	/// example, tunes[2] (tune4C) expects generator index 3.
	/// </summary>
	private static int[] correctIndex = new int[]{ 2, 1, 3, 3, 4, 2, 1, 3, 5, 3, 3, 1 };
	
	private static float[][] tunes = new float[][] {
		tune4A,tune4B,tune4C,tune4D,
		tune5A,tune5B,tune5C,tune5D,
		tune6A,tune6B,tune6C
	};

	public KeypadButton[] buttons;
	public ToneGenerator toneGenerator;

	private float[] currentTune;
	private int correctNote;
	private int tuneIndex;

	protected static ILog Logger = LogManager.GetLogger(typeof(MusicComponent));

	protected override void Start ()
	{
		base.Start ();
		
		// The integer Random.Range excludes its upper bound, so tuneIndex is 0..10. correctIndex
		// is read at that same position.
		tuneIndex = UnityEngine.Random.Range(0, tunes.Length);
		currentTune = tunes[tuneIndex];
		correctNote = correctIndex[tuneIndex];

		Logger.Info("Music created currentTune "+tuneIndex);
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].ParentComponent = this;
			buttons[i].ButtonIndex = i;
		}
	}
	
	void Update ()
	{

	}

	private void PlayTune ()
	{
		toneGenerator.PlayTune(currentTune);
	}

	private void StopTune ()
	{
		toneGenerator.StopTune();
	}

	public bool ButtonDown (int index)
	{
		switch (index)
		{
			case (0):
				PlayTune();
				break;
			case (1):
				// Solve runs before StopTune so it reads the playing state and note index the
				// generator had at the moment of the press.
				bool solved = Solve();
				StopTune();
				return solved;
		}
		return false;
	}
	public bool ButtonUp (int index)
	{
		return false;
	}
	

	protected bool Solve ()
	{
		// Pressing stop while nothing is playing neither passes nor strikes.
		if(!toneGenerator.IsPlaying()) {
			Logger.Info("Stop pressed when not playing");
			return false;
		}
		int stoppedAt = toneGenerator.GetTuneIndex();
		if (stoppedAt == correctNote) {
			Logger.Info("Music pass stopped at: "+stoppedAt+" Correct: "+correctNote+" Index: "+tuneIndex);
			HandlePass();
			return true;
		}
		else {
			Logger.Info("Music fail stopped at: "+stoppedAt+" Correct: "+correctNote+" Index: "+tuneIndex);
			HandleStrike(Assets.Scripts.Records.InteractionTypeEnum.PushButton);
			return false;
		}
	}

	public bool IsLocked ()
	{
		return Bomb.HasDetonated;
	}
}
