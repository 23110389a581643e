/*
 * Defines an InControl custom device profile that lets the keyboard stand in for a gamepad on
 * Windows, Mac and Linux. Each entry in ButtonMappings ties one Unity key to one standard gamepad
 * control, so code reading InControl devices sees the same control types whichever input is used.
 */
using InControl;
using UnityEngine;


namespace InControlCustomProfiles
{
	public class KeyboardAndMouseProfile : CustomInputDeviceProfile
	{
		public KeyboardAndMouseProfile()
		{
			// A keyboard and mouse combination profile.
			Name = "Keyboard/Mouse";
			Meta = "A keyboard and mouse combination profile.";

			// InControl matches these names against the running platform, so the profile is
			// offered only on these three desktop systems.
			SupportedPlatforms = new[]
			{
				"Windows",
				"Mac",
				"Linux"
			};

			// A lower dead zone of 0 and an upper one of 1 pass key values through unchanged, so a
			// pressed key reads as fully on and a released one as fully off.
			Sensitivity = 1f;
			LowerDeadZone = 0f;
			UpperDeadZone = 1f;

			// Handle is the label shown for the control, and Target is the gamepad control fed by
			// the key in Source. WASD drive the D-pad and the arrow keys drive the four
			// right-stick directions, so each stick axis is built from two separate keys. Pressing
			// opposite keys together, such as Up and Down, sets both directions at once.
			ButtonMappings = new[]
			{
				new InputControlMapping
				{
					Handle = "A",
					Target = InputControlType.Action1,
					Source = KeyCodeButton( KeyCode.E )
				},
				new InputControlMapping
				{
					Handle = "B",
					Target = InputControlType.Action2,
					Source = KeyCodeButton( KeyCode.Q )
				},
				new InputControlMapping
				{
					Handle = "X",
					Target = InputControlType.Action3,
					Source = KeyCodeButton( KeyCode.G )
				},
				new InputControlMapping
				{
					Handle = "Y",
					Target = InputControlType.Action4,
					Source = KeyCodeButton( KeyCode.T )
				},
				new InputControlMapping
				{
					Handle = "Left Bumper",
					Target = InputControlType.LeftBumper,
					Source = KeyCodeButton( KeyCode.F )
				},
				new InputControlMapping
				{
					Handle = "Right Bumper",
					Target = InputControlType.RightBumper,
					Source = KeyCodeButton( KeyCode.R )
				},
				new InputControlMapping
				{
					Handle = "Left Trigger",
					Target = InputControlType.LeftTrigger,
					Source = KeyCodeButton( KeyCode.H )
				},
				new InputControlMapping
				{
					Handle = "Right Trigger",
					Target = InputControlType.RightTrigger,
					Source = KeyCodeButton( KeyCode.Y )
				},
				new InputControlMapping
				{
					Handle = "DPad Up",
					Target = InputControlType.DPadUp,
					Source = KeyCodeButton( KeyCode.W )
				},
				new InputControlMapping
				{
					Handle = "DPad Down",
					Target = InputControlType.DPadDown,
					Source = KeyCodeButton( KeyCode.S )
				},
				new InputControlMapping
				{
					Handle = "DPad Left",
					Target = InputControlType.DPadLeft,
					Source = KeyCodeButton( KeyCode.A )
				},
				new InputControlMapping
				{
					Handle = "DPad Right",
					Target = InputControlType.DPadRight,
					Source = KeyCodeButton( KeyCode.D )
				},
				new InputControlMapping
				{
					Handle = "Right Stick Up",
					Target = InputControlType.RightStickUp,
					Source = KeyCodeButton( KeyCode.UpArrow )
				},
				new InputControlMapping
				{
					Handle = "Right Stick Down",
					Target = InputControlType.RightStickDown,
					Source = KeyCodeButton( KeyCode.DownArrow )
				},
				new InputControlMapping
				{
					Handle = "Right Stick Left",
					Target = InputControlType.RightStickLeft,
					Source = KeyCodeButton( KeyCode.LeftArrow )
				},
				new InputControlMapping
				{
					Handle = "Right Stick Right",
					Target = InputControlType.RightStickRight,
					Source = KeyCodeButton( KeyCode.RightArrow )
				},
				new InputControlMapping
				{
					Handle = "Menu Button",
					Target = InputControlType.Menu,
					Source = KeyCodeButton( KeyCode.Escape )
				}
			};
		}
	}
}
