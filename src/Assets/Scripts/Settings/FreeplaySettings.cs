/*
 * Holds the options for a freeplay run (module count, timer, hardcore, needy, mods only);
 * CreateDefaultFreeplaySettings gives 3 modules and 300 seconds with every flag off.
 */
using System;

namespace Assets.Scripts.Settings
{
	public class FreeplaySettings : ICloneable
	{
		public int ModuleCount;
		public float Time;
		public bool IsHardCore;
		public bool HasNeedy;
		public bool OnlyMods;

		public FreeplaySettings ()
		{
		}

		public static FreeplaySettings CreateDefaultFreeplaySettings()
		{	
			return new FreeplaySettings {ModuleCount = 3, Time = 300f, IsHardCore = false, HasNeedy = false, OnlyMods = false};
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy, and every field here is a value type, so the copy
		/// shares no state with the original.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		public override string ToString ()
		{
			return string.Format (
				"Modules: {0} Time: {1} IsHardcore: {2} HasNeedy: {3} OnlyMods: {4}",
				this.ModuleCount,
				this.Time,
				this.IsHardCore,
				this.HasNeedy,
				this.OnlyMods
				);
		}
	}
}
