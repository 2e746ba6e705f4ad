using UnityEngine;

namespace Assets.Scripts.Mods
{
	/// <summary>
	/// Put beside a mod's KMModSettings; reads the settings again whenever the object wakes, so an
	/// edit of the copied file is seen on the next load.
	/// </summary>
	public class ModSettings : MonoBehaviour
	{
		protected void Awake()
		{
			KMModSettings proxy = GetComponent<KMModSettings>();
			if (proxy != null)
			{
				proxy.RefreshSettings();
			}
		}
	}
}
