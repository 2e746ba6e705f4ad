// Stand-in for MasterAudio's SoundGroupVariation: one variation of a sound group; keeps whether it is playing (no sound is made) and the transform it follows.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class SoundGroupVariation : MonoBehaviour
	{
		public int weight = 1;

		private bool followsTransform;

		public bool IsPlaying { get; internal set; }
		public Transform FollowedTransform { get; private set; }
		public float PlayVolume { get; internal set; }

		public MasterAudioGroup ParentGroup
		{
			get { return transform.parent != null ? transform.parent.GetComponent<MasterAudioGroup>() : null; }
		}

		internal void Play(float volume, Transform follow)
		{
			IsPlaying = true;
			PlayVolume = volume;
			FollowedTransform = follow;
			followsTransform = follow != null;
		}

		public void Stop(bool stopEndDetection = false, bool skipLinked = false)
		{
			IsPlaying = false;
			FollowedTransform = null;
			followsTransform = false;
		}

		/// <summary>
		/// A variation following a transform stops once that transform is destroyed, when its group
		/// says so.
		/// </summary>
		private void Update()
		{
			if (IsPlaying && followsTransform && FollowedTransform == null)
			{
				MasterAudioGroup group = ParentGroup;
				if (group != null && group.targetDespawnedBehavior != MasterAudioGroup.TargetDespawnedBehavior.None)
				{
					Stop();
				}
			}
		}
	}
}
