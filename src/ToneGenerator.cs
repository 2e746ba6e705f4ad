using UnityEngine;

/// <summary>
/// Sounds a tune (a list of pitches, one after another) or a single held pitch, and keeps what is
/// sounding: the pitch, the note of the tune and the volume.
/// </summary>
public class ToneGenerator : MonoBehaviour
{
	/// <summary>
	/// Seconds each note of a tune sounds.
	/// </summary>
	public float NoteDuration = 0.4f;

	public float Volume = 1f;

	/// <summary>
	/// The pitch sounding now, in hertz; 0 when silent.
	/// </summary>
	public float Frequency { get; protected set; }

	protected float[] tune;
	protected int tuneIndex;
	protected float noteTime;
	protected bool playing;

	public void PlayTune(float[] newTune)
	{
		tune = newTune;
		tuneIndex = 0;
		noteTime = 0f;
		playing = tune.Length > 0;
		Frequency = playing ? tune[0] : 0f;
	}

	/// <summary>
	/// Holds one pitch until it is changed or stopped.
	/// </summary>
	public void PlayFrequency(float frequency)
	{
		tune = null;
		playing = true;
		Frequency = frequency;
	}

	public void StopTune()
	{
		tune = null;
		playing = false;
		Frequency = 0f;
	}

	public void SetVolume(float volume)
	{
		Volume = volume;
	}

	public bool IsPlaying()
	{
		return playing;
	}

	/// <summary>
	/// The index of the tune's note sounding now.
	/// </summary>
	public int GetTuneIndex()
	{
		return tuneIndex;
	}

	protected void Update()
	{
		if (!playing || tune == null)
		{
			return;
		}

		noteTime += Time.deltaTime;
		if (noteTime >= NoteDuration)
		{
			noteTime -= NoteDuration;
			tuneIndex++;
			if (tuneIndex >= tune.Length)
			{
				StopTune();
			}
			else
			{
				Frequency = tune[tuneIndex];
			}
		}
	}
}
