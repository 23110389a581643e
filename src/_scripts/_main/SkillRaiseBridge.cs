using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Raises a bridge over a straight run of empty tiles in one of the four axis directions. It needs
/// full charge and resets charge to zero after firing.
/// </summary>
public class SkillRaiseBridge : Skill {
  public GameObject beamUp;
  // Dictionary that stores lists of holo tiles based on the aim vector
  private Dictionary<Vector2, List<GameObject>> holoTiles = new Dictionary<Vector2, List<GameObject>>();
  // The current aim vector
  private Vector2 currentAimVector = new Vector2(0, 1);

	protected override bool freeformSkill => false;
	protected override bool aimsAtEmptyTiles => true;

  public override bool CanBeUsed() {
    // A direction with bridge tiles must also exist, so a charged unit with nowhere to build
    // counts as unusable.
    return (charge >= maxCharge && !UsedThisTurn && CanRaiseBridge());
  }

  public override void Initiate() {
    if (UsedThisTurn) {
			Debug.Log("Can't use this skill twice in one turn!");
      return;
    }

    if (charge >= maxCharge) {
			base.Initiate();
			// Aiming is by direction rather than by cursor, so cursor input is turned off while
			// the skill is active.
			MapMain.Instance.cursor.GetComponent<CursorInput>().SetInputEnabled(false);
    } else {
      Debug.Log("Skill is not charged yet!");
      return;
    }
  }

  public override IEnumerator Fire() {
    // `Aim` sets `tilesInRange`. Zero means the current direction has no bridge.
    if (tilesInRange <= 0) {
      Debug.Log("Need to aim at an empty tile with another tile at most " + range + " tiles away!");
      yield break;
    }

    busyFiring = true;

    UIMain.Instance.DisableDPadPanel();

    MapMain.Instance.SetUnitCollidersEnabled(true);
    MapMain.Instance.RemoveHoloTiles();

    // Animate beam up and fire
    yield return StartCoroutine(AnimateSkill());

    // Make the bridge building and do all the calculations
    MapMain.Instance.MakeBridgeFromPaintedTiles(unitMain.GetCurrentTile().GetComponent<TileMain>());

    // Full charge is consumed regardless of bridge length.
    charge = 0;
    yield return new WaitForSeconds(1f);
		AfterFire();
  }

  protected IEnumerator AnimateSkill() {
    gameObject.GetComponent<UnitMain>().SetAnimationParam("usingSkill", true);

    // Wait a bit before animation
    yield return new WaitForSeconds(0.7f);

    // Instantiating beams
    Instantiate(beamUp, gameObject.transform.position, Quaternion.identity);
    yield return new WaitForSeconds(1f);
  }

  public override void Cancel() {
		base.Cancel();
    MapMain.Instance.RemoveHoloTiles();
  }

  protected bool CanRaiseBridge() {
    // Gather all possible directions for the bridge:
    Vector2[] directions = {
      new Vector2( 0,  1),
      new Vector2( 0, -1),
      new Vector2( 1,  0),
      new Vector2(-1,  0)
    };

    // For every direction, check if bridge tiles are available
    foreach (Vector2 direction in directions) {
      if (TilesForBridge(direction).Count > 0) {
        return true;
      }
    }

    return false;
  }

  // Create holo tiles in all directions
  protected void CreateHoloTiles() {
    // Remove all holo tiles
    MapMain.Instance.RemoveHoloTiles();

    // Gather all possible directions for the bridge:
    Vector2[] directions = {
      new Vector2( 0,  1),
      new Vector2( 0, -1),
      new Vector2( 1,  0),
      new Vector2(-1,  0)
    };

    // For every direction, create the holo tiles
    foreach (Vector2 direction in directions) {
      CreateHoloTiles(direction);
    }
  }

  // Create holo tiles for a given direction based on distance (uses TilesForBridge)
  protected void CreateHoloTiles(Vector2 direction) {
    // Remove all later temporary tiles
    MapMain.Instance.UnpaintTiles();

    // An entry is stored even when the list stays empty, so `Aim` can always index
    // `holoTiles[direction]`.
    holoTiles[direction] = new List<GameObject>();

    List<GameObject> tiles = TilesForBridge(direction);
    if (tiles.Count <= 0) {
      return;
    }

    foreach (GameObject tile in tiles) {
      GameObject holoTile = MapMain.Instance.AddHoloTile(tile);
      holoTile.GetComponent<HoloTile>().SetAsTargeted(false);
      holoTiles[direction].Add(holoTile);
    }
  }

