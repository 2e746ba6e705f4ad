using System;
using System.Collections.Generic;

namespace Assets.Scripts.Missions
{
	/// <summary>
	/// What the bomb generator builds for a mission: time, strikes allowed and the component pools.
	/// </summary>
	[Serializable]
	public class GeneratorSetting
	{
		public float TimeLimit = 300f;
		public int NumStrikes = 3;
		public bool FrontFaceOnly;
		public List<ComponentPool> ComponentPools = new List<ComponentPool>();

		public int GetComponentCount()
		{
			int count = 0;
			foreach (ComponentPool pool in ComponentPools)
			{
				count += pool.Count;
			}
			return count;
		}
	}
}
