/*
 * Wraps a PlaylistController with fixed playlist names for the title, intro and post-game stages.
 * Setup plays either the Intro playlist's second track or a playlist named by the caller. Fades
 * and volume are scaled by MaxVolume and a stored user level.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Creates a playlist controller with added features like fade.
/// </summary>
[RequireComponent(typeof(DarkTonic.MasterAudio.PlaylistController))]
public class MusicController : MonoBehaviour
{
    private PlaylistController playlistController;
    public float MaxVolume = 0.25f;
    public bool ShouldFade;
    private float volumeLevel;

    private void Awake()
    {
        playlistController = GetComponent<PlaylistController>();
        // Overrides any inspector value, so fades stay on unless a caller clears ShouldFade
        // afterwards.
        ShouldFade = true;
    }

    #region "Playlist Functions"

    public void PlayTitleMusic()
    {
        playlistController.ChangePlaylist("Title");
    }

    public void PlayIntroMusic()
    {
        playlistController.ChangePlaylist("Intro");
        playlistController.RestartPlaylist();
    }

    public void PlaySetupMusic()
    {
        // Reuses the Intro playlist if it is already loaded, then starts its second track, so
        // Intro needs at least two tracks.
        if (!playlistController.HasPlaylist || playlistController.CurrentPlaylist.playlistName != "Intro")
        {
            playlistController.ChangePlaylist("Intro");
        }

        playlistController.PlaySong(playlistController.CurrentPlaylist.MusicSettings[1]);
    }

    public void PlayPlaylist(string playlistName)
    {
        // Stops the current music first and loads the named playlist with false as the second
        // argument. It then starts playback explicitly with PlayNextSong.
        playlistController.StopPlaylist(false);
        playlistController.ChangePlaylist(playlistName, false);
        playlistController.PlayNextSong();
    }

    public void PlayPostGameWinMusic()
    {
        playlistController.ChangePlaylist("PostGameWin");
        playlistController.RestartPlaylist();
    }

    public void PlayPostGameLoseMusic()
    {
        playlistController.ChangePlaylist("PostGameLose");
        playlistController.RestartPlaylist();
    }
    #endregion

    public void FadeToVolume(float targetVolume, float fadeTime)
    {
        if (ShouldFade)
        {
            // Uses the same scaling as SetVolume; when ShouldFade is false, the call does nothing.
            playlistController.FadeToVolume(targetVolume * MaxVolume * volumeLevel, fadeTime);
        }
    }

    public void StopPlaylist()
    {
        playlistController.StopPlaylist(false);
    }

    public void SetVolume(float level, bool updateVolume)
    {
        volumeLevel = level;
        if (updateVolume)
        {
            playlistController.PlaylistVolume = MaxVolume * volumeLevel;
        }
    }
}
