/*
 * Each turn walks the unit along a random reachable path within its movement range, or a single
 * Noop step if none exists, then shoots everything in range and ends its turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIRandomWalk : AI {
	
	public override IEnumerator Execute() {
		yield return StartCoroutine (RandomWalk ());
	}

	public IEnumerator RandomWalk() {
		Debug.Log ("-- AI applying Random Walk to unit --");

		List<Pathing.Direction> randomWalk = BuildRandomWalk (unit.movementRange);

		yield return StartCoroutine (Move (randomWalk));
		yield return StartCoroutine (ShootAtEverything ());

		unit.SetDone ();
	}
}
