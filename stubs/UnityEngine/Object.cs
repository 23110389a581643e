// Stands in for the Unity engine (written from this project's calls): Object, Component, Behaviour, attributes.
using System;
using System.Linq;

namespace UnityEngine {

	public class Object {
		[NonSerialized] string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		[NonSerialized] internal bool destroyed;

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b) {
			bool an = IsNull (a), bn = IsNull (b);
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name; }

		public static T Instantiate<T> (T original) where T : Object { return (T)Clone.Of (original, null); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone.Of (original, Tuple.Create (position, rotation)); }

		public static void Destroy (Object obj, float t = 0) { if (obj) Engine.destroys.Add (Tuple.Create (obj, Time.time + t)); }
		public static void DontDestroyOnLoad (GameObject go) { go.transform.root.gameObject.kept = true; }
		public static T[] FindObjectsOfType<T> (bool includeInactive = false) where T : Object {
			return Engine.SceneObjects ().Where (g => includeInactive || g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
		}
		public static T FindObjectOfType<T> (bool includeInactive = false) where T : Object { return FindObjectsOfType<T> (includeInactive).FirstOrDefault (); }
	}

	public class Component : Object {
		[NonSerialized] public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public bool CompareTag (string t) { return gameObject.tag == t; }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute {
		/// <summary>
		/// The type is discarded, so AddComponent never adds the required components here, whereas
		/// Unity adds them.
		/// </summary>
		public RequireComponent (Type t) { }
	}
}
