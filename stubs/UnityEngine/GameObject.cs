// Stands in for the Unity engine (written from this project's calls): GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool isAsset, kept;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			isAsset = Engine.buildingAssets;
			transform = new Transform ();
			Attach (transform);
			Engine.objects.Add (this);
		}

		internal void Attach (Component c) {
			c.gameObject = this;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component {
			T c = Activator.CreateInstance<T> ();
			Attach (c);
			if (c is MonoBehaviour b && activeInHierarchy) Engine.Awake (b);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) {
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActivationChanged (this);
		}

		/// <summary>
		/// Matches the whole name only; Unity also accepts a slash-separated path to a child.
		/// </summary>
		public static GameObject Find (string name) {
			return Engine.SceneObjects ().FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		/// <summary>
		/// A tag that is not defined gives an empty result here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.SceneObjects ().Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}
}
