using UnityEngine;

namespace Assets.Scripts.Mods
{
	/// <summary>
	/// Tags an object loaded from a mod with the mod's ID.
	/// </summary>
	public class ModSource : MonoBehaviour
	{
		public string ModName;
	}
}
