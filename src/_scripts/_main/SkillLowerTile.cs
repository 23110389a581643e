using UnityEngine;
using System.Collections;

/// <summary>
/// Lowers a single chosen tile by one step. Aiming is freeform, by cursor. The cost in charge is
/// the Manhattan distance from the unit to the target.
/// </summary>
public class SkillLowerTile : Skill {
  public GameObject beamUp;
  public GameObject beamDown;

	protected override bool freeformSkill => true;
	protected override bool aimsAtEmptyTiles => false;

	public override void Initiate() {
		// Only one use per turn. A skill with no charge only logs and never enters the aiming
		// state.
		if (UsedThisTurn) {
			Debug.Log("Can't use this skill twice in one turn!");
			return;
		}

		if (charge > 0) {
			base.Initiate();
			SetRange();
			PaintRange();
		} else {
			Debug.Log("Skill has no charge!");
		}
  }

	protected void PaintRange() {
    // Paints every elevatable tile within Manhattan distance `range` of the unit, excluding its
    // own tile. For example, range 2 checks 13 positions and paints at most 12. `tilesInRange`
    // counts the painted tiles.
    tilesInRange = 0;

    // Loop from -range to +range around the current position
    for (int x = -range; x <= range; x++) {
      // Calculate the maximum displacement for the current x value
      for (int z = -Mathf.Abs(range - Mathf.Abs(x)); z <= Mathf.Abs(range - Mathf.Abs(x)); z++) {
        // Calculate the target position
        GameObject tile = MapMain.Instance.GetTileAtIndex(unitMain.GetIndex() + new Vector2(x, z));
        if (tile != null && tile.GetComponent<TileMain>().IsElevatable()) {
          // Skip the tile directly on the unit
          if (x != 0 || z != 0) {
            tile.GetComponent<TileMain>().SetInSkillRange(true);
            tilesInRange++;
          }
        }
      }
    }
	}

  public override IEnumerator Fire() {
		GameObject targetTile = MapMain.Instance.GetTileAtCursor();
    // The unit turns toward the target before the range check, so it turns even when the target is
    // rejected.
    unitMain.FaceTile(targetTile);

		if (!targetTile.GetComponent<TileMain>().isInSkillRange) {
			Debug.Log("Tile is not in range!");
      yield break;
		}

		busyFiring = true;

    UIMain.Instance.DisableDPadPanel();

    MapMain.Instance.SetUnitCollidersEnabled(true);
    MapMain.Instance.cursor.GetComponent<CursorMain>().StartIdleAnimation();

    // The cost is read from the cursor position. For example, a cursor 2 tiles right and 1 tile up
    // costs 3.
    DecreaseCharge();
    MapMain.Instance.UnpaintTiles();

    // Animate beam up, fire and beam down
    yield return StartCoroutine(AnimateSkill(targetTile));

		// Lower the target tile and wait for the change to propagate
		MapMain.Instance.ChangeTileElevation(targetTile, -1);

		// `AfterFire` waits until the elevation change has finished propagating.
		yield return StartCoroutine(MapMain.Instance.WaitForTilePropagationToEnd());
		AfterFire();
  }

  protected void DecreaseCharge() {
    UnitModel unitCursorModel = MapMain.Instance.cursor.GetComponent<UnitMain>().unitModel;
    int diffX = Mathf.Abs(unitCursorModel.PosX - unitMain.unitModel.PosX);
    int diffZ = Mathf.Abs(unitCursorModel.PosZ - unitMain.unitModel.PosZ);
    charge -= diffX + diffZ;
  }

	// Overriding aim because we don't use the standard aiming mechanic due to
	// freeform aiming being a thing for this skill
	protected override void Aim(Vector2 direction) {}

  /// <summary>
  /// `range` mirrors `charge`, so the painted diamond shrinks as charge is spent.
  /// </summary>
  public override void SetRange() { range = charge; }

  protected IEnumerator AnimateSkill(GameObject targetTile) {
    gameObject.GetComponent<UnitMain>().SetAnimationParam("usingSkill", true);

    // Wait a bit before animation
    yield return new WaitForSeconds(0.7f);

    // Instantiating beams
    Instantiate(beamUp, gameObject.transform.position, Quaternion.identity);
    yield return new WaitForSeconds(1f);
    Instantiate(beamDown, targetTile.transform.position, Quaternion.identity);
    yield return new WaitForSeconds(0.5f);
  }

  // utility for other classes
  public IEnumerator AnimateBeamUp() {
    gameObject.GetComponent<UnitMain>().SetAnimationParam("usingSkill", true);

    // Wait a bit before animation
    yield return new WaitForSeconds(0.7f);

    Instantiate(beamUp, gameObject.transform.position, Quaternion.identity);
  }
}
