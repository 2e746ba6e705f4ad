using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mod's binder table of contents: its title and its sections of mission IDs.
/// </summary>
public class KMMissionTableOfContents : ScriptableObject
{
	[System.Serializable]
	public class Section
	{
		public string Title;
		public List<string> MissionIDs = new List<string>();
	}

	public string Title;
	public List<Section> Sections = new List<Section>();
}
