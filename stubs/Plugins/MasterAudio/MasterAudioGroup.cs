// Stand-in for MasterAudio's MasterAudioGroup: a named sound group with its variations; keeps whether it is muted.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudioGroup : MonoBehaviour
	{
		public enum TargetDespawnedBehavior
		{
			None,
			Stop,
			FadeOut
		}

		public List<SoundGroupVariation> groupVariations = new List<SoundGroupVariation>();
		public int voiceLimitCount = 1;
		public TargetDespawnedBehavior targetDespawnedBehavior = TargetDespawnedBehavior.None;
		public string busName = string.Empty;
		public bool isMuted;
	}
}
