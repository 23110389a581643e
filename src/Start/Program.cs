// Part of the start (the console host): loads a scene and plays it from typed lines (see Execute).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// The first Setup call sets this, so any later call returns without attaching the device or
	/// registering again.
	/// </summary>
	static bool ready;

	public static void Main (string[] args) {
		// Setup must run first, because LoadLevel refuses any scene name that Scenes.Register has
		// not yet added.
		Setup ();
		Application.LoadLevel (args.Length > 0 ? args [0] : "MainMenu");
		Engine.Frame ();
		string line;
		// Reading stops on a quit request, at end of input (ReadLine gives null), or at a line
		// that reads "quit" once trimmed.
		while (!Engine.QuitRequested && (line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			Execute (line);
		}
	}

	public static void Setup () {
		if (ready) {
			return;
		}
		ready = true;
		InControl.InputManager.AttachDevice (new InControl.UnityInputDevice (new InControlCustomProfiles.KeyboardAndMouseProfile ()));
		Scenes.Register ();
		Prefabs.Register ();
	}

	// KEY [KEY ...] | wait S | click [NAME] | type NAME TEXT | look
	public static void Execute (string line) {
		string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		switch (words [0].ToLowerInvariant ()) {
		case "wait":
			Engine.Run (float.Parse (words [1], CultureInfo.InvariantCulture));
			break;
		case "look":
			Look.Print ();
			break;
		case "click":
			if (words.Length == 1) {
				Press (KeyCode.Mouse0);
				break;
			}
			// Among matching buttons the last one found is clicked. A button matches only if
			// Look.Usable accepts it and it is active in the hierarchy.
			Button button = UnityEngine.Object.FindObjectsOfType<Button> ().LastOrDefault (b => b.name == words [1] && Look.Usable (b) && b.gameObject.activeInHierarchy);
			if (button == null) {
				Console.WriteLine ("no active button " + words [1]);
				return;
			}
			button.onClick.Invoke ();
			Engine.Run (0.25f);
			break;
		case "type":
			InputField field = UnityEngine.Object.FindObjectsOfType<InputField> ().FirstOrDefault (f => f.name == words [1] && f.gameObject.activeInHierarchy);
			if (field == null) {
				Console.WriteLine ("no input field " + words [1]);
				return;
			}
			// The text is every word after the name, joined by single spaces, so "type MapName my
			// map" sets "my map". With no words after the name it is empty.
			field.text = string.Join (" ", words.Skip (2));
			break;
		default:
			foreach (string word in words) {
				KeyCode key;
				// Names match case-insensitively. A word starting with a digit is refused because
				// Enum.TryParse would also accept a number such as "1" as a KeyCode value.
				if (char.IsDigit (word [0]) || !Enum.TryParse (word, true, out key)) {
					Console.WriteLine ("unknown key " + word);
					continue;
				}
				Press (key);
			}
			break;
		}
	}

	// held one frame, then 0.25 s of frames
	static void Press (KeyCode key) {
		// Releasing after one frame lets a later press of the same key start from zero again, so
		// it counts as a new press.
		Input.SetKey (key, true);
		Engine.Frame ();
		Input.SetKey (key, false);
		Engine.Run (0.25f);
	}
}
