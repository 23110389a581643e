/*
 * Moves a unit along a patrol each turn, then shoots everything in range and ends its turn. The
 * patrol is either a straight line or a circular route biased toward going straight or toward
 * turning. The heading persists between turns in currentDirection, so each patrol resumes from
 * where the last one ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIPatroller : AI {
	private int patrolType;
	private Pathing.Direction currentDirection = Pathing.Direction.Left;
	private Pathing.Direction turnDirection = Pathing.Direction.Right;
	private bool straightBiased = false;

	/// <summary>
	/// Any PatrolType other than "Line" gives a circular patrol. Only "StraightBiased" selects the
	/// straight bias; every other value selects the turn bias.
	/// </summary>
	public override void SetOptions(AIOptions options) {
		if (options.PatrolType.Equals ("Line")) {
			patrolType = 0;
		} else {
			patrolType = 1;
		}

		if (options.PatrolType.Equals ("StraightBiased")) {
			straightBiased = true;
		}

		currentDirection = MapMain.Instance.pathing.StringToDirection (options.InitialDirection);
		turnDirection = MapMain.Instance.pathing.StringToDirection (options.TurnDirection);
	}

	public override IEnumerator Execute() {
		yield return StartCoroutine (Patrol ());
	}

	private IEnumerator Patrol() {
		List<Pathing.Direction> sequence = GetPatrolSequence ();

		// only change patrol direction if we're moving
		if (sequence.Count > 0) {
			// Storing the last step as the new heading makes the next turn carry on in that
			// direction. An empty sequence leaves the heading unchanged.
			currentDirection = sequence [sequence.Count - 1];
			yield return StartCoroutine (Move (sequence));
		}

		yield return StartCoroutine (ShootAtEverything ());

		unit.SetDone ();
	}

	private List<Pathing.Direction> GetPatrolSequence() {

		if (patrolType == 0) {
			Debug.Log ("-- AI getting Line Patrol duty for unit --");
			return MapMain.Instance.pathing.BestLinePatrol (unit.GetCurrentTile (), currentDirection, unit.movementRange);
		}

		// line patrol wasn't selected, perform a circular patrol
		if (straightBiased) {
			Debug.Log ("-- AI getting Circular Patrol duty (straight-biased) for unit --");
			return MapMain.Instance.pathing.BestStraightBiasedPath (unit.GetCurrentTile (), currentDirection, turnDirection, unit.movementRange);
		} else {
			Debug.Log ("-- AI getting Circular Patrol duty (turn-biased) for unit --");
			return MapMain.Instance.pathing.BestTurnBiasedPath (unit.GetCurrentTile (), currentDirection, turnDirection, unit.movementRange);
		}
	}

	/// <summary>
	/// Previews the same sequence GetPatrolSequence builds from the current tile and heading, using
	/// the primary skill's range.
	/// </summary>
	public void PreviewMoveSkillOptions() {
		List<Pathing.Direction> sequence = GetPatrolSequence ();
		MapMain.Instance.pathing.PreviewSequence (unit.GetCurrentTile (), sequence, unit.PrimarySkill.range);
	}
}
