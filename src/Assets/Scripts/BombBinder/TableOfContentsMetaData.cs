/*
 * Serializable table of contents that holds its sections in order; AddSection numbers each new
 * section from the list's current size, starting at 1.
 */
using System.Collections.Generic;

namespace Assets.Scripts.BombBinder
{
	[System.Serializable]
	public class TableOfContentsMetaData
	{
		public string ID;
		public string DisplayNameTerm;
		public List<SectionMetaData> Sections;

		public TableOfContentsMetaData()
		{
			Sections = new List<SectionMetaData>();
		}

		public void AddSection(string titleTerm, List<string> missionIDs, bool forceUnlock)
		{
			var section = new SectionMetaData()
			{
				SectionNum = Sections.Count + 1,
				TitleTerm = titleTerm,
				MissionIDs = missionIDs
			};
		    // IsUnlocked comes only from forceUnlock here, and the unlock threshold is left at its
		    // default of 0.
		    section.IsUnlocked = forceUnlock;

			Sections.Add(section);
		}
	}
}
