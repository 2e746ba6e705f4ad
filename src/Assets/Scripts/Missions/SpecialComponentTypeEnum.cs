namespace Assets.Scripts.Missions
{
	/// <summary>
	/// Groups of component types that stand for several types at once.
	/// </summary>
	public enum SpecialComponentTypeEnum
	{
		ALL_SOLVABLE
	}
}
