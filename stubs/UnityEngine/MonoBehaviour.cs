// Stands in for the Unity engine (written from this project's calls): MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine> ();

		public Coroutine StartCoroutine (IEnumerator routine) {
			if (!this || !gameObject.activeInHierarchy) {
				// Unity logs this same message as an error; this stub only writes it as a plain
				// log message.
				Debug.Log ("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routine = routine };
			coroutines.Add (c);
			Engine.coroutines.Add (c);
			c.Step ();
			return c;
		}
		public void StopCoroutine (IEnumerator routine) {
			foreach (Coroutine c in coroutines.ToArray ()) if (c.routine == routine) c.Stop ();
		}
		public void StopCoroutine (Coroutine c) { if (c != null && c.owner == this) c.Stop (); }
		public void StopAllCoroutines () { foreach (Coroutine c in coroutines.ToArray ()) c.Stop (); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation {
		public bool isDone { get; internal set; }
	}

	public class ResourceRequest : AsyncOperation {
		public Object asset { get; internal set; }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		Coroutine waiter;
		int nextFrame;
		float resumeTime;
		object waitOn;

		internal bool Ready { get {
			if (done || Time.frameCount < nextFrame || Time.time < resumeTime - 1e-4f) return false;
			AsyncOperation op = waitOn as AsyncOperation;
			return op == null || op.isDone;
		} }

		internal void Step () {
			bool more;
			try {
				more = routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (done) return;
			if (!more) {
				Stop ();
				if (waiter != null && !waiter.done) waiter.Step ();
				return;
			}
			object y = routine.Current;
			waitOn = null;
			resumeTime = 0;
			nextFrame = Time.frameCount + 1;
			if (y is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) y = owner.StartCoroutine ((IEnumerator)y);
			if (y is Coroutine && !((Coroutine)y).done) {
				((Coroutine)y).waiter = this;
				nextFrame = int.MaxValue;
			}
			if (y is AsyncOperation) waitOn = y;
		}

		// a stopped coroutine's waiter stays waiting
		internal void Stop () {
			done = true;
			owner.coroutines.Remove (this);
		}
	}
}
