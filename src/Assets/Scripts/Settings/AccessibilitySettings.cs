using System;
using Assets.Scripts.Missions;

namespace Assets.Scripts.Settings
{
	/// <summary>
	/// Module types the player never wants in freeplay; Empty marks an unused slot.
	/// </summary>
	[Serializable]
	public class AccessibilitySettings
	{
		public const int NUM_VETOS = 3;

		public ComponentTypeEnum[] AccessibilityVeto;

		public AccessibilitySettings()
		{
			AccessibilityVeto = new ComponentTypeEnum[NUM_VETOS];
			for (int i = 0; i < AccessibilityVeto.Length; i++)
			{
				AccessibilityVeto[i] = ComponentTypeEnum.Empty;
			}
		}

		public override string ToString()
		{
			return string.Format("AccessibilityVeto: {0}", AccessibilityVeto == null ? "None" : string.Join(", ", Array.ConvertAll(AccessibilityVeto, x => x.ToString())));
		}
	}
}
