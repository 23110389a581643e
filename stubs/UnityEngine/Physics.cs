// Stands in for the Unity engine (written from this project's calls): plain physics (gravity, axis-aligned trigger boxes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Overlaps (BoxCollider o) {
			Vector3 a = Center (), b = o.Center (), ha = Half (), hb = o.Half ();
			return Math.Abs (a.x - b.x) < ha.x + hb.x && Math.Abs (a.y - b.y) < ha.y + hb.y && Math.Abs (a.z - b.z) < ha.z + hb.z;
		}
		Vector3 Scale () { Vector3 s = transform.lossyScale; return new Vector3 (Math.Abs (s.x), Math.Abs (s.y), Math.Abs (s.z)); }
		Vector3 Center () { return transform.position + Vector3.Scale (center, Scale ()); }
		Vector3 Half () { return Vector3.Scale (size, Scale ()) / 2; }
	}

	public class Rigidbody : Component {
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		internal static HashSet<Tuple<BoxCollider, BoxCollider>> overlaps = new HashSet<Tuple<BoxCollider, BoxCollider>> ();

		/// <summary>
		/// Rigidbodies only fall under gravity and pass through everything; Unity also resolves
		/// collisions.
		/// </summary>
		internal static void Step () {
			GameObject[] live = Engine.SceneObjects ().Where (g => g.activeInHierarchy).ToArray ();
			foreach (Rigidbody r in live.SelectMany (g => g.GetComponents<Rigidbody> ())) {
				if (r.isKinematic || !r.useGravity) continue;
				r.velocity += gravity * Time.deltaTime;
				r.transform.position += r.velocity * Time.deltaTime;
			}
			BoxCollider[] boxes = live.SelectMany (g => g.GetComponents<BoxCollider> ()).Where (b => b.enabled).ToArray ();
			var now = new HashSet<Tuple<BoxCollider, BoxCollider>> ();
			// Any trigger box overlapping any other box sends OnTriggerEnter once when the overlap
			// begins, with no Rigidbody needed; Unity requires a Rigidbody on one of the pair and
			// also sends OnTriggerStay and OnTriggerExit.
			foreach (BoxCollider t in boxes.Where (b => b.isTrigger)) {
				foreach (BoxCollider o in boxes) {
					if (o.gameObject == t.gameObject || !t.Overlaps (o)) continue;
					var pair = o.isTrigger && o.GetHashCode () < t.GetHashCode () ? Tuple.Create (o, t) : Tuple.Create (t, o);
					if (now.Add (pair) && !overlaps.Contains (pair)) {
						Enter (t, o);
						Enter (o, t);
					}
				}
			}
			overlaps = now;
		}

		static void Enter (Collider self, Collider other) {
			if (!self || !other) return;
			foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour> ()) {
				if (b && b.enabled && b.gameObject.activeInHierarchy) Engine.Send (b, "OnTriggerEnter", other);
			}
		}
	}
}
