// Stand-in for MasterAudio's DynamicGroupVariation: one variation (its AudioSource and weight) of a DynamicSoundGroup.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class DynamicGroupVariation : MonoBehaviour
	{
		public int weight = 1;
	}
}
