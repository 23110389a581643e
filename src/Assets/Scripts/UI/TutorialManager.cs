/*
 * Reads a tutorial text asset line by line and shows one line per user turn on the scene's
 * TutorialPanel, hiding the panel after the last line. StartTutorial resets the state. steps stays
 * null when there is no panel, no name, the name None or no lines, and that makes
 * PlayerTurnStarted do nothing.
 */
using System;
using UnityEngine;

public static class TutorialManager {

	private static TutorialPanel panel;
	private static string[] steps;
	private static int step;

	public static void StartTutorial (string name) {
		steps = null;
		panel = UnityEngine.Object.FindObjectOfType<TutorialPanel> (true);
		TextAsset text = panel == null || string.IsNullOrEmpty (name) || name == "None" ? null : Resources.Load ("Tutorials/" + name) as TextAsset;
		// Carriage returns are stripped and blank lines dropped, so a file with 3 non-empty lines
		// gives 3 steps.
		string[] lines = text == null ? new string[0] : text.text.Replace ("\r", "").Split (new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		if (lines.Length == 0) return;
		steps = lines;
		step = 0;
		panel.ShowText ();
		panel.DisplayStep (steps [0]);
	}

	// PlayerManager calls this each time the user's turn comes back
	public static void PlayerTurnStarted () {
		if (steps == null) return;
		// With 3 steps, the third user turn that comes back moves past the end and hides the
		// panel.
		step++;
		if (step < steps.Length) {
			panel.DisplayStep (steps [step]);
		} else {
			panel.HideText ();
			steps = null;
		}
	}
}
