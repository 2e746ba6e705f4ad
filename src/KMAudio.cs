using System;
using UnityEngine;

/// <summary>
/// Lets a mod play its own clips (by clip name) or one of the game's sounds at a transform.
/// ModAudio answers.
/// </summary>
public class KMAudio : MonoBehaviour
{
	public Action<string, Transform> HandlePlaySoundAtTransform;
	public Action<KMSoundOverride.SoundEffect, Transform> HandlePlayGameSoundAtTransform;

	public void PlaySoundAtTransform(string name, Transform transform)
	{
		if (HandlePlaySoundAtTransform != null)
		{
			HandlePlaySoundAtTransform(name, transform);
		}
	}

	public void PlayGameSoundAtTransform(KMSoundOverride.SoundEffect sound, Transform transform)
	{
		if (HandlePlayGameSoundAtTransform != null)
		{
			HandlePlayGameSoundAtTransform(sound, transform);
		}
	}
}
