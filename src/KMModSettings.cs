using System.IO;
using UnityEngine;

/// <summary>
/// A mod's settings: the game points SettingsPath at the mod's copy in the persistent folder and
/// RefreshSettings reads it into Settings (empty when the file is missing).
/// </summary>
public class KMModSettings : MonoBehaviour
{
	public string SettingsPath;
	public string Settings;

	public void RefreshSettings()
	{
		Settings = !string.IsNullOrEmpty(SettingsPath) && File.Exists(SettingsPath) ? File.ReadAllText(SettingsPath) : string.Empty;
	}
}
