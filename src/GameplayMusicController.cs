/*
 * Drives a gameplay playlist from the round clock. Each frame, Update maps the fraction of time
 * left onto a track index and switches tracks. It also plays a one-shot stinger near the end and
 * jumps to the last track once under 30 seconds remain. ChangeSettings picks the playlist and
 * stinger, and PlayMusic must then load the playlist and cache its length; Update does nothing
 * until then. StopMusic halts both the music and the stinger. Volume is the product of a
 * per-playlist maximum and a level stored by SetVolume.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Creates a playlist controller with crossfade and stinger support for the gameplay playlists.
/// </summary>
[RequireComponent(typeof(DarkTonic.MasterAudio.PlaylistController))]
public class GameplayMusicController : MonoBehaviour
{

    private PlaylistController controller;
    public GameplayPlaylistSettings Settings;
    private int songIndex;
    private int totalSongs;
    private bool isPlaying;
    private int playlistLength;
    private float volumeLevel;

    //stinger support
    private DarkTonic.MasterAudio.PlaySoundResult stingerResult;
    private bool hasPlayedStinger = false;

    private void Awake()
    {
        isPlaying = false;
        controller = GetComponent<PlaylistController>();
        // An empty playlist name keeps Update returning early until ChangeSettings supplies a real
        // one.
        Settings = new GameplayPlaylistSettings(String.Empty, false, String.Empty, 0, 0.25f);
    }

    public void ChangeSettings(GameplayPlaylistSettings settings)
    {
        Settings = settings;
        // Lets the stinger play once more for the newly chosen playlist.
        hasPlayedStinger = false;
    }

    private void Update()
    {
        if (Settings.PlaylistName == String.Empty || SceneManager.Instance == null || SceneManager.Instance.GameplayState == null)
            return;

        //play the stinger when the time is right
        
        if (isPlaying && Settings.StingerName != null  && Settings.StingerName != String.Empty && !hasPlayedStinger
            && SceneManager.Instance.GameplayState.GetTimeRemaining() < 30f + SceneManager.Instance.GameplayState.AdjustTime(Settings.StingerTime))
        {
            // The stinger fires once per settings change, when time left drops below 30 seconds
            // plus the adjusted StingerTime. The result is kept so StopMusic can cut it off.
            stingerResult = MasterAudio.PlaySound3DAtTransform(Settings.StingerName, transform);
            hasPlayedStinger = true;
        }
        
        //play the gameover music at the right time regardless of setting        
        if (isPlaying && SceneManager.Instance.GameplayState.GetTimeRemaining() < 30)
        {
            // The last track is kept for the final 30 seconds. PlaySong starts it at once instead
            // of queuing it, and the index check stops it restarting every frame.
            if (songIndex != playlistLength - 1)
            {
                songIndex = playlistLength - 1;
                controller.ClearQueue();
                controller.PlaySong(controller.CurrentPlaylist.MusicSettings[songIndex]);
            }
        }
        //use crossfade time to figure out when to switch
        else if (Settings.useCrossfade && isPlaying)
        {
            float remainingTime = SceneManager.Instance.GameplayState.GetTimeRemaining();
            float fullTime = SceneManager.Instance.GameplayState.GetTotalRoundTime();
            // Maps the elapsed fraction onto all tracks. With 4 tracks and 60% of the time left, 4
            // - 0.6*4 = 1.6, truncated to 1. A full clock gives 0; an empty one gives 4, clamped
            // to 3.
            int index = (int)(playlistLength - (remainingTime / fullTime) * playlistLength);
            index = Mathf.Clamp(index, 0, playlistLength - 1);

            // Only a change of index clears the queue and queues the new track, so each track is
            // queued once, as its time slot begins.
            if (songIndex != index)
            {
                songIndex = index;
                controller.ClearQueue();
                controller.QueuePlaylistClip(controller.CurrentPlaylist.MusicSettings[songIndex].songName, true);
            }
        }
        //use queue instead of crossfade to switch songs
        else if (isPlaying && SceneManager.Instance.GameplayState != null && SceneManager.Instance.GameplayState.Bomb != null)
        {
            // Runs only once the gameplay state has a bomb. Unlike the crossfade branch, it leaves
            // the last track to the under-30-seconds case above.
            float remainingTime = SceneManager.Instance.GameplayState.GetTimeRemaining();
            float fullTime = SceneManager.Instance.GameplayState.GetTotalRoundTime();
            // Spreads tracks over all but the last one; with 5 tracks and half left, 4 - 0.5*4 =
            // 2, clamped to at most 3.
            int index = (int)((playlistLength - 1) - (remainingTime / fullTime) * (playlistLength-1));
            index = Mathf.Clamp(index, 0, playlistLength - 2);

            if (songIndex != index)
            {
                songIndex = index;
                controller.ClearQueue();
                controller.QueuePlaylistClip(controller.CurrentPlaylist.MusicSettings[songIndex].songName, true);
            }
        }
    }


    public void PlayMusic()
    {
        controller.ChangePlaylist(Settings.PlaylistName);
        controller.RestartPlaylist();

        // Track count that Update uses for its index math; it is refreshed only here, after the
        // playlist change.
        playlistLength = controller.CurrentPlaylist.MusicSettings.Count;
        isPlaying = true;
    }

    public void StopMusic()
    {
        isPlaying = false;
        controller.StopPlaylist(false);

        // Stops a stinger that is still sounding so it does not outlive the music.
        if (stingerResult != null && stingerResult.ActingVariation != null)
        {
            stingerResult.ActingVariation.Stop(false);
        }
    }

    public void FadeToVolume(float targetVolume, float fadeTime)
    {
        // The target is scaled by the playlist maximum and the stored level: 1 × 0.25 × 0.8 gives
        // 0.2. volumeLevel stays 0 until SetVolume is called.
        controller.FadeToVolume(targetVolume * Settings.MaxVolume * volumeLevel, fadeTime);
    }

    public void SetVolume(float level, bool updateVolume)
    {
        // With updateVolume false, the level is only stored and takes effect on the next fade.
        volumeLevel = level;
        if (updateVolume)
        {
            controller.PlaylistVolume = Settings.MaxVolume * volumeLevel;
        }
    }
    #region "Classes"

    /// <summary>
    /// Per-playlist options: the playlist name, whether Update picks tracks through the crossfade
    /// branch, an optional stinger sound and its timing, and the volume ceiling.
    /// </summary>
    public class GameplayPlaylistSettings
    {
        //crossfade
        public bool useCrossfade;
        //stinger
        public string StingerName;
        public float StingerTime;
        //volume
        public float MaxVolume;
        //playlist
        public string PlaylistName;

        public GameplayPlaylistSettings(string PlaylistName, bool useCrossfade, string StingerName, float StingerTime, float MaxVolume)
        {
            this.useCrossfade = useCrossfade;
            this.StingerName = StingerName;
            this.StingerTime = StingerTime;
            this.MaxVolume = MaxVolume;
            this.PlaylistName = PlaylistName;
        }
    }
    #endregion

}
