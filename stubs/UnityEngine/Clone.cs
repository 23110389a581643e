// Stands in for the Unity engine (written from this project's calls): Instantiate's copy of a hierarchy and its serialised fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine {

	internal static class Clone {

		internal static Object Of (Object original, Tuple<Vector3, Quaternion> place) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			GameObject root = Copy (source.transform, null, map);
			root.name = source.name + "(Clone)";
			if (place != null) {
				root.transform.position = place.Item1;
				root.transform.rotation = place.Item2;
			}
			foreach (var pair in map.ToArray ()) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields (pair.Key, pair.Value, map);
			}
			foreach (Transform t in root.transform.Tree ().ToArray ()) {
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour> ().ToArray ()) Engine.Awake (b);
			}
			return map [original];
		}

		static GameObject Copy (Transform from, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject (from.gameObject.name);
			map [from.gameObject] = g;
			map [from] = g.transform;
			g.tag = from.gameObject.tag;
			if (!from.gameObject.activeSelf) g.SetActive (false);
			g.transform.SetParent (parent, false);
			g.transform.localPosition = from.localPosition;
			g.transform.localScale = from.localScale;
			g.transform.rotation = from.rotation;
			foreach (Component c in from.gameObject.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance (c.GetType ());
				g.Attach (n);
				map [c] = n;
			}
			foreach (Transform child in from.children) Copy (child, g.transform, map);
			return g;
		}

		static bool Engineside (Type t) { return t.Namespace != null && t.Namespace.StartsWith ("UnityEngine"); }

		static void CopyFields (Object from, Object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType (); t != typeof (Component) && t != typeof (Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined (typeof (NonSerializedAttribute))) continue;
					if (!Engineside (t) && !f.IsPublic && f.GetCustomAttribute<SerializeField> () == null) continue;
					object v = f.GetValue (from);
					if (f.FieldType == typeof (Button.ButtonClickedEvent)) f.SetValue (to, ((Button.ButtonClickedEvent)v).CopyFor (map));
					else if (Serialised (f.FieldType)) f.SetValue (to, Map (v, map));
				}
			}
		}

		static bool Plain (Type t) {
			return t.IsPrimitive || t.IsEnum || t == typeof (string) || t == typeof (Vector2) || t == typeof (Vector3)
				|| t == typeof (Quaternion) || t == typeof (Color) || typeof (Object).IsAssignableFrom (t);
		}

		/// <summary>
		/// Only primitives, enums, strings, Vector2, Vector3, Quaternion, Color and Object
		/// references, or arrays and Lists of these, count as copyable; fields of other types, such
		/// as [Serializable] classes and other structs, keep the new instance's constructor values
		/// here, whereas Unity's Instantiate copies them too.
		/// </summary>
		static bool Serialised (Type t) {
			if (t.IsArray) return Plain (t.GetElementType ());
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) return Plain (t.GetGenericArguments () [0]);
			return Plain (t);
		}

		internal static object Map (object v, Dictionary<Object, Object> map) {
			Object o = v as Object;
			if (o != null) {
				Object m;
				return map.TryGetValue (o, out m) ? m : o;
			}
			Array a = v as Array;
			if (a != null) {
				Array n = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue (Map (a.GetValue (i), map), i);
				return n;
			}
			IList l = v as IList;
			if (l != null) {
				IList n = (IList)Activator.CreateInstance (v.GetType ());
				foreach (object e in l) n.Add (Map (e, map));
				return n;
			}
			return v;
		}
	}
}
