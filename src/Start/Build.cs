// Part of the start (the console host): small helpers the scene and prefab builders share.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build {

	public static GameObject Object (string name, Transform parent = null) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent, false);
		return go;
	}

	public static T Add<T> (string name, Transform parent = null) where T : Component {
		return Object (name, parent).AddComponent<T> ();
	}

	public static Text Text (string name, Transform parent, string text = "") {
		Text label = Add<Text> (name, parent);
		label.text = text;
		return label;
	}

	public static Image Image (string name, Transform parent) {
		return Add<Image> (name, parent);
	}

	// a button whose click calls `call` on `target` (a persistent listener: clones call their own copy)
	public static Button Button<T> (string name, Transform parent, T target, Action<T> call) where T : UnityEngine.Object {
		Button button = Button (name, parent);
		button.onClick.AddListener (target, call);
		return button;
	}

	public static Button Button (string name, Transform parent) {
		Image image = Image (name, parent);
		Button button = image.gameObject.AddComponent<Button> ();
		button.image = image;
		Text (name + "Text", image.transform, name);
		return button;
	}
}
