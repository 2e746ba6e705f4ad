// Stand-in for MasterAudio's DynamicSoundGroup and DynamicGroupVariation: the description of a sound group to create at run time.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class DynamicSoundGroup : MonoBehaviour
	{
		public List<DynamicGroupVariation> groupVariations = new List<DynamicGroupVariation>();
		public int voiceLimitCount = 1;
		public string busName = string.Empty;
	}
}
