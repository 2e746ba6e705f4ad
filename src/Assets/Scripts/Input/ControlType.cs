namespace Assets.Scripts.Input
{
	/// <summary>
	/// The input schemes KTInputManager switches between.
	/// </summary>
	public enum ControlType
	{
		Gamepad,
		Mouse,
		Touch,
		Gaze,
		ThreeDOF,
		Motion
	}
}
