// Stand-in for MasterAudio's MusicSetting: one song of a playlist.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	[System.Serializable]
	public class MusicSetting
	{
		public string alias = string.Empty;
		public AudioClip clip;
		public string songName = string.Empty;

		/// <summary>
		/// The name the song is found by: its song name, else alias, else its clip's name.
		/// </summary>
		public bool IsNamed(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			return songName == name || alias == name || (clip != null && clip.name == name);
		}
	}
}
