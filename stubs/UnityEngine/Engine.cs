// Stands in for the Unity engine (written from this project's calls): the host (frame loop, object registry, scenes), Time, Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class Engine {
		public const float FixedStep = 0.02f;
		public static int ExceptionCount { get; internal set; }
		public static List<string> Messages { get; } = new List<string> ();
		public static event Action EarlyUpdate;
		public static string ActiveScene { get; private set; }
		public static bool QuitRequested { get; internal set; }

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>> ();
		internal static bool buildingAssets;
		static List<MonoBehaviour> deferred;
		internal static string pendingLoad;
		internal static AsyncOperation pendingOperation;

		public static void Reset () {
			foreach (GameObject g in objects.Where (g => !g.isAsset).ToArray ()) DestroyNow (g);
			pendingLoad = null;
			pendingOperation = null;
			destroys.Clear ();
			coroutines.Clear ();
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.Reset ();
			Messages.Clear ();
			ExceptionCount = 0;
			QuitRequested = false;
			ActiveScene = null;
			Physics.overlaps.Clear ();
			PlayerPrefs.prefs = null;
		}

		public static void BuildAssets (Action build) {
			bool was = buildingAssets;
			buildingAssets = true;
			try { build (); } finally { buildingAssets = was; }
		}

		public static void Run (float seconds) {
			float end = Time.time + seconds - FixedStep / 2;
			while (Time.time < end) Frame ();
		}

		/// <summary>
		/// Each call advances a simulated clock by exactly FixedStep, so deltaTime never varies and
		/// FixedUpdate runs once per frame, whereas Unity uses measured frame time and may run
		/// FixedUpdate zero or several times in one frame.
		/// </summary>
		public static void Frame () {
			Time.frameCount++;
			Time.deltaTime = FixedStep;
			Time.time = Time.frameCount * 2 / 100f;
			Input.Edges ();
			EarlyUpdate?.Invoke ();
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.started || !Runs (b)) continue;
				if (!b.awoken) Awake (b);
				b.started = true;
				Send (b, "Start");
			}
			Send ("FixedUpdate");
			Physics.Step ();
			Send ("Update");
			foreach (Coroutine c in coroutines.ToArray ()) if (c.Ready) c.Step ();
			coroutines.RemoveAll (c => c.done);
			Send ("LateUpdate");
			foreach (var d in destroys.ToArray ()) {
				if (d.Item2 > Time.time + 1e-4f) continue;
				destroys.Remove (d);
				DestroyNow (d.Item1);
			}
			if (pendingLoad != null) Load ();
		}

		static void Load () {
			string scene = pendingLoad;
			AsyncOperation op = pendingOperation;
			pendingLoad = null;
			pendingOperation = null;
			foreach (GameObject g in SceneObjects ().Where (g => !g.transform.root.gameObject.kept).ToArray ()) DestroyNow (g);
			ActiveScene = scene;
			deferred = new List<MonoBehaviour> ();
			try {
				SceneManager.builders [scene] ();
			} finally {
				List<MonoBehaviour> list = deferred;
				deferred = null;
				foreach (MonoBehaviour b in list) if (b && b.gameObject.activeInHierarchy) Awake (b);
			}
			if (op != null) op.isDone = true;
		}

		internal static IEnumerable<GameObject> SceneObjects () { return objects.Where (g => !g.isAsset).ToArray (); }

		static IEnumerable<MonoBehaviour> Behaviours () {
			return SceneObjects ().SelectMany (g => g.components).OfType<MonoBehaviour> ().ToArray ();
		}

		static bool Runs (MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static void Send (string message) {
			foreach (MonoBehaviour b in Behaviours ()) if (b.started && Runs (b)) Send (b, message);
		}

		internal static void Awake (MonoBehaviour b) {
			if (b.awoken || b.gameObject.isAsset) return;
			if (deferred != null) { deferred.Add (b); return; }
			b.awoken = true;
			Send (b, "Awake");
		}

		/// <summary>
		/// Only calls Awake or stops coroutines; this stub never sends OnEnable or OnDisable,
		/// whereas Unity sends them when a behaviour's activation changes.
		/// </summary>
		internal static void ActivationChanged (GameObject g) {
			foreach (Transform t in g.transform.Tree ().ToArray ()) {
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour> ().ToArray ()) {
					if (!t.gameObject.activeInHierarchy) b.StopAllCoroutines ();
					else Awake (b);
				}
			}
		}

		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo> ();

		static MethodInfo Method (Type type, string message) {
			var key = Tuple.Create (type, message);
			MethodInfo m;
			if (methods.TryGetValue (key, out m)) return m;
			for (Type t = type; m == null && t != typeof (MonoBehaviour); t = t.BaseType) {
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (x => x.Name == message && x.GetParameters ().Length == (message == "OnTriggerEnter" ? 1 : 0));
			}
			return methods [key] = m;
		}

		internal static void Send (MonoBehaviour b, string message, object arg = null) {
			MethodInfo m = Method (b.GetType (), message);
			if (m == null) return;
			try {
				object r = m.Invoke (b, arg == null ? null : new [] { arg });
				if (r is System.Collections.IEnumerator e && b.gameObject.activeInHierarchy) b.StartCoroutine (e);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			}
		}

		/// <summary>
		/// Only marks the component destroyed and stops its coroutines; no OnDestroy message is
		/// sent here, whereas Unity sends OnDestroy to a destroyed MonoBehaviour.
		/// </summary>
		static void Gone (Component c) {
			c.destroyed = true;
			(c as MonoBehaviour)?.StopAllCoroutines ();
		}

		internal static void DestroyNow (Object obj) {
			if (!obj) return;
			GameObject g = obj as GameObject;
			if (g == null) {
				Component c = (Component)obj;
				Gone (c);
				c.gameObject.components.Remove (c);
				return;
			}
			foreach (Transform t in g.transform.Tree ().ToArray ()) {
				t.gameObject.destroyed = true;
				objects.Remove (t.gameObject);
				foreach (Component c in t.gameObject.components) Gone (c);
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove (g.transform);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug {
		static void Add (string text) {
			Engine.Messages.Add (text);
			Console.WriteLine (text);
		}
		public static void Log (object message) { Add (message == null ? "Null" : message.ToString ()); }
		public static void LogException (Exception e) {
			Engine.ExceptionCount++;
			Add (e.ToString ());
		}
	}
}
