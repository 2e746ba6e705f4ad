using System;
using System.Collections.Generic;
using Assets.Scripts.BombBinder;

namespace Assets.Scripts.Missions
{
	/// <summary>
	/// The game's missions and the binder's table of contents that lists them.
	/// </summary>
	[Serializable]
	public class MissionDB
	{
		public TableOfContentsMetaData TableOfContents = new TableOfContentsMetaData();
		/// <summary>
		/// The binder's table of contents for a conference demo (DemoSettings.CustomToC), in place
		/// of the game's; each section is a category the demo can start on.
		/// </summary>
		public TableOfContentsMetaData ConferenceTableOfContents = new TableOfContentsMetaData();
		public List<Mission> Missions = new List<Mission>();
	}
}
