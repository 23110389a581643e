// Stands in for the Unity engine (written from this project's calls): Application, scenes, Resources, PlayerPrefs, Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {

	public static class Application {
		/// <summary>
		/// Unity's dataPath is the project or player data folder. This one instead reads
		/// TILEDROP_DATA_PATH, or takes the first src/Assets found from the working or base
		/// directory upward.
		/// </summary>
		public static string dataPath { get {
			string env = Environment.GetEnvironmentVariable ("TILEDROP_DATA_PATH");
			if (!string.IsNullOrEmpty (env)) return env;
			foreach (string start in new [] { Directory.GetCurrentDirectory (), AppContext.BaseDirectory }) {
				for (DirectoryInfo d = new DirectoryInfo (start); d != null; d = d.Parent) {
					string p = Path.Combine (d.FullName, "src", "Assets");
					if (Directory.Exists (p)) return p;
				}
			}
			return Path.Combine (Directory.GetCurrentDirectory (), "src", "Assets");
		} }

		public static string persistentDataPath { get {
			string p = Environment.GetEnvironmentVariable ("TILEDROP_PERSISTENT_PATH");
			if (string.IsNullOrEmpty (p)) p = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TileDrop");
			Directory.CreateDirectory (p);
			return p;
		} }

		public static void LoadLevel (string name) { LoadLevelAsync (name); }
		public static AsyncOperation LoadLevelAsync (string name) {
			AsyncOperation op = new AsyncOperation ();
			if (!SceneManagement.SceneManager.builders.ContainsKey (name)) {
				Debug.Log ("Scene '" + name + "' couldn't be loaded because it has not been registered");
				return op;
			}
			Engine.pendingLoad = name;
			Engine.pendingOperation = op;
			return op;
		}
		public static void Quit () { Engine.QuitRequested = true; }
	}

	public static class Resources {
		static Dictionary<string, Object> registered = new Dictionary<string, Object> ();

		public static void Register (string path, Object asset) { registered [path] = asset; }

		public static Object Load (string path) { return Load (path, typeof (Object)); }
		public static Object Load (string path, Type type) {
			Object found;
			if (!registered.TryGetValue (path, out found)) {
				// Beyond registered objects, only .xml and .txt files under Resources load here,
				// as TextAssets. Unity loads any asset type kept in a Resources folder.
				string file = new [] { ".xml", ".txt" }.Select (e => Path.Combine (Application.dataPath, "Resources", path + e)).FirstOrDefault (File.Exists);
				if (file != null) found = new TextAsset (File.ReadAllBytes (file)) { name = Path.GetFileName (path) };
			}
			return found != null && type.IsInstanceOfType (found) ? found : null;
		}
		public static ResourceRequest LoadAsync<T> (string path) where T : Object {
			return new ResourceRequest { asset = Load (path, typeof (T)), isDone = true };
		}
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, string> prefs;
		static string prefsFile;

		static string File { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Prefs { get {
			string f = File;
			if (prefs == null || f != prefsFile) {
				prefsFile = f;
				prefs = System.IO.File.Exists (f) ? JsonSerializer.Deserialize<Dictionary<string, string>> (System.IO.File.ReadAllText (f)) : new Dictionary<string, string> ();
			}
			return prefs;
		} }

		static string Get (string key, char type) {
			string v;
			return Prefs.TryGetValue (key, out v) && v [0] == type ? v.Substring (1) : null;
		}
		static void Set (string key, char type, string value) {
			Prefs [key] = type + value;
			// Every Set writes the file at once here, while Unity writes PlayerPrefs on Save or on
			// quit.
			Save ();
		}

		public static int GetInt (string key, int d = 0) { string v = Get (key, 'i'); return v == null ? d : int.Parse (v); }
		public static float GetFloat (string key, float d = 0) { string v = Get (key, 'f'); return v == null ? d : float.Parse (v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString (string key, string d = "") { return Get (key, 's') ?? d; }
		public static void SetInt (string key, int value) { Set (key, 'i', value.ToString ()); }
		public static void SetFloat (string key, float value) { Set (key, 'f', value.ToString ("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString (string key, string value) { Set (key, 's', value); }
		public static void Save () { System.IO.File.WriteAllText (File, JsonSerializer.Serialize (Prefs)); }
	}

	public class LocalUser {
		public bool authenticated { get; internal set; }
		public void Authenticate (Action<bool> callback) { callback (authenticated); }
	}

	// the sign-in service: refuses sign-in; only a test's own call may set it signed in
	public static class Social {
		public static LocalUser localUser { get; } = new LocalUser ();
		public static void SetAuthenticatedForTest (bool signedIn) { localUser.authenticated = signedIn; }
		public static void ReportProgress (string id, double progress, Action<bool> callback) { callback (localUser.authenticated); }
		public static void ShowAchievementsUI () { Debug.Log ("Social.ShowAchievementsUI was asked to show the achievements"); }
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		internal static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		public static void Register (string name, Action builder) { builders [name] = builder; }
	}
}
