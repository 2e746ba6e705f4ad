using DarkTonic.MasterAudio;
using UnityEngine;
using Assets.Scripts.Mods;

/// <summary>
/// Plays a mod's sounds for its KMAudio. A mod's own clips are found under its ModName prefix,
/// so a mod cannot play another mod's clips; game sounds go through ModSoundMap.
/// </summary>
public class ModAudio : MonoBehaviour
{
	public string ModName;

	protected void Awake()
	{
		KMAudio proxy = GetComponent<KMAudio>();
		proxy.HandlePlaySoundAtTransform = PlaySoundAtTransform;
		proxy.HandlePlayGameSoundAtTransform = PlayGameSoundAtTransform;
	}

	protected void PlaySoundAtTransform(string name, Transform transform)
	{
		MasterAudio.PlaySound3DAtTransformAndForget(ModName + "_" + name, transform);
	}

	protected void PlayGameSoundAtTransform(KMSoundOverride.SoundEffect sound, Transform transform)
	{
		string groupName;
		if (ModSoundMap.GroupNameMap.TryGetValue(sound, out groupName))
		{
			MasterAudio.PlaySound3DAtTransformAndForget(groupName, transform);
		}
	}
}
