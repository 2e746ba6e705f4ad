namespace Assets.Scripts.Missions
{
	/// <summary>
	/// The screen a tutorial mission opens from its binder page.
	/// </summary>
	public enum TutorialTypeEnum
	{
		None,
		GameOverview,
		Controls
	}
}
