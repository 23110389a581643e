// Stands in for the Unity engine (written from this project's calls): UI (UnityEngine.UI, UnityEngine.EventSystems) and CanvasGroup.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine {

	public class CanvasGroup : Behaviour {
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.UI {

	public class Image : MonoBehaviour {
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Text : MonoBehaviour {
		public Color color = Color.white;
		public string text = "";
	}

	public class Slider : MonoBehaviour {
		/// <summary>
		/// A plain field that keeps any value, where Unity's Slider clamps value to its min and max
		/// and raises onValueChanged.
		/// </summary>
		public float value;
	}

	public class InputField : MonoBehaviour {
		public string text = "";
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
		public Image image;
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public void Select () {
			if (EventSystem.current) EventSystem.current.SetSelectedGameObject (gameObject);
		}

		public class ButtonClickedEvent {
			List<Tuple<Object, Action<Object>>> persistent = new List<Tuple<Object, Action<Object>>> ();

			public void AddListener<T> (T target, Action<T> call) where T : Object {
				persistent.Add (Tuple.Create ((Object)target, (Action<Object>)(o => call ((T)o))));
			}
			// a listener's exception is logged and the others still run, as the EventSystem does
			public void Invoke () {
				foreach (var p in persistent.ToArray ()) {
					try { p.Item2 (p.Item1); } catch (Exception e) { Debug.LogException (e); }
				}
			}
			internal ButtonClickedEvent CopyFor (Dictionary<Object, Object> map) {
				ButtonClickedEvent e = new ButtonClickedEvent ();
				foreach (var p in persistent) e.persistent.Add (Tuple.Create ((Object)Clone.Map (p.Item1, map), p.Item2));
				return e;
			}
		}
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem : MonoBehaviour {
		public static EventSystem current { get; private set; }
		GameObject selected;
		public GameObject currentSelectedGameObject { get { return selected; } }
		/// <summary>
		/// Only stores the object, where Unity's EventSystem also sends deselect to the old
		/// selection and select to the new one.
		/// </summary>
		public void SetSelectedGameObject (GameObject g) { selected = g; }
		void Awake () { current = this; }
	}
}
