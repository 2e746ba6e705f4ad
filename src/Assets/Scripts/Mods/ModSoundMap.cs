/*
 * Maps each of the ten sound effects a mod can name to the game's group name. The group names are
 * kept exactly as written, mixed case included.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Mods
{
	/// <summary>
	/// The game's sound group for each sound a mod may override or play.
	/// </summary>
	public static class ModSoundMap
	{
		/// <summary>
		/// The indexer throws KeyNotFoundException for an effect not listed here. The field is
		/// readonly only as a reference, so its entries can still be changed.
		/// </summary>
		public static readonly Dictionary<KMSoundOverride.SoundEffect, string> GroupNameMap = new Dictionary<KMSoundOverride.SoundEffect, string>()
		{
			{ KMSoundOverride.SoundEffect.Strike, "strike" },
			{ KMSoundOverride.SoundEffect.NeedyActivated, "needy_activated" },
			{ KMSoundOverride.SoundEffect.NeedyWarning, "needy_warning" },
			{ KMSoundOverride.SoundEffect.WireSnip, "snip" },
			{ KMSoundOverride.SoundEffect.ButtonPress, "menubuttonpressed" },
			{ KMSoundOverride.SoundEffect.SelectionTick, "selectiontick" },
			{ KMSoundOverride.SoundEffect.CorrectChime, "CorrectDigitalChime" },
			{ KMSoundOverride.SoundEffect.GameOverFanfare, "GameOver_Fanfare" },
			{ KMSoundOverride.SoundEffect.AlarmClockBeep, "alarm_clock_beep" },
			{ KMSoundOverride.SoundEffect.BinderPageTurn, "pageturnbinder" }
		};
	}
}
