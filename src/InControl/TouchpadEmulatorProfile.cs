/*
 * Defines an InControl device profile that maps the left mouse button and Backspace to touchpad
 * tap and Back, and mouse motion to the touchpad axes.
 */
namespace InControl
{
	[AutoDiscover]
	public class TouchpadEmulatorProfile : UnityInputDeviceProfile
	{
		public TouchpadEmulatorProfile() : base()
		{
			Name = "TouchpadEmulatorProfile";
			Meta = "Use a mouse to emulate the GearVR touchpad";

			//We need to add something in IncludePlatforms, otherwise InControl falls back to including all supported platforms on OSX or Windows
			IncludePlatforms = new string[]
			{
				"IfSupportedPlatformsIsEmptyThenInControlWillDefaultToAssumeThisProfileIsSupportedSoWeAddAFakePlatformToPreventThat"
			};

			// Sensitivity 1 with dead zones of 0 and 1 leaves no dead zone at either end of the
			// input range.
			Sensitivity = 1f;
			LowerDeadZone = 0f;
			UpperDeadZone = 1f;

			ButtonMappings = new[]
			{
				new InputControlMapping
				{
					// The left mouse button stands in for a tap on the touchpad.
					Handle = "Touchpad Tap",
					Target = InputControlType.TouchPadButton,
					Source = MouseButton0
				},
				new InputControlMapping
				{
					Handle = "Touchpad Back Button",
					Target = InputControlType.Back,
					Source = new UnityKeyCodeSource(UnityEngine.KeyCode.Backspace)
				}
			};

			AnalogMappings = new[]
			{
				new InputControlMapping
				{
					Handle = "Touchpad X-Axis",
					Target = InputControlType.TouchPadXAxis,
					Source = MouseXAxis,
					Raw = true
				},
				new InputControlMapping
				{
					Handle = "Touchpad Y-Axis",
					Target = InputControlType.TouchPadYAxis,
					Source = MouseYAxis,
					Raw = true
				}
			};
		}
	}
}
