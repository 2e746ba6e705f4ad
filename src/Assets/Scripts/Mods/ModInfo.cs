namespace Assets.Scripts.Mods
{
	/// <summary>
	/// What a mod's modInfo.json says about it, and where it was found.
	/// </summary>
	[System.Serializable]
	public class ModInfo
	{
		public enum ModSourceEnum
		{
			Local,
			SteamWorkshop
		}

		public const string MOD_INFO_FILE = "modInfo.json";

		public string ID;
		public string Title;
		public string Version;
		public string Author;
		public string Description;
		public string UnityVersion;

		[Newtonsoft.Json.JsonIgnore]
		public string FilePath;
		[Newtonsoft.Json.JsonIgnore]
		public ModSourceEnum Source;
	}
}
