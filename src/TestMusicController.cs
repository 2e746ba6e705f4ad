/*
 * Test harness that loads and restarts the GameRoomG playlist at startup. Keys A to D each clear
 * the queue and queue one chosen track, logging the choice.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Plays a gameplay playlist and queues its tracks from the keyboard for testing.
/// </summary>
[RequireComponent(typeof(DarkTonic.MasterAudio.PlaylistController))]
public class TestMusicController : MonoBehaviour
{
    private PlaylistController controller;
    private GameplayMusicController.GameplayPlaylistSettings Settings;

    private void Awake()
    {
        controller = GetComponent<PlaylistController>();
        // The playlist starts right away on Awake, with no round clock or gameplay state involved.
        Settings = new GameplayMusicController.GameplayPlaylistSettings("GameRoomG", false, "Stinger", 7f, 0.25f);
        controller.ChangePlaylist(Settings.PlaylistName);
        controller.RestartPlaylist();
    }

    private void Update()
    {
        //queue up the right song
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Log numbers are one-based: key A queues index 1, the second track. Key D reads index
            // 4, so the playlist needs at least five tracks.
            Debug.Log("Queue Track 2");
            controller.ClearQueue();
            controller.QueuePlaylistClip(controller.CurrentPlaylist.MusicSettings[1].songName, true);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            Debug.Log("Queue Track 3");
            controller.ClearQueue();
            controller.QueuePlaylistClip(controller.CurrentPlaylist.MusicSettings[2].songName, true);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            Debug.Log("Queue Track 4");
            controller.ClearQueue();
            // Keys C and D pass false as the second argument, where keys A and B pass true.
            controller.QueuePlaylistClip(controller.CurrentPlaylist.MusicSettings[3].songName, false);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            Debug.Log("Queue Track 5");
            controller.ClearQueue();
            controller.QueuePlaylistClip(controller.CurrentPlaylist.MusicSettings[4].songName, false);
        }
    }

}
