/// <summary>
/// The controls tutorial as shown under motion controls; the steps are the gamepad tutorial's.
/// </summary>
public class MotionControlsTutorialScreen : ControlsTutorialScreen
{
}
