/*
 * Never moves: each turn it only shoots every opposing unit in range, then marks the unit done.
 */
using UnityEngine;
using System.Collections;

public class AISentry : AI {
	
	public override IEnumerator Execute() {
		yield return StartCoroutine (Sentry ());
	}

	public IEnumerator Sentry() {
		Debug.Log ("-- AI applying Sentry duty to unit --");

		yield return StartCoroutine (ShootAtEverything ());

		unit.SetDone ();
	}
}
