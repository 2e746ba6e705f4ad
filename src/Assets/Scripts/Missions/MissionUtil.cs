/*
 * Both list methods build a new list on each call, so a caller such as the freeplay generator can
 * remove items without changing later results. Module name terms are the prefix plus the enum
 * member's name.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Missions
{
	/// <summary>
	/// Lists of the base game's module types and their display names.
	/// </summary>
	public static class MissionUtil
	{
		public static List<ComponentTypeEnum> GetBaseGameSpecialComponentList(SpecialComponentTypeEnum specialType)
		{
			switch (specialType)
			{
				case SpecialComponentTypeEnum.ALL_SOLVABLE:
					return new List<ComponentTypeEnum>
					{
						ComponentTypeEnum.Wires,
						ComponentTypeEnum.BigButton,
						ComponentTypeEnum.Keypad,
						ComponentTypeEnum.Simon,
						ComponentTypeEnum.WhosOnFirst,
						ComponentTypeEnum.Memory,
						ComponentTypeEnum.Morse,
						ComponentTypeEnum.Venn,
						ComponentTypeEnum.WireSequence,
						ComponentTypeEnum.Maze,
						ComponentTypeEnum.Password
					};
				// Any group without its own case gives an empty list, not null.
				default:
					return new List<ComponentTypeEnum>();
			}
		}

		public static List<ComponentTypeEnum> GetNeedyComponentList()
		{
			return new List<ComponentTypeEnum>
			{
				ComponentTypeEnum.NeedyVentGas,
				ComponentTypeEnum.NeedyCapacitor,
				ComponentTypeEnum.NeedyKnob
			};
		}

		/// <summary>
		/// The language term of the module's name, e.g. "ModuleNames/Wires".
		/// </summary>
		public static string GetTermForModuleName(ComponentTypeEnum componentType)
		{
			// Joining a string to an enum uses the member name, e.g. Venn gives
			// "ModuleNames/Venn", so renaming a member changes the term that is looked up.
			return "ModuleNames/" + componentType;
		}

		public static string GetLocalizedModuleName(ComponentTypeEnum componentType)
		{
			return Localization.GetLocalizedString(GetTermForModuleName(componentType));
		}
	}
}
