// Stand-in for MasterAudio's PlaylistController: the current playlist and song, the queue of songs to play next and the playlist volume with its fades; no music is played.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class PlaylistController : MonoBehaviour
	{
		public string startPlaylistName = string.Empty;
		[SerializeField]
		private float playlistVolume = 1f;

		private MasterAudio.Playlist currentPlaylist;
		private int currentSongIndex = -1;
		private List<MusicSetting> queue = new List<MusicSetting>();
		private float fadeStartVolume;
		private float fadeTargetVolume;
		private float fadeDuration;
		private float fadeElapsed;
		private bool fading;
		private Action fadeCallback;

		public MasterAudio.Playlist CurrentPlaylist
		{
			get { return currentPlaylist; }
		}

		public bool HasPlaylist
		{
			get { return currentPlaylist != null; }
		}

		public MusicSetting CurrentPlaylistClip { get; private set; }

		public float PlaylistVolume
		{
			get { return playlistVolume; }
			set
			{
				fading = false;
				playlistVolume = value;
			}
		}

		private void Start()
		{
			if (currentPlaylist == null && !string.IsNullOrEmpty(startPlaylistName))
			{
				ChangePlaylist(startPlaylistName);
			}
		}

		/// <summary>
		/// Switches to the named playlist from MasterAudio's playlists, starting its first song
		/// unless told not to.
		/// </summary>
		public void ChangePlaylist(string playlistName, bool playFirstClip = true)
		{
			MasterAudio.Playlist playlist = MasterAudio.GrabPlaylist(playlistName);
			if (playlist == null)
			{
				Debug.LogWarning("MasterAudio: no playlist named \"" + playlistName + "\"");
				return;
			}
			currentPlaylist = playlist;
			currentSongIndex = -1;
			queue.Clear();
			CurrentPlaylistClip = null;
			if (playFirstClip)
			{
				PlayNextSong();
			}
		}

		public void RestartPlaylist()
		{
			if (currentPlaylist == null)
			{
				return;
			}
			currentSongIndex = -1;
			queue.Clear();
			PlayNextSong();
		}

		public void StopPlaylist(bool onlyFadingClip = false)
		{
			// With onlyFadingClip set this stub changes nothing, whereas MasterAudio's controller
			// stops the clip that is fading out; otherwise the stub only forgets the current song
			// and keeps the song index and queue.
			if (!onlyFadingClip)
			{
				CurrentPlaylistClip = null;
			}
		}

		public void PlaySong(MusicSetting setting)
		{
			if (setting == null)
			{
				return;
			}
			if (currentPlaylist != null)
			{
				int index = currentPlaylist.MusicSettings.IndexOf(setting);
				if (index >= 0)
				{
					currentSongIndex = index;
				}
			}
			CurrentPlaylistClip = setting;
		}

		/// <summary>
		/// Plays the first queued song, else the playlist's next song (wrapping round).
		/// </summary>
		public void PlayNextSong()
		{
			if (queue.Count > 0)
			{
				MusicSetting next = queue[0];
				queue.RemoveAt(0);
				PlaySong(next);
				return;
			}
			if (currentPlaylist == null || currentPlaylist.MusicSettings.Count == 0)
			{
				CurrentPlaylistClip = null;
				return;
			}
			currentSongIndex = (currentSongIndex + 1) % currentPlaylist.MusicSettings.Count;
			CurrentPlaylistClip = currentPlaylist.MusicSettings[currentSongIndex];
		}

		/// <summary>
		/// Queues the current playlist's song of that name to play after the current one.
		/// </summary>
		public void QueuePlaylistClip(string clipName, bool scheduleSongs = false)
		{
			if (currentPlaylist == null)
			{
				return;
			}
			foreach (MusicSetting setting in currentPlaylist.MusicSettings)
			{
				if (setting.IsNamed(clipName))
				{
					queue.Add(setting);
					return;
				}
			}
			Debug.LogWarning("MasterAudio: playlist \"" + currentPlaylist.playlistName + "\" has no song \"" + clipName + "\"");
		}

		public void ClearQueue()
		{
			queue.Clear();
		}

		public void FadeToVolume(float targetVolume, float fadeTime, Action callback = null)
		{
			if (fadeTime <= 0f)
			{
				playlistVolume = targetVolume;
				fading = false;
				if (callback != null)
				{
					callback();
				}
				return;
			}
			fadeStartVolume = playlistVolume;
			fadeTargetVolume = targetVolume;
			fadeDuration = fadeTime;
			fadeElapsed = 0f;
			fadeCallback = callback;
			fading = true;
		}

		private void Update()
		{
			if (!fading)
			{
				return;
			}
			fadeElapsed += Time.unscaledDeltaTime;
			float ratio = Mathf.Clamp01(fadeElapsed / fadeDuration);
			playlistVolume = Mathf.Lerp(fadeStartVolume, fadeTargetVolume, ratio);
			if (ratio >= 1f)
			{
				fading = false;
				if (fadeCallback != null)
				{
					fadeCallback();
				}
			}
		}
	}
}
