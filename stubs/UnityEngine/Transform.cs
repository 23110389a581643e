// Stands in for the Unity engine (written from this project's calls): Transform (position = parent's position + local; no rotation or scale inheritance).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public void Rotate (Vector3 eulers) { rotation = rotation * Quaternion.Euler (eulers); }

		public Transform parent { get { return parentTransform; } set { SetParent (value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public void SetParent (Transform p, bool worldPositionStays) {
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = p;
			if (p != null) p.children.Add (this);
			if (worldPositionStays) position = world;
			if (was != gameObject.activeInHierarchy) Engine.ActivationChanged (gameObject);
		}
		/// <summary>
		/// On a root transform this throws because there is no parent list, whereas Unity also
		/// orders root objects within the scene.
		/// </summary>
		public void SetSiblingIndex (int i) {
			List<Transform> list = parentTransform.children;
			list.Remove (this);
			list.Insert (Mathf.Clamp (i, 0, list.Count), this);
		}
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
		internal IEnumerable<Transform> Tree () { return new [] { this }.Concat (children.ToList ().SelectMany (c => c.Tree ())); }
	}
}
