using System;

namespace Assets.Scripts.Missions
{
	[Serializable]
	public class Mission
	{
		public string ID;
		public GeneratorSetting GeneratorSetting = new GeneratorSetting();
	}
}