  // Aim methods come in two kinds:
  // 1. Aim() gets vector for the direction
  // 2. Aim{X}() aim specific direction manually
  public override void AimDefault() {
    // Holo tiles must exist for all four directions before any `Aim` call reads `holoTiles`. The
    // directions are then tried in the order up, left, right, down, and the first one with bridge
    // tiles wins.
    CreateHoloTiles();

    AimUp();
    if (tilesInRange > 0) return;

    AimLeft();
    if (tilesInRange > 0) return;

    AimRight();
    if (tilesInRange > 0) return;

    AimDown();
  }

  public override void AimUp() {
    // If the new direction has no bridge tiles, aim reverts to the previous vector.
    Vector2 lastAimVector = currentAimVector;
    base.AimUp();
    if (tilesInRange > 0) return;
    Aim(lastAimVector);
  }

  public override void AimDown() {
    Vector2 lastAimVector = currentAimVector;
    base.AimDown();
    if (tilesInRange > 0) return;
    Aim(lastAimVector);
  }

  public override void AimLeft() {
    Vector2 lastAimVector = currentAimVector;
    base.AimLeft();
    if (tilesInRange > 0) return;
    Aim(lastAimVector);
  }

  public override void AimRight() {
    Vector2 lastAimVector = currentAimVector;
    base.AimRight();
    if (tilesInRange > 0) return;
    Aim(lastAimVector);
  }

  public override void AimOpposite() {
    // Unlike the other aim methods, this does not revert when the opposite side is empty.
    // `tilesInRange` can drop to zero, and `Fire` then refuses.
    currentAimVector = new Vector2(-currentAimVector.x, -currentAimVector.y);
    Aim(currentAimVector);
  }

  protected override void Aim(Vector2 direction) {
    currentAimVector = direction;
    FaceCurrentAimDirection();
    StopHoverOfHoloTiles();
    MapMain.Instance.UnpaintTiles();
    tilesInRange = holoTiles[direction].Count;
    if (tilesInRange <= 0) {
      return;
    }

    foreach (GameObject holoTile in holoTiles[direction]) {
      holoTile.GetComponent<HoloTile>().SetAsTargeted(true);
			Debug.Log(holoTile.GetComponent<TileMain>().GetIndex());
      GameObject tile = MapMain.Instance.GetTileAtIndex(holoTile.GetComponent<TileMain>().GetIndex());
      tile.GetComponent<TileMain>().SetInSkillRange(true);
    }
  }

  protected void FaceCurrentAimDirection() {
    // Up and right face right, down and left face left. This matches `UnitMain.Move`.
    if (currentAimVector.x + currentAimVector.y < 0) {
      unitMain.FaceLeft();
    } else {
      unitMain.FaceRight();
    }
  }

  protected void StopHoverOfHoloTiles() {
    foreach (List<GameObject> tiles in holoTiles.Values) {
      foreach (GameObject tile in tiles) {
        tile.GetComponent<HoloTile>().SetAsTargeted(false);
      }
    }
  }

  /// <summary>
  /// Walks outward 1 to range+1 steps, collecting consecutive empty tiles. The run is returned only
  /// if a non-empty tile ends it within that distance. Missing tiles are skipped without breaking
  /// the run. For example, with range 2 the pattern Empty, Empty, Ground gives 2 tiles, while
  /// Ground at step 1 or three Empty tiles gives none.
  /// </summary>
  protected List<GameObject> TilesForBridge(Vector2 direction) {
    List<GameObject> potentialBridgeTiles = new List<GameObject>();

    for (int i = 1; i <= range + 1; i++) {
      // Look for the tile
      GameObject iTile = MapMain.Instance.GetTileAtIndex(unitMain.GetIndex() + direction * i);

      // If no tile there, skip
      if (iTile == null) continue;

      TileMain iTileMain = iTile.GetComponent<TileMain>();

      if (iTileMain.GetTileType().Equals("Empty")) {
        // If it's an empty tile append it and continue
        potentialBridgeTiles.Add(iTile);
      } else {
        // If it's not empty, return the list of found tiles - or return an empty list
        return potentialBridgeTiles.Count > 0 ? potentialBridgeTiles : new List<GameObject>();
      }
    }

    return new List<GameObject>();
  }
}
