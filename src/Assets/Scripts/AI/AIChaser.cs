/*
 * Chases the first unit in the list of units not owned by this unit's player, not the nearest one,
 * along the best direct path within movementRange. When no path is found it falls back to a random
 * walk, then shoots everything in range and ends the unit's turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIChaser : AI {
	
	public override IEnumerator Execute() {
		yield return StartCoroutine (Chase ());
	}

	public IEnumerator Chase() {
		Debug.Log ("-- AI applying Chase to unit --");
		List<Pathing.Direction> chase = new List<Pathing.Direction> ();
		List<GameObject> units = PlayerManager.Instance.GetUnitsNotOwnedByPlayer (unit.GetPlayerNumber ());
		if (units.Count > 0) {
			Vector2 targetIndex = units[0].GetComponent<UnitMain>().GetIndex();
			chase = MapMain.Instance.pathing.BestDirectPathTowardsIndex(unit.GetCurrentTile(), targetIndex, unit.movementRange);
		}

		// if chasing isn't possible, go on a random walk instead
		if (chase.Count <= 0) {
			chase.AddRange(BuildRandomWalk(unit.movementRange));
		}

		yield return StartCoroutine (Move (chase));
		yield return StartCoroutine (ShootAtEverything ());

		unit.SetDone ();
	}
}
