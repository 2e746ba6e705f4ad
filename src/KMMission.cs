using UnityEngine;
using Assets.Scripts.Missions;

/// <summary>
/// A mission a mod defines: its names and the bomb it generates.
/// </summary>
public class KMMission : ScriptableObject
{
	public string ID;
	public string DisplayName;
	public string Description;
	public GeneratorSetting GeneratorSetting = new GeneratorSetting();
}
