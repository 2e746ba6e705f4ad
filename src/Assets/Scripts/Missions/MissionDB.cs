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
		public List<Mission> Missions = new List<Mission>();
	}
}
