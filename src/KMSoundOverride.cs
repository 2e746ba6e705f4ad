using UnityEngine;

/// <summary>
/// A mod's replacement for one of the game's sounds: the clip and any further variants played in
/// its place.
/// </summary>
public class KMSoundOverride : MonoBehaviour
{
	public enum SoundEffect
	{
		Strike,
		NeedyActivated,
		NeedyWarning,
		WireSnip,
		ButtonPress,
		SelectionTick,
		CorrectChime,
		GameOverFanfare,
		AlarmClockBeep,
		BinderPageTurn
	}

	public SoundEffect OverrideEffect;
	public AudioClip AudioClip;
	public AudioClip[] AdditionalVariants;
}
