/*
 * Lists mod paths the player has disabled, empty by default.
 */
namespace Assets.Scripts.Settings
{
	[System.Serializable]
	public class ModSettings
	{
		public string[] DisabledModPaths;

		public ModSettings ()
		{
			DisabledModPaths = new string[0];
		}
	}
}
