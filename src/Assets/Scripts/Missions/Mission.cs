using System;

namespace Assets.Scripts.Missions
{
	/// <summary>
	/// A mission listed in the bomb binder: its names, the tutorial it opens (if any) and the bomb
	/// it generates.
	/// </summary>
	[Serializable]
	public class Mission
	{
		public string ID;
		public string DisplayNameTerm;
		public string DescriptionTerm;
		public bool IsTutorial;
		public TutorialTypeEnum TutorialType;
		public bool IsDebugMission;
		/// <summary>
		/// Path of the binder photo under the platform's resources path.
		/// </summary>
		public string PhotoMaterial = string.Empty;
		public GeneratorSetting GeneratorSetting = new GeneratorSetting();
	}
}
