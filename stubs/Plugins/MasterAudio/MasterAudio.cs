// Stand-in for MasterAudio: sound groups (made on first play when the scene has none of that name), buses, mute state, master volume and playlists; it keeps what plays and what is muted and makes no sound.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
		[Serializable]
		public class Playlist
		{
			public enum CrossfadeTimeMode
			{
				UseMasterSetting,
				Override
			}

			public string playlistName = string.Empty;
			public List<MusicSetting> MusicSettings = new List<MusicSetting>();
			public CrossfadeTimeMode crossfadeMode = CrossfadeTimeMode.UseMasterSetting;
			public float crossFadeTime = 1f;
		}

		public class AudioGroupInfo
		{
			public MasterAudioGroup Group;
			public List<SoundGroupVariation> Sources;
		}

		public List<Playlist> musicPlaylists = new List<Playlist>();

		private static MasterAudio instance;
		private static float masterVolumeLevel = 1f;
		private HashSet<string> mutedBuses = new HashSet<string>();
		private bool createdOnDemand;

		/// <summary>
		/// The scene's MasterAudio, made on first use when the scene has none.
		/// </summary>
		public static MasterAudio Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<MasterAudio>();
					if (instance == null)
					{
						GameObject go = new GameObject("MasterAudio");
						DontDestroyOnLoad(go);
						instance = go.AddComponent<MasterAudio>();
						instance.createdOnDemand = true;
					}
				}
				return instance;
			}
		}

		public static float MasterVolumeLevel
		{
			get { return masterVolumeLevel; }
			// The level is only stored here, while MasterAudio also applies a new level to the
			// sounds already playing.
			set { masterVolumeLevel = value; }
		}

		/// <summary>
		/// A scene's own MasterAudio (with its playlists) replaces one made on demand, keeping the
		/// muted buses.
		/// </summary>
		private void Awake()
		{
			if (instance == null || instance.createdOnDemand)
			{
				if (instance != null && instance != this)
				{
					mutedBuses.UnionWith(instance.mutedBuses);
					Destroy(instance.gameObject);
				}
				instance = this;
			}
		}

		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			// pitch and delaySoundTime are ignored in this stub, while MasterAudio applies the
			// pitch and waits out the delay before the sound starts.
			return Play(sType, volumePercentage, null, false, variationName);
		}

		public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			return Play(sType, volumePercentage, null, false, variationName) != null;
		}

		public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			return Play(sType, volumePercentage, sourceTrans, false, variationName);
		}

		public static bool PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			return Play(sType, volumePercentage, sourceTrans, false, variationName) != null;
		}

		public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			return Play(sType, volumePercentage, sourceTrans, true, variationName);
		}

		public static bool PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			return Play(sType, volumePercentage, sourceTrans, true, variationName) != null;
		}

		/// <summary>
		/// Marks a variation of the group as playing: the named one, else the first idle one, else
		/// the first.
		/// </summary>
		private static PlaySoundResult Play(string sType, float volumePercentage, Transform sourceTrans, bool follow, string variationName)
		{
			if (string.IsNullOrEmpty(sType))
			{
				return null;
			}
			MasterAudioGroup group = GrabGroup(sType, false);
			if (group == null)
			{
				// A missing group is made on the spot with one variation that has no clip, whereas
				// MasterAudio reports that it cannot find the sound and plays nothing.
				group = Instance.CreateGroup(sType, 1, null);
			}
			SoundGroupVariation chosen = null;
			// Variations are tried in list order, so the first idle one always wins and weight
			// plays no part, unlike MasterAudio's default weighted random pick.
			foreach (SoundGroupVariation variation in group.groupVariations)
			{
				if (variation == null)
				{
					continue;
				}
				if (variationName != null ? variation.name == variationName : !variation.IsPlaying)
				{
					chosen = variation;
					break;
				}
			}
			if (chosen == null && variationName == null && group.groupVariations.Count > 0)
			{
				chosen = group.groupVariations[0];
			}
			if (chosen == null)
			{
				return null;
			}
			chosen.Play(volumePercentage, follow ? sourceTrans : null);
			return new PlaySoundResult { SoundPlayed = true, ActingVariation = chosen };
		}

		/// <summary>
		/// Makes a group named groupName from the variations of a DynamicSoundGroup; an existing
		/// group of that name is left as it is.
		/// </summary>
		public static Transform CreateSoundGroup(DynamicSoundGroup aGroup, string groupName, bool checkDupe = true)
		{
			MasterAudioGroup existing = GrabGroup(groupName, false);
			if (existing != null)
			{
				Debug.LogWarning("MasterAudio: sound group \"" + groupName + "\" already exists");
				return existing.transform;
			}
			MasterAudioGroup group = Instance.CreateGroup(groupName, aGroup.voiceLimitCount, aGroup.groupVariations);
			group.busName = aGroup.busName;
			return group.transform;
		}

		public static void DeleteSoundGroup(string sType)
		{
			MasterAudioGroup group = GrabGroup(sType, false);
			if (group != null)
			{
				group.transform.parent = null;
				DestroyImmediate(group.gameObject);
			}
		}

		public static AudioGroupInfo GetGroupInfo(string sType)
		{
			MasterAudioGroup group = GrabGroup(sType, false);
			if (group == null)
			{
				return null;
			}
			return new AudioGroupInfo { Group = group, Sources = new List<SoundGroupVariation>(group.groupVariations) };
		}

		public static MasterAudioGroup GrabGroup(string sType, bool logIfMissing = true)
		{
			if (!string.IsNullOrEmpty(sType))
			{
				Transform groups = Instance.transform;
				for (int i = 0; i < groups.childCount; i++)
				{
					Transform child = groups.GetChild(i);
					if (child.name == sType)
					{
						MasterAudioGroup group = child.GetComponent<MasterAudioGroup>();
						if (group != null)
						{
							return group;
						}
					}
				}
			}
			if (logIfMissing)
			{
				Debug.LogError("MasterAudio: no sound group \"" + sType + "\"");
			}
			return null;
		}

		public static void MuteBus(string busName)
		{
			// Only the name is recorded, and choosing or playing a sound never reads it, whereas
			// MasterAudio mutes the groups on that bus.
			Instance.mutedBuses.Add(busName);
		}

		/// <summary>
		/// Unmutes every bus and group.
		/// </summary>
		public static void UnmuteEverything()
		{
			Instance.mutedBuses.Clear();
			foreach (MasterAudioGroup group in Instance.GetComponentsInChildren<MasterAudioGroup>(true))
			{
				group.isMuted = false;
			}
		}

		/// <summary>
		/// Stops every sound effect (playlists go on).
		/// </summary>
		public static void StopMixer()
		{
			foreach (SoundGroupVariation variation in Instance.GetComponentsInChildren<SoundGroupVariation>(true))
			{
				variation.Stop();
			}
		}

		public static Playlist GrabPlaylist(string playlistName)
		{
			foreach (Playlist playlist in Instance.musicPlaylists)
			{
				if (playlist.playlistName == playlistName)
				{
					return playlist;
				}
			}
			return null;
		}

		private MasterAudioGroup CreateGroup(string groupName, int voiceLimit, List<DynamicGroupVariation> variations)
		{
			GameObject groupObject = new GameObject(groupName);
			groupObject.transform.parent = transform;
			MasterAudioGroup group = groupObject.AddComponent<MasterAudioGroup>();
			group.voiceLimitCount = voiceLimit;
			if (variations == null || variations.Count == 0)
			{
				AddVariation(group, groupName, null, 1);
			}
			else
			{
				foreach (DynamicGroupVariation source in variations)
				{
					AudioSource audio = source.GetComponent<AudioSource>();
					AddVariation(group, source.name, audio != null ? audio.clip : null, source.weight);
				}
			}
			return group;
		}

		private static void AddVariation(MasterAudioGroup group, string variationName, AudioClip clip, int weight)
		{
			GameObject variationObject = new GameObject(variationName);
			variationObject.transform.parent = group.transform;
			AudioSource audio = variationObject.AddComponent<AudioSource>();
			audio.clip = clip;
			audio.playOnAwake = false;
			SoundGroupVariation variation = variationObject.AddComponent<SoundGroupVariation>();
			variation.weight = weight;
			group.groupVariations.Add(variation);
		}
	}
}
