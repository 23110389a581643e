using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Every test starts here: a fresh engine, the scripts' statics it relies on, an empty PlayerPrefs folder,
// the game data (src/Assets/Resources, copied beside the tests at build).
public abstract class GameTest : IDisposable {

	/// <summary>
	/// The game data copied beside the test binaries at build; tests that write maps work on a copy
	/// instead.
	/// </summary>
	static readonly string Assets = Path.Combine (AppContext.BaseDirectory, "Assets");
	/// <summary>
	/// One folder per test, deleted in Dispose; it serves as the persistent path, so saves never
	/// leak between tests.
	/// </summary>
	protected readonly string Temp = Directory.CreateTempSubdirectory ("tiledrop-test").FullName;

	protected GameTest () {
		Program.Setup ();
		Engine.Reset ();
		// Statics outlive scenes and tests in one process, so each is set back here; tests also
		// run one at a time for this reason.
		VolatileOptions.IsDemo = VolatileOptions.HasSeenStartScreen = VolatileOptions.JustUnlockedMap = false;
		VolatileOptions.MapName = null;
		DemoManager.DemoIndex = -1;
		Social.SetAuthenticatedForTest (false);
		// PlayerPrefs and saved maps land in Temp, so every test starts with no completed levels.
		Environment.SetEnvironmentVariable ("TILEDROP_PERSISTENT_PATH", Temp);
		Environment.SetEnvironmentVariable ("TILEDROP_DATA_PATH", Assets);
	}

	public void Dispose () { Directory.Delete (Temp, true); }

	// for tests that write maps: a temp copy of the game data; returns its maps folder
	protected string CopyData () {
		string data = Path.Combine (Temp, "Assets");
		foreach (string file in Directory.GetFiles (Assets + "/Resources", "*", SearchOption.AllDirectories)) {
			// Keeps the path under Assets, e.g. Assets/Resources/Xml/Maps/Range.xml becomes
			// Temp/Assets/Resources/Xml/Maps/Range.xml.
			string to = data + file.Substring (Assets.Length);
			Directory.CreateDirectory (Path.GetDirectoryName (to));
			File.Copy (file, to);
		}
		// Later loads read this copy, so maps a test writes never touch the shared data.
		Environment.SetEnvironmentVariable ("TILEDROP_DATA_PATH", data);
		return Path.Combine (data, "Resources", "Xml", "Maps");
	}

	protected static void Load (string scene, float seconds = 1f) {
		Application.LoadLevel (scene);
		Engine.Frame ();
		Engine.Run (seconds);
	}

	// MainGame with that map, up to the user's first turn with cursor input on
	protected static void Play (string map) {
		VolatileOptions.MapName = map;
		Load ("MainGame", 3.5f);
	}

	protected static void Keys (string line) { Program.Execute (line); }

	protected static MapMain Map { get { return MapMain.Instance; } }
	protected static PlayerManager Players { get { return PlayerManager.Instance; } }
	/// <summary>
	/// Player 0 is the user; his first unit is Orion.
	/// </summary>
	protected static UnitMain Orion { get { return Players.Players [0].Units [0].GetComponent<UnitMain> (); } }
	protected static TileMain Tile (int x, int z) { return Map.GetTileAtIndex (new Vector2 (x, z)).GetComponent<TileMain> (); }
	protected static bool Logged (string text) { return Engine.Messages.Contains (text); }
	protected static void NoExceptions () { Assert.Equal (0, Engine.ExceptionCount); }
}
