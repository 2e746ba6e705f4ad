/*
 * Persistent singleton that owns two music players, one for gameplay and one for the other game
 * stages, and routes play, stop, fade and volume calls to them. Each play method stops the other
 * player first, so only one kind of music runs at a time. It keeps an ordered list of gameplay
 * playlist settings, built in at Awake and extendable from folders on disk through LoadMusic, with
 * a cursor for stepping through it. Each frame it mutes both players while platform music plays
 * and restores the saved music volume when that music stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Platform;
using Assets.Scripts.Settings;

public class MusicManager : MonoBehaviour
{

    /// <summary>
    /// Paths are relative to the process's current directory and are joined to it with a backslash
    /// in the load methods.
    /// </summary>
    protected static string SETUP_PATH = "mods/music/setup";
    protected static string GAMEPLAY_PATH = "mods/music/gameplay";

    /// <summary>
    /// Cursor into GameplaySettingsList; NextGameplaySong and PreviousGameplaySong keep it within 0
    /// to Count - 1.
    /// </summary>
    protected int currentGameplaySong = 0;

    /// <summary>
    /// Set in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static MusicManager Instance;

    /// <summary>
    /// Prefab object that stores data for playing music.
    /// </summary>
    public MusicController MusicController;

    /// <summary>
    /// Prefab object that stores data for playing music in gameplay.
    /// </summary>
    public GameplayMusicController GameplayMusicController;

    /// <summary>
    /// The songs that can be played during the game.
    /// </summary>
    public List<GameplayMusicController.GameplayPlaylistSettings> GameplaySettingsList;

    /// <summary>
    /// The collection of possible playlists to play during setup.
    /// </summary>
    private List<string> setupPlaylists;

    private System.Random rand;

    /// <summary>
    /// Last seen platform music state, so Update acts only when it changes.
    /// </summary>
    protected bool backgroundMusicPlaying;

    private void Awake()
    {
        Instance = this;
        GameplaySettingsList = new List<GameplayMusicController.GameplayPlaylistSettings>();
        setupPlaylists = new List<string>();
        // Survives scene loads, so one manager keeps serving every scene.
        DontDestroyOnLoad(gameObject);
        AddGameplayTracks();
        AddSetupTracks();
        rand = new System.Random();
    }

    void Update()
    {
        // Acts only once PlayerSettingsManager is initialized. Before that, the change is not
        // recorded and is picked up on a later frame.
        if (PlayerSettingsManager.Instance.Initialized && AbstractPlatformUtil.Instance.IsPlatformMusicPlaying() != backgroundMusicPlaying)
        {
            backgroundMusicPlaying = AbstractPlatformUtil.Instance.IsPlatformMusicPlaying();
            if (backgroundMusicPlaying)
            {
                SetVolume(0, true);
            }
            else if (PlayerSettingsManager.Instance.Initialized && !backgroundMusicPlaying)
            {
                // Settings store volume on a 0 to 100 scale, so 80 becomes 0.8 here.
                SetVolume(PlayerSettingsManager.Instance.PlayerSettings.MusicVolume / 100f, true);
            }
        }
    }

    private void AddGameplayTracks()
    {
        // Built-in entries come first, so the cursor's starting index 0 selects GameRoomA. Every
        // entry except GameJam uses the stinger with a StingerTime of 7.
        GameplaySettingsList.Add(new GameplayMusicController.GameplayPlaylistSettings("GameRoomA", false, "Stinger", 7f, 0.25f));
        GameplaySettingsList.Add(new GameplayMusicController.GameplayPlaylistSettings("GameJam", false, null, 0f, 0.25f));
        GameplaySettingsList.Add(new GameplayMusicController.GameplayPlaylistSettings("GameRoomC", false, "Stinger", 7f, 0.25f));
        GameplaySettingsList.Add(new GameplayMusicController.GameplayPlaylistSettings("GameRoomD", false, "Stinger", 7f, 0.25f));
        GameplaySettingsList.Add(new GameplayMusicController.GameplayPlaylistSettings("GameRoomE", false, "Stinger", 7f, 0.25f));
        GameplaySettingsList.Add(new GameplayMusicController.GameplayPlaylistSettings("GameRoomF", false, "Stinger", 7f, 0.25f));
        GameplaySettingsList.Add(new GameplayMusicController.GameplayPlaylistSettings("GameRoomG", false, "Stinger", 7f, 0.25f));
    }

    private void AddSetupTracks()
    {
        setupPlaylists.Add("SetupRoom");
        setupPlaylists.Add("SetupRoomD");
        setupPlaylists.Add("SetupRoomE");
    }

    public void LoadCurrentGameplayMusic()
    {
        // Hands the selected settings to the gameplay player; PlayGameplayMusic must then be
        // called to start them.
        GameplayMusicController.ChangeSettings(GameplaySettingsList[currentGameplaySong]);
    }

    public void LoadRandomGameplayMusic()
    {
        // The upper bound of Next is exclusive, so r can pick any entry; the cursor is not moved.
        int r = rand.Next(0, GameplaySettingsList.Count);
        GameplayMusicController.ChangeSettings(GameplaySettingsList[r]);
    }

    /// <summary>
    /// Plays the assigned gameplay music.
    /// </summary>
    public void PlayGameplayMusic()
    {
        // Stops the non-gameplay player so the two never overlap.
        StopOtherMusic();

        if (GameplayMusicController != null)
        {
            GameplayMusicController.PlayMusic();
        }
    }

    /// <summary>
    /// Plays the assigned intro music.
    /// </summary>
    public void PlayIntroMusic()
    {
        StopGameplayMusic();

        if (MusicController != null)
        {
            MusicController.PlayIntroMusic();
        }
    }

    /// <summary>
    /// Plays the assigned title music.
    /// </summary>
    public void PlayTitleMusic()
    {
        StopGameplayMusic();

        if (MusicController != null)
        {
            MusicController.PlayTitleMusic();
        }
    }

    /// <summary>
    /// Plays the assigned setup music.
    /// </summary>
    public void PlaySetupMusic()
    {
        StopGameplayMusic();

        if (MusicController != null)
        {
            //if we aren't fading into the gameplay music, play the intro song
            if (!Instance.MusicController.ShouldFade)
            {
                MusicController.PlaySetupMusic();
            }
            else // fade into a random song
            {
                int r = rand.Next(0, setupPlaylists.Count);
                MusicController.PlayPlaylist(setupPlaylists[r]);
            }
        }
    }

    public void PlayPostGameWinMusic()
    {
        StopGameplayMusic();

        if (MusicController != null)
        {
            MusicController.PlayPostGameWinMusic();
        }
    }

    public void PlayPostGameLoseMusic()
    {
        StopGameplayMusic();

        if (MusicController != null)
        {
            MusicController.PlayPostGameLoseMusic();
        }
    }

    public void StopMusic()
    {
        StopGameplayMusic();
        StopOtherMusic();
    }

    protected void StopGameplayMusic()
    {
        if (GameplayMusicController != null)
        {
            GameplayMusicController.StopMusic();
        }
    }

    protected void StopOtherMusic()
    {
        if (MusicController != null)
        {
            MusicController.StopPlaylist();
        }
    }

    /// <summary>
    /// Forwards to both players; each applies its own maximum volume and stored level.
    /// </summary>
    public void FadeToVolume(float volume, float duration)
    {
        if (GameplayMusicController != null)
        {
            GameplayMusicController.FadeToVolume(volume, duration);
        }
        if (MusicController != null)
        {
            MusicController.FadeToVolume(volume, duration);
        }
    }

    public void SetVolume(float musicVolume, bool updateVolume)
    {
        if (GameplayMusicController != null)
        {
            GameplayMusicController.SetVolume(musicVolume, updateVolume);
        }
        if (MusicController != null)
        {
            MusicController.SetVolume(musicVolume, updateVolume);
        }
    }

    public void LoadMusic()
    {
        // Gameplay folders become extra entries at the end of GameplaySettingsList, after the
        // built-in ones.
        LoadGameplayMusic();
        LoadSetupMusic();
    }

    protected void LoadGameplayMusic()
    {
        // Each immediate subfolder of the gameplay path becomes one playlist named after the
        // folder, with no stinger and a 0.25 volume ceiling. Directory.GetDirectories throws if
        // the folder does not exist.
        string[] folders = System.IO.Directory.GetDirectories(System.IO.Directory.GetCurrentDirectory() + "\\" + GAMEPLAY_PATH);

        foreach(string folder in folders)
        {
            string playlistName = CreatePlaylist(folder);
            GameplaySettingsList.Add(new GameplayMusicController.GameplayPlaylistSettings(playlistName, false, null, 0f, 0.25f));
        }
    }

    protected void LoadSetupMusic()
    {
        string[] folders = System.IO.Directory.GetDirectories(System.IO.Directory.GetCurrentDirectory() + "\\" + SETUP_PATH);

        foreach (string folder in folders)
        {
        }
    }

    /// <summary>
    /// Builds a MasterAudio playlist from the audio files in one folder and registers it with the
    /// MasterAudio instance. It returns the playlist's name so the playlist can later be selected
    /// by ChangePlaylist.
    /// </summary>
    protected string CreatePlaylist(string directory)
    {
        DarkTonic.MasterAudio.MasterAudio.Playlist playlist = new DarkTonic.MasterAudio.MasterAudio.Playlist();
        playlist.playlistName = System.IO.Path.GetFileName(directory);
        // Overrides the crossfade time with zero for this playlist.
        playlist.crossfadeMode = DarkTonic.MasterAudio.MasterAudio.Playlist.CrossfadeTimeMode.Override;
        playlist.crossFadeTime = 0f;
        string[] files = System.IO.Directory.GetFiles(directory);

        foreach (string filename in files)
        {
            // The check is a substring test on the full path, so any path containing "ogg" or
            // "wav" passes.
            if (!filename.Contains("ogg") && !filename.Contains("wav"))
                continue;
            DarkTonic.MasterAudio.MusicSetting song = new DarkTonic.MasterAudio.MusicSetting();

            // The alias is the file name without its extension; the clip name set below keeps the
            // extension.
            song.alias = System.IO.Path.GetFileNameWithoutExtension(filename);

            // The loop blocks until the file has loaded, so each clip is complete before it is
            // added, and the frame waits for every file in the folder.
            WWW request = new WWW("file:///" + filename.Replace("\\", "/"));
            while (!request.isDone) { };

            song.clip = request.GetAudioClip();
            song.clip.name = System.IO.Path.GetFileName(filename);

            playlist.MusicSettings.Add(song);
        }

        DarkTonic.MasterAudio.MasterAudio.Instance.musicPlaylists.Add(playlist);

        return playlist.playlistName;
    }

    public string GetCurrentGameplayTitle()
    {
        return GameplaySettingsList[currentGameplaySong].PlaylistName;
    }

    public string NextGameplaySong()
    {
        // Stops at the last entry without wrapping: with 7 entries and the cursor at 6, it stays
        // at 6.
        if (currentGameplaySong < GameplaySettingsList.Count - 1)
            currentGameplaySong++;
        return GameplaySettingsList[currentGameplaySong].PlaylistName;
    }

    public string PreviousGameplaySong()
    {
        if (currentGameplaySong > 0)
            currentGameplaySong--;
        return GameplaySettingsList[currentGameplaySong].PlaylistName;
    }
}
