using System.Collections.Generic;
using Assets.Scripts.BombBinder;

namespace Assets.Scripts.Mods.Mission
{
	/// <summary>
	/// A mod's table of contents as the binder lists it; mission IDs become the IDs ModMission gives.
	/// </summary>
	public class ModTableOfContentsMetaData : TableOfContentsMetaData
	{
		public string ModID;

		public void ConfigureFrom(KMMissionTableOfContents toc, string modID, int index)
		{
			ModID = modID;
			ID = "mod_" + modID + "_toc" + index;
			DisplayNameTerm = toc.Title;
			Sections.Clear();
			foreach (KMMissionTableOfContents.Section section in toc.Sections)
			{
				List<string> missionIDs = new List<string>();
				foreach (string missionID in section.MissionIDs)
				{
					missionIDs.Add("mod_" + modID + "_" + missionID);
				}
				// The first section of a mod is open from the start; the rest follow the usual
				// unlock rule.
				AddSection(section.Title, missionIDs, Sections.Count == 0);
			}
		}
	}
}
