// Stands in for UnityEngine.AudioSource: plays no sound; keeps its clip and settings and whether it plays.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private bool playing;
		private double startDspTime;

		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;

		/// <summary>True from Play until Stop; a clip of known length that does not loop also ends when it has
		/// run its length on the simulated clock.</summary>
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && clip != null && clip.length > 0f && pitch > 0f
					&& AudioSettings.dspTime >= startDspTime + clip.length / pitch)
				{
					playing = false;
				}
				return playing;
			}
		}

		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get
			{
				if (!isPlaying)
				{
					return 0f;
				}
				float elapsed = (float)(AudioSettings.dspTime - startDspTime) * pitch;
				if (elapsed < 0f)
				{
					return 0f;
				}
				return loop && clip != null && clip.length > 0f ? elapsed % clip.length : elapsed;
			}
		}

		public void Play()
		{
			PlayScheduled(AudioSettings.dspTime);
		}

		public void PlayDelayed(float delay)
		{
			PlayScheduled(AudioSettings.dspTime + delay);
		}

		public void PlayScheduled(double time)
		{
			playing = true;
			startDspTime = time;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
