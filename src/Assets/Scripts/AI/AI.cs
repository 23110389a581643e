/*
 * Base for enemy unit behaviours. A subclass overrides Execute as a coroutine and builds its turn
 * from the shared helpers here, usually Move along a direction sequence, then ShootAtEverything,
 * then marking the unit done. Range checks, target lists and random walks read the attached unit's
 * grid position and skills, and every shot spawns projectilePrefab. The helpers are coroutines, so
 * they must run through StartCoroutine on this component for their waits to take effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI : MonoBehaviour {
	public UnitMain unit;

	public GameObject projectilePrefab;

	/// <summary>
	/// The default ignores the options; only subclasses that override it read AIOptions.
	/// </summary>
	public virtual void SetOptions(AIOptions options) {
	}
		
	public virtual IEnumerator Execute() {
		Debug.Log ("You forgot to override the AI Execute method!");
		yield return null;
	}

	/// <summary>
	/// Grid (Manhattan) distance compared with the primary skill's range. A unit at (2,3) and a
	/// target at (4,1) are 2 + 2 = 4 apart, so the target is in range only if range is at least 4.
	/// </summary>
	protected bool InRange(GameObject targetUnit) {
		UnitModel model = targetUnit.GetComponent<UnitMain>().unitModel;
		int distance = 0;
		distance += Mathf.Abs (model.PosX - unit.unitModel.PosX);
		distance += Mathf.Abs (model.PosZ - unit.unitModel.PosZ);
		return distance <= unit.PrimarySkill.range;
	}

	protected IEnumerator ShootAtEverything() {
		// shoot at everything that's in range
		List<GameObject> targetableUnits = PlayerManager.Instance.GetUnitsNotOwnedByPlayer (unit.GetPlayerNumber());
		// Targets are shot one after another, and each shot finishes before the next target is
		// checked.
		foreach (GameObject targetUnit in targetableUnits) {
			if (InRange (targetUnit)) {
				yield return StartCoroutine (ShootAtTarget (targetUnit));
			}
		}
	}

	protected IEnumerator ShootAtTarget(GameObject target) {
		UnitMain targetUnitMain = target.GetComponent<UnitMain>();

		// move camera to target
		CameraMain.Instance.MoveToIndex(targetUnitMain.GetIndex());

		unit.FaceTile (targetUnitMain.GetCurrentTile ());

		yield return new WaitForSeconds(0.5f);

		// create a projectile
		GameObject projectile = (GameObject)Instantiate(projectilePrefab, gameObject.transform.position + new Vector3(0f, 1f, 0f), Quaternion.identity);
		projectile.GetComponent<Projectile>().ShootAt(target, unit.unitModel.Damage, unit.transform.localScale);

		// animate the attack
		Vector3 origPos = gameObject.transform.position;
		// The lunge point is half a world unit from the shooter toward the target. The return to
		// origPos is chained in the completion callback, so the two 0.2 moves run back to back.
		Vector3 targetVector = origPos + (target.transform.position - origPos).normalized / 2;
		StartCoroutine(AnimCoroutines.Translate(gameObject.transform, targetVector, 0.2f, delegate() {
			StartCoroutine(AnimCoroutines.Translate(gameObject.transform, origPos, 0.2f));
		}));

		// wait for the projectile to hit its target
		yield return new WaitForSeconds(1f);
	}

	protected List<Pathing.Direction> BuildRandomWalk(int range) {
		List<Pathing.Direction> sequence = new List<Pathing.Direction>();

		Dictionary<TileModel, MoveOption> options = unit.GetMoveOptions (range);
		// Picks a uniformly random reachable tile by counting through the values to a random
		// index. With no options it returns a single Noop, so callers always get a non-empty
		// sequence.
		if (options.Values.Count > 0) {
			int targetIndex = Random.Range (0, options.Values.Count);
			int index = 0;
			MoveOption option = new MoveOption();
			foreach (MoveOption o in options.Values) {
				if (index == targetIndex) {
					option = o;
					break;
				}
				index++;
			}
			sequence = option.Sequence;

		} else {
			sequence.Add(Pathing.Direction.Noop);
		}

		return sequence;
	}

    public IEnumerator Move(List<Pathing.Direction> sequence)
    {
        CameraMain.Instance.MoveToIndex(unit.GetIndex());

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(unit.MoveCoroutine(sequence));
    }
}
