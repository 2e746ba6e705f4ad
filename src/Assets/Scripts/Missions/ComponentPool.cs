using System;
using System.Collections.Generic;

namespace Assets.Scripts.Missions
{
	/// <summary>
	/// Count components, each drawn at random from ComponentTypes and ModTypes.
	/// </summary>
	[Serializable]
	public class ComponentPool
	{
		public int Count = 1;
		public List<ComponentTypeEnum> ComponentTypes = new List<ComponentTypeEnum>();
		public List<string> ModTypes = new List<string>();
	}
}
