/*
 * Steps through the demo levels in array order. Each step stores the next map name in
 * VolatileOptions and loads the Loading scene. After the last one it loads DemoEnd.
 */
using UnityEngine;

public class DemoManager : MonoBehaviour {
	public static string[] DemoLevels = { "IGFTutorial1", "IGFRange", "IGFRaisePath", "IGFChaser" };
	public static int DemoIndex = -1;

	public static void StartNextDemoLevel() {
		// DemoIndex starts at -1, so the first call selects index 0. With four entries, the fifth
		// call reaches 4 and ends the demo.
		DemoIndex++;
		if (DemoIndex >= DemoLevels.Length) {
			Application.LoadLevel("DemoEnd");
		} else {
			VolatileOptions.MapName = DemoLevels[DemoIndex];
			Application.LoadLevel("Loading");
		}
	}

	public static void RestartDemo() {
		DemoIndex = -1;
		Application.LoadLevel("DemoStart");
	}
}
