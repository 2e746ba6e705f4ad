// Stands in for UnityEngine.AudioSettings and AudioConfiguration: the audio device's clock (the simulated
// clock) and its configuration, kept as set.
namespace UnityEngine
{
	public enum AudioSpeakerMode
	{
		Mono = 1,
		Stereo = 2,
		Quad = 3,
		Surround = 4,
		Mode5point1 = 5,
		Mode7point1 = 6,
		Prologic = 7
	}

	public struct AudioConfiguration
	{
		public AudioSpeakerMode speakerMode;
		public int dspBufferSize;
		public int sampleRate;
		public int numRealVoices;
		public int numVirtualVoices;
	}

	public sealed class AudioSettings
	{
		private static AudioConfiguration configuration = DefaultConfiguration();

		/// <summary>Seconds on the audio clock: the simulated clock since start-up.</summary>
		public static double dspTime
		{
			get { return Time.realtimeSinceStartup; }
		}

		public static int outputSampleRate
		{
			get { return configuration.sampleRate; }
		}

		public static AudioConfiguration GetConfiguration()
		{
			return configuration;
		}

		/// <summary>Applies the configuration; true when it took.</summary>
		public static bool Reset(AudioConfiguration config)
		{
			configuration = config;
			return true;
		}

		private static AudioConfiguration DefaultConfiguration()
		{
			AudioConfiguration config = new AudioConfiguration();
			config.speakerMode = AudioSpeakerMode.Stereo;
			config.dspBufferSize = 1024;
			config.sampleRate = 48000;
			config.numRealVoices = 32;
			config.numVirtualVoices = 512;
			return config;
		}
	}
}
