// Stands in for the Unity engine (written from this project's calls): input, screen, camera, art, audio, animator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine {

	public enum KeyCode {
		None, Escape,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode> (), was = new HashSet<KeyCode> (), down = new HashSet<KeyCode> ();

		public static void SetKey (KeyCode key, bool isDown) { if (isDown) held.Add (key); else held.Remove (key); }
		/// <summary>
		/// Always the centre of the fixed screen size, whereas Unity reports the real cursor
		/// position.
		/// </summary>
		public static Vector3 mousePosition { get { return new Vector3 (Screen.width / 2, Screen.height / 2, 0); } }

		public static bool GetKey (KeyCode key) { return held.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return GetKeyDown (KeyCode.Mouse0 + button); }

		internal static void Edges () {
			down = new HashSet<KeyCode> (held.Except (was));
			was = new HashSet<KeyCode> (held);
		}
		internal static void Reset () {
			held.Clear ();
			Edges ();
			Edges ();
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 by 720 here; Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main { get {
			return Object.FindObjectsOfType<Camera> ().FirstOrDefault (c => c.enabled && c.CompareTag ("MainCamera"));
		} }

		/// <summary>
		/// Projects as an orthographic camera of orthographicSize, whereas Unity's camera is
		/// perspective unless set to orthographic.
		/// </summary>
		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 d = p - transform.position;
			float scale = Screen.height / (2 * orthographicSize);
			return new Vector3 (Screen.width / 2f + Vector3.Dot (d, transform.right) * scale,
				Screen.height / 2f + Vector3.Dot (d, transform.up) * scale, Vector3.Dot (d, transform.forward));
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Material (string name) { this.name = name; }
		public Material (Material source) { name = source.name; color = source.color; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material own;
		public Material material {
			get {
				if (own == null) own = sharedMaterial = sharedMaterial == null ? new Material ("Default") : new Material (sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				return own;
			}
			set { own = sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class Sprite : Object { }

	public class TextAsset : Object {
		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString (bytes).TrimStart ('\uFEFF'); } }
		public TextAsset (byte[] bytes) { this.bytes = bytes; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		/// <summary>
		/// Does nothing in this stub; Unity starts playing the clip.
		/// </summary>
		public void Play () { }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	// state kept, nothing animated
	public class Animator : Behaviour {
		[NonSerialized] public Dictionary<string, object> parameters = new Dictionary<string, object> ();
		public string state;
		public void Play (string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; }
		public void SetBool (string id, bool value) { parameters [id] = value; }
		public void SetTrigger (string id) { parameters [id] = true; }
	}
}
