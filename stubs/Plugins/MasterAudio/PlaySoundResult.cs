// Stand-in for MasterAudio's PlaySoundResult: what a play call started.
namespace DarkTonic.MasterAudio
{
	public class PlaySoundResult
	{
		public bool SoundPlayed;
		public SoundGroupVariation ActingVariation;
	}
}
