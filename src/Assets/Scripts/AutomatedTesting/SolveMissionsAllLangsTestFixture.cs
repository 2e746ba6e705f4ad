/*
 * Runs the mission pass tests once in every localization language.
 */
namespace Assets.Scripts.AutomatedTesting
{
	public class SolveMissionsAllLangsTestFixture : SolveMissionsTestFixture
	{
		protected override void Awake()
		{
			AllLanguages = true;
			base.Awake();
		}
	}
}
