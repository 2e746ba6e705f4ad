namespace Assets.Scripts.Missions
{
	/// <summary>
	/// The kinds of bomb component. Empty fills a slot with nothing; Mod and NeedyMod are add-on modules.
	/// </summary>
	public enum ComponentTypeEnum
	{
		Empty,
		Wires,
		BigButton,
		Keypad,
		Simon,
		WhosOnFirst,
		Memory,
		Morse,
		Venn,
		WireSequence,
		Maze,
		Password,
		NeedyVentGas,
		NeedyCapacitor,
		NeedyKnob,
		Mod,
		NeedyMod
	}
}
