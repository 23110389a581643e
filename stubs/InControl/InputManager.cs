// Stands in for the InControl input package: InputManager, devices and their controls, custom device profiles.
using System.Collections.Generic;
using UnityEngine;

namespace InControl {
	public enum InputControlType {
		Action1, Action2, Action3, Action4, DPadUp, DPadDown, DPadLeft, DPadRight,
		LeftBumper, RightBumper, LeftTrigger, RightTrigger, LeftStickButton, RightStickButton, Menu,
		LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, RightStickUp, RightStickDown, RightStickLeft, RightStickRight,
		LeftStickX, LeftStickY, RightStickX, RightStickY
	}

	public class InputControlMapping {
		public string Handle;
		public InputControlType Target;
		public System.Func<float> Source;
	}

	public class CustomInputDeviceProfile {
		public string Name, Meta;
		public string[] SupportedPlatforms;
		public float Sensitivity, LowerDeadZone, UpperDeadZone;
		public InputControlMapping[] ButtonMappings = new InputControlMapping[0];

		protected static System.Func<float> KeyCodeButton (KeyCode key) {
			return () => Input.GetKey (key) ? 1f : 0f;
		}
	}

	public class InputControl {
		public float Value { get; private set; }
		public bool IsPressed { get; private set; }
		public bool WasPressed { get; private set; }
		public bool WasReleased { get; private set; }

		internal void Update (float value) {
			WasPressed = value != 0 && !IsPressed;
			WasReleased = value == 0 && IsPressed;
			IsPressed = value != 0;
			Value = value;
		}
	}

	public class TwoAxisInputControl {
		public Vector2 Vector { get; internal set; }
	}

	public class InputDevice {
		readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl> ();

		public InputControl GetControl (InputControlType type) {
			if (!controls.TryGetValue (type, out InputControl control))
				controls[type] = control = new InputControl ();
			return control;
		}

		public InputControl Action1 => GetControl (InputControlType.Action1);
		public InputControl Action2 => GetControl (InputControlType.Action2);
		public InputControl Action3 => GetControl (InputControlType.Action3);
		public InputControl Action4 => GetControl (InputControlType.Action4);
		public InputControl DPadUp => GetControl (InputControlType.DPadUp);
		public InputControl DPadDown => GetControl (InputControlType.DPadDown);
		public InputControl DPadLeft => GetControl (InputControlType.DPadLeft);
		public InputControl DPadRight => GetControl (InputControlType.DPadRight);
		public InputControl LeftBumper => GetControl (InputControlType.LeftBumper);
		public InputControl RightBumper => GetControl (InputControlType.RightBumper);
		public InputControl LeftTrigger => GetControl (InputControlType.LeftTrigger);
		public InputControl RightTrigger => GetControl (InputControlType.RightTrigger);
		public InputControl LeftStickUp => GetControl (InputControlType.LeftStickUp);
		public InputControl LeftStickDown => GetControl (InputControlType.LeftStickDown);
		public InputControl LeftStickLeft => GetControl (InputControlType.LeftStickLeft);
		public InputControl LeftStickRight => GetControl (InputControlType.LeftStickRight);
		public InputControl LeftStickX => GetControl (InputControlType.LeftStickX);
		public InputControl LeftStickY => GetControl (InputControlType.LeftStickY);
		public InputControl RightStickX => GetControl (InputControlType.RightStickX);
		public InputControl RightStickY => GetControl (InputControlType.RightStickY);
		public InputControl LeftStickButton => GetControl (InputControlType.LeftStickButton);
		public InputControl RightStickButton => GetControl (InputControlType.RightStickButton);
		public TwoAxisInputControl RightStick { get; } = new TwoAxisInputControl ();
		public bool MenuWasPressed => GetControl (InputControlType.Menu).WasPressed;
	}

	public class UnityInputDevice : InputDevice {
		readonly CustomInputDeviceProfile profile;

		public UnityInputDevice (CustomInputDeviceProfile profile) {
			this.profile = profile;
		}

		internal void Update () {
			var values = new Dictionary<InputControlType, float> ();
			float Get (InputControlType type) => values.TryGetValue (type, out float v) ? v : 0f;
			foreach (InputControlMapping mapping in profile.ButtonMappings)
				values[mapping.Target] = Mathf.Max (Get (mapping.Target), mapping.Source ());
			values[InputControlType.LeftStickX] = Get (InputControlType.LeftStickRight) - Get (InputControlType.LeftStickLeft);
			values[InputControlType.LeftStickY] = Get (InputControlType.LeftStickUp) - Get (InputControlType.LeftStickDown);
			values[InputControlType.RightStickX] = Get (InputControlType.RightStickRight) - Get (InputControlType.RightStickLeft);
			values[InputControlType.RightStickY] = Get (InputControlType.RightStickUp) - Get (InputControlType.RightStickDown);
			foreach (InputControlType type in System.Enum.GetValues<InputControlType> ())
				GetControl (type).Update (Get (type));
			RightStick.Vector = new Vector2 (RightStickX.Value, RightStickY.Value);
		}
	}

	public static class InputManager {
		static readonly InputDevice idle = new InputDevice ();
		static UnityInputDevice device;

		public static InputDevice ActiveDevice => device ?? idle;

		// The engine raises EarlyUpdate once a frame after its input edges: the device reads the keys, then input modules act.
		public static void AttachDevice (UnityInputDevice newDevice) {
			if (device == null)
				Engine.EarlyUpdate += EarlyUpdate;
			// In this stub a later device replaces the one before, whereas InControl keeps all
			// attached devices and picks the active one from them.
			device = newDevice;
		}

		static void EarlyUpdate () {
			device.Update ();
			foreach (InControlInputModule module in Object.FindObjectsOfType<InControlInputModule> ())
				if (module.enabled && module.gameObject.activeInHierarchy)
					module.Process ();
		}
	}
}
