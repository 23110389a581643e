/*
 * Finds and paints where a unit can go on the tile grid. Move searches recurse from a start tile
 * in four directions, spending one range point per step, and store the best path per tile in
 * moveOptions. Skill searches recurse the same way but only paint tiles. The AI helpers build one
 * direction list greedily and keep the longest prefix that ends on an empty tile. paintStyle and
 * playerNumber are shared across calls, so each entry point sets them before searching.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pathing : MonoBehaviour {

	/// <summary>
	/// Keyed by TileModel reference, since TileModel does not override equality; it holds only the
	/// latest move search.
	/// </summary>
	public Dictionary<TileModel, MoveOption> moveOptions;

	/// <summary>
	/// DontPaint records options without touching tiles; Dotted is set only for the second skill
	/// pass in ShowAllOptions.
	/// </summary>
	private PaintStyle paintStyle;

	/// <summary>
	/// Owner of the unit on the search's start tile; NotOccupiedByEnemy compares occupants against
	/// it.
	/// </summary>
	private int playerNumber;

	/// <summary>
	/// Seconds of delay per path step, so a tile three steps away paints at 0.15.
	/// </summary>
	private float pulseSpeed = 0.05f;

	public enum Direction {
		Up,
		Down,
		Left,
		Right,
		Noop
	}

	public enum PaintStyle {
		DontPaint,
		Preview,
		Option,
		Dotted
	}

	private void Start() {
		ResetMoveOptions();
	}

	public void ResetMoveOptions() {
		moveOptions = new Dictionary<TileModel, MoveOption>();
	}

	public void CalculateMoveOptions(GameObject tile, int range) {
		paintStyle = PaintStyle.DontPaint;
		AddAllMoveOptionsAtTile(tile, range);
	}

	public void PaintMoveOptions(GameObject tile, int range) {
		paintStyle = PaintStyle.Option;
		AddAllMoveOptionsAtTile(tile, range);
	}

	public void ShowAllOptions(GameObject tile, int movementRange, int skillRange) {
		ShowAllOptions(tile, movementRange, skillRange, PaintStyle.Option);
	}

	public void PreviewAllOptions(GameObject tile, int movementRange, int skillRange) {
		ShowAllOptions(tile, movementRange, skillRange, PaintStyle.Preview);
	}

	/// <summary>
	/// A unit that cannot move keeps only the no-op option on its own tile. Skill range is then
	/// painted around every reachable tile twice: first with skillRange in the given style, then
	/// dotted out to the skill's maxCharge. With no unit on the tile, no skills are painted.
	/// </summary>
	private void ShowAllOptions(GameObject tile, int movementRange, int skillRange, PaintStyle style) {
		paintStyle = style;
		GameObject unit = MapMain.Instance.GetUnitOnTile(tile);
		if (unit != null && !unit.GetComponent<UnitMain>().CanMove()) {
			movementRange = 0;
		}
		AddAllMoveOptionsAtTile(tile, movementRange);
		// For movementRange 3 this is 0.2, one pulse after the farthest move tile at 3 × 0.05 =
		// 0.15.
		float delay = (movementRange + 1) * pulseSpeed; // +1 to account for index start

		if (unit != null && unit.GetComponent<UnitMain>().PrimarySkill.CanBeUsed()) {
			foreach (TileModel moveOption in moveOptions.Keys) {
				AddSkillOptionsFromTileWithRange(moveOption, skillRange, delay);
			}
			foreach (TileModel moveOption in moveOptions.Keys) {
				paintStyle = PaintStyle.Dotted;
				AddSkillOptionsFromTileWithRange(moveOption, unit.GetComponent<UnitMain>().PrimarySkill.maxCharge, delay);
			}
		}

		// Clearing here leaves moveOptions empty once painting is done.
		ResetMoveOptions();
	}

	public void PreviewSequence(GameObject tile, List<Direction> moveSeq, int skillRange) {
		PaintSequence(tile, moveSeq, skillRange, PaintStyle.Preview);
	}

	public void PaintSequence(GameObject tile, List<Direction> moveSeq, int skillRange) {
		PaintSequence(tile, moveSeq, skillRange, PaintStyle.Option);
	}

	/// <summary>
	/// Paints a known path instead of searching. The start tile and the first step both paint at
	/// delay 0, and step i paints at i × pulseSpeed. Skill range around every path tile uses
	/// moveSeq.Count × pulseSpeed, so a two-step path paints its steps at 0 and 0.05 and its skills
	/// at 0.1.
	/// </summary>
	private void PaintSequence(GameObject tile, List<Direction> moveSeq, int skillRange, PaintStyle style) {
		paintStyle = style;
		if (paintStyle == PaintStyle.Option) {
			tile.GetComponent<TileMain>().SetInMoveRange(true, 0);
		} else if (paintStyle == PaintStyle.Preview) {
			tile.GetComponent<TileMain>().PreviewInMoveRange(0);
		}
		AddSkillOptionsFromTileWithRange(tile.GetComponent<TileMain>().tileModel, skillRange, moveSeq.Count * pulseSpeed);

		for (int i = 0; i < moveSeq.Count; i++) {
			tile = GetTileInDirection(tile, moveSeq[i]);
			if (paintStyle == PaintStyle.Option) {
				tile.GetComponent<TileMain>().SetInMoveRange(true, (i) * pulseSpeed);
			} else if (paintStyle == PaintStyle.Preview) {
				tile.GetComponent<TileMain>().PreviewInMoveRange((i) * pulseSpeed);
			}
			AddSkillOptionsFromTileWithRange(tile.GetComponent<TileMain>().tileModel, skillRange, moveSeq.Count * pulseSpeed);
		}
	}

	/// <summary>
	/// playerNumber is set first because the recursion's enemy checks read it, and the reset
	/// precedes the noop so the origin is always present with zero moves left.
	/// </summary>
	private void AddAllMoveOptionsAtTile(GameObject tile, int range) {
		playerNumber = PlayerManager.Instance.GetPlayerNumberForTile(tile);
		ResetMoveOptions();
		//Always have a noop
		AddNoopMoveOption(tile);

		//Recursive call
		AddMoveOptionsFromTileWithRange(tile, range);
	}

	private void AddMoveOptionsFromTileWithRange(GameObject tile, int range) {
		AddMoveOptionsFromTileWithRange(tile, range, new List<Direction>());
	}

	private void AddMoveOptionsFromTileWithRange(GameObject tile, int range, List<Direction> moveSeq) {
		AddMoveOptionsFromTileWithRange(tile.GetComponent<TileMain>().tileModel, range, moveSeq);
	}

	/// <summary>
	/// Depth-first and exhaustive: each call tries all four neighbours with range − 1, so tiles are
	/// revisited along every path and work can grow like 4 to the power of range.
	/// </summary>
	private void AddMoveOptionsFromTileWithRange(TileModel tileModel, int range, List<Direction> moveSeq) {
		if (range > 0) {
			AddMoveOptionsFromTile(tileModel, Direction.Up, range - 1, moveSeq);
			AddMoveOptionsFromTile(tileModel, Direction.Down, range - 1, moveSeq);
			AddMoveOptionsFromTile(tileModel, Direction.Left, range - 1, moveSeq);
			AddMoveOptionsFromTile(tileModel, Direction.Right, range - 1, moveSeq);
		}
	}

	private void AddMoveOptionsFromTile(TileModel tileModel, Direction direction, int range, List<Direction> moveSeq) {
		Vector2 xzDifference = DirectionToVector(direction);
		GameObject testTileGO = MapMain.Instance.GetTileAtIndex(new Vector2(tileModel.PosX + xzDifference.x,
		                                                   tileModel.PosZ + xzDifference.y));
		if (testTileGO == null) {
			// Break out of recursion if no tile exists there
			return;
		}
		// Allied units can be walked through because only enemies block the move, but only empty
		// tiles become options; the search still continues past occupied ones.
		if (CanMoveBetweenTiles(tileModel, testTileGO)) {
			// Create new movement sequence instead of mutating shared movement sequence
			List<Direction> newMoveSeq = CloneSequence(moveSeq);
			newMoveSeq.Add(direction);
			// Add move option to testtile if movement is valid
			if (NotOccupied(testTileGO)) {
				AddMoveOption(testTileGO, newMoveSeq, range);
			}
			// Recursive call to find paths
			AddMoveOptionsFromTileWithRange(testTileGO, range, newMoveSeq);
		}
	}

	/// <summary>
	/// Unlike the move search, this ignores elevation, traversability and units, so range 2 reaches
	/// every existing tile within two grid steps.
	/// </summary>
	private void AddSkillOptionsFromTileWithRange(TileModel tileModel, int range, float delay) {
		if (range > 0) {
			AddSkillOptionsFromTile(tileModel, Direction.Up, range - 1, delay);
			AddSkillOptionsFromTile(tileModel, Direction.Down, range - 1, delay);
			AddSkillOptionsFromTile(tileModel, Direction.Left, range - 1, delay);
			AddSkillOptionsFromTile(tileModel, Direction.Right, range - 1, delay);
		}
	}

	private void AddSkillOptionsFromTile(TileModel tileModel, Direction direction, int range, float delay) {
		Vector2 xzDifference = DirectionToVector(direction);
		GameObject testTileGO = MapMain.Instance.GetTileAtIndex(new Vector2(tileModel.PosX + xzDifference.x,
		                                                   tileModel.PosZ + xzDifference.y));
		if (testTileGO == null) {
			// Break out of recursion if no tile exists there
			return;
		}
		
		TileMain testTile = testTileGO.GetComponent<TileMain>();

		// Only elevatable tiles are painted, but the recursion below still passes through the
		// others.
		if (testTile.IsElevatable()) {
			if (paintStyle == PaintStyle.Option) {
				testTile.SetInSkillRange(true, delay);
			} else if (paintStyle == PaintStyle.Preview) {
				testTile.PreviewInSkillRange(delay);
			} else if (paintStyle == PaintStyle.Dotted) {
				testTile.PreviewInMaxSkillRange(delay);
			}
		}

		// Recursive call to find more tiles in skill range
		AddSkillOptionsFromTileWithRange(testTile.tileModel, range, delay);
	}

	public List<Direction> BestStraightLine(GameObject tile, Direction direction, int range) {
		return BestStraightLine(tile, direction, range, true);
	}

	/// <summary>
	/// Walks up to range tiles in one direction, stopping at the map edge or the first rejected
	/// step. For range 3 with an empty tile, then an ally, then a tile two levels higher, it walks
	/// [d, d] and returns [d]. Passing false keeps the caller's playerNumber.
	/// </summary>
	public List<Direction> BestStraightLine(GameObject tile, Direction direction, int range, bool setPlayerNumber) {
		if (setPlayerNumber) {
			playerNumber = PlayerManager.Instance.GetPlayerNumberForTile(tile);
		}
		List<Direction> fullSeq = new List<Direction>();
		List<Direction> bestSeq = new List<Direction>();
		Vector2 xzDifference = DirectionToVector(direction);
		TileModel currTileModel = tile.GetComponent<TileMain>().tileModel;

		for (int i = 0; i < range; i++) {
			GameObject testTileGO = MapMain.Instance.GetTileAtIndex(new Vector2(currTileModel.PosX + xzDifference.x,
			                                                   currTileModel.PosZ + xzDifference.y));

			if (testTileGO == null) {
				break;
			}
			TileMain testTile = testTileGO.GetComponent<TileMain>();
			if (!CanMoveBetweenTiles(currTileModel, testTileGO)) {
				break;
			}

			fullSeq.Add(direction);
			if (NotOccupied(testTileGO)) {
				bestSeq = CloneSequence(fullSeq);
			}

			currTileModel = testTile.tileModel;
		}

		return bestSeq;
	}

	/// <summary>
	/// Like BestStraightLine, but a blocked step flips the direction instead of ending the walk, so
	/// the unit paces back and forth; the map edge still ends it.
	/// </summary>
	public List<Direction> BestLinePatrol(GameObject tile, Direction direction, int range) {
		playerNumber = PlayerManager.Instance.GetPlayerNumberForTile(tile);
		List<Direction> fullSeq = new List<Direction>();
		List<Direction> bestSeq = new List<Direction>();
		Vector2 xzDifference = DirectionToVector(direction);
		TileModel currTileModel = tile.GetComponent<TileMain>().tileModel;
		int reversals = 0;

		for (int i = 0; i < range; i++) {

			GameObject testTileGO = MapMain.Instance.GetTileAtIndex(new Vector2(currTileModel.PosX + xzDifference.x,

			                                                   currTileModel.PosZ + xzDifference.y));
			if (testTileGO == null) {
				break;
			}

			TileMain testTile = testTileGO.GetComponent<TileMain>();
			if (!CanMoveBetweenTiles(currTileModel, testTileGO)) {
                // Reverse turn direction and repeat cycle
                --i;
                // Undoing the increment keeps a reversal from using up range; the cap stops the
                // loop on the eleventh reversal when both ways are blocked.
                direction = ReverseDirection(direction);
                xzDifference = DirectionToVector(direction);
                if (++reversals > 10) {
                    break;
                }
            }
            else {
                fullSeq.Add(direction);
                if (NotOccupied(testTileGO)) {
                    bestSeq = CloneSequence(fullSeq);
                }

                currTileModel = testTile.tileModel;
            }
		}
		return bestSeq;
	}

	/// <summary>
	/// Chains straight lines, turning by turnDirection after each and starting from where the last
	/// one ended. It stops once the total reaches range or after 10 lines: range 4 with 2 steps up,
	/// then 2 steps right, stops after two lines.
	/// </summary>
	public List<Direction> BestStraightBiasedPath(GameObject tile, Direction forwardDirection, Direction turnDirection, int range) {
		playerNumber = PlayerManager.Instance.GetPlayerNumberForTile(tile);

		List<Direction> bestSeq = new List<Direction>();
		List<Direction> currSeq;

		GameObject currTile = tile;
		int rangeLeft = range;
		int attempts = 0;

		while (bestSeq.Count < range && attempts++ < 10) {
			// Each line is only its best prefix, so the next line starts from the last empty tile
			// reached.
			currSeq = BestStraightLine(currTile, forwardDirection, rangeLeft, false);
			bestSeq.AddRange(currSeq);
			forwardDirection = DirectionAfterTurn(forwardDirection, turnDirection);
			currTile = GetTileAfterSequence(currTile, currSeq);
			rangeLeft -= currSeq.Count;
		}
		return bestSeq;
	}

	/// <summary>
	/// At each attempt it tries to turn, goes straight when the turn is blocked, and rotates in
	/// place when both are blocked; a rotation still costs one of the 10 attempts.
	/// </summary>
	public List<Direction> BestTurnBiasedPath(GameObject tile, Direction forwardDirection, Direction turnDirection, int range) {
		playerNumber = PlayerManager.Instance.GetPlayerNumberForTile(tile);

		List<Direction> bestSeq = new List<Direction>();
		List<Direction> currSeq = new List<Direction>();
		GameObject currTile = tile;
		int attempts = 0;

		while (currSeq.Count < range && attempts++ < 10) {
			Direction nextDirectionToTurn = DirectionAfterTurn(forwardDirection, turnDirection);
			if (CanMoveInDirection(currTile, nextDirectionToTurn)) {
				currSeq.Add(nextDirectionToTurn);
				currTile = GetTileAfterSequence(tile, currSeq);
				forwardDirection = nextDirectionToTurn;
			} else if (CanMoveInDirection(currTile, forwardDirection)) {
				currSeq.Add(forwardDirection);
				currTile = GetTileAfterSequence(tile, currSeq);
			} else {
				forwardDirection = nextDirectionToTurn;
			}
			if (NotOccupied(GetTileAfterSequence(tile, currSeq))) {
				bestSeq = CloneSequence(currSeq);
			}
		}
		return bestSeq;
	}

	/// <summary>
	/// Greedy walk toward index: each step takes the first movable direction from
	/// DirectionsThatPointAtIndex, horizontal before vertical. From (0, 0) toward (2, 1) it tries
	/// Right before Up. It stops early when no pointing direction is movable, including at the
	/// target, where the list is empty.
	/// </summary>
	public List<Direction> BestDirectPathTowardsIndex(GameObject tile, Vector2 index, int range) {
		playerNumber = PlayerManager.Instance.GetPlayerNumberForTile(tile);

		List<Direction> bestSeq = new List<Direction>();
		List<Direction> currentSeq = new List<Direction>();

		GameObject currTile = tile;
		bool rangeFound = false;
		for (int i = 0; i < range; i++) {
			Vector2 currIndex = currTile.GetComponent<TileMain>().GetIndex();
			List<Direction> directionsThatPointAtTarget = DirectionsThatPointAtIndex(currIndex, index);
			foreach (Direction direction in directionsThatPointAtTarget) {
				if (CanMoveInDirection(currTile, direction)) {
					currentSeq.Add(direction);
					rangeFound = true;
					currTile = GetTileInDirection(currTile, direction);
					if (NotOccupied(currTile)) {
						bestSeq = CloneSequence(currentSeq);
					}
					break;
				}
			}
			if (!rangeFound) {
				// No direction points towards target, end search
				i = range;
			}
			rangeFound = false;
		}
		return bestSeq;
	}

	private bool NotOccupied(GameObject tile) {
		return MapMain.Instance.GetUnitOnTile(tile) == null;
	}

	/// <summary>
	/// Own-side units count as free, so this depends on the current search having set playerNumber.
	/// </summary>
	private bool NotOccupiedByEnemy(GameObject tile) {
		GameObject unit = MapMain.Instance.GetUnitOnTile(tile);
		if (unit == null) {
			return true;
		}
		return unit.GetComponent<UnitMain>().GetPlayerNumber() == playerNumber;
	}

	// Do a 3D distance check for all units
	private bool CanMoveBetweenTiles(GameObject tile, GameObject testTile) {
		return CanMoveBetweenTiles(tile.GetComponent<TileMain>().tileModel, testTile);
	}

	// Do a 3D distance check for all units

	private bool CanMoveBetweenTiles(TileModel tileModel, GameObject testTileGO) {
		// Returning false for a missing tile lets CanMoveInDirection pass an off-map result
		// straight in.
		if (testTileGO == null) {
			return false;
		}
		TileModel testTileModel = testTileGO.GetComponent<TileMain>().tileModel;
		// Moving from elevation 2 to 1 or 3 passes; moving from 2 to 4 does not.
		bool sameOrDifferentByOneElevation = Mathf.Abs(tileModel.Elevation - testTileModel.Elevation) <= 1;
		bool traversable = testTileModel.CanTraverse();
		bool notOccupiedByEnemy = NotOccupiedByEnemy(testTileGO);
		return sameOrDifferentByOneElevation && traversable && notOccupiedByEnemy;
	}

	private bool CanMoveInDirection(GameObject tile, Direction direction) {
		List<Direction> seq = new List<Direction>();
		seq.Add(direction);
		return CanMoveBetweenTiles(tile, GetTileAfterSequence(tile, seq));
	}

	// Convert from tile directions to index modifications
	private Vector2 DirectionToVector(Direction direction) {
		// Noop has no case and falls through to the final (0, 1), the same offset as Up.
		switch(direction) {
		case Direction.Up:
			return new Vector2(0, 1);
		case Direction.Down:
			return new Vector2(0, -1);
		case Direction.Left:
			return new Vector2(-1, 0);
		case Direction.Right:
			return new Vector2(1, 0);
		}
		// This shouldn't happen
		return new Vector2(0, 1);
	}

	// U,R,D,L as order
	public Direction DirectionAfterTurn(Direction forwardDirection, Direction turnDirection) {
		// A left turn steps back one place and any other turnDirection steps forward, so Up turned
		// Left gives (0 + 3) % 4 = 3, which is Left. Noop is not listed, so IndexOf gives −1,
		// which yields Down for a left turn and Up otherwise.
		List<Direction> order = new List<Direction>();
		order.Add(Direction.Up);
		order.Add(Direction.Right);
		order.Add(Direction.Down);
		order.Add(Direction.Left);
		int index = order.IndexOf(forwardDirection);
		if (turnDirection == Direction.Left) {
			index = (index + order.Count - 1) % order.Count;
		} else {
			index = (index + 1) % order.Count;
		}
		return order[index];
	}

	public Direction ReverseDirection(Direction direction) {
		if (direction == Direction.Left) {
			return Direction.Right;
		} else if (direction == Direction.Right) {
			return Direction.Left;
		} else if (direction == Direction.Up) {
			return Direction.Down;
		}
		return Direction.Up;
	}

	/// <summary>
	/// Up means increasing y, which holds the Z index; the list is empty when both indices match.
	/// </summary>
	private List<Direction> DirectionsThatPointAtIndex(Vector2 startingIndex, Vector2 targetIndex) {
		List<Direction> directions = new List<Direction>();
		if (targetIndex.x < startingIndex.x) {
			directions.Add(Direction.Left);
		} 
		if (targetIndex.x > startingIndex.x) {
			directions.Add(Direction.Right);
		}
		if (targetIndex.y > startingIndex.y) {
			directions.Add(Direction.Up);
		}
		if (targetIndex.y < startingIndex.y) {
			directions.Add(Direction.Down);
		}
		return directions;
	}
	#region Move Options Manipulation

	/// <summary>
	/// Matching is exact and case-sensitive; null or any other string gives Noop.
	/// </summary>
	public Direction StringToDirection(string direction) {
		if (direction == null) {
			return Direction.Noop;
		}
		if (direction.Equals("Left")) {
			return Direction.Left;
		}
		if (direction.Equals("Right")) {
			return Direction.Right;
		}
		if (direction.Equals("Down")) {
			return Direction.Down;
		}
		if (direction.Equals("Up")) {
			return Direction.Up;
		}
		return Direction.Noop;
	}

	private void AddMoveOption(GameObject tileGO, List<Direction> moveSeq, int range) {
		AddMoveOption(tileGO, tileGO.GetComponent<TileMain>().tileModel, moveSeq, range);
	}

	/// <summary>
	/// Each tile keeps the option with the most moves left, which is the shortest path found so
	/// far. Ties keep the first path, and only newly added options are painted: a tile reached with
	/// 1 left and then with 2 is repainted with the smaller delay.
	/// </summary>
	private void AddMoveOption(GameObject tileGO, TileModel tileModel, List<Direction> moveSeq, int range) {
		// If a shorter path is found, remove the longer one.
		if (moveOptions.ContainsKey(tileModel) && moveOptions[tileModel].MovesLeft < range) {
			moveOptions.Remove(tileModel);
		}

		if (!moveOptions.ContainsKey(tileModel)) {

			moveOptions.Add(tileModel, new MoveOption(moveSeq, range));
			if (paintStyle == PaintStyle.Option) {
				tileGO.GetComponent<TileMain>().SetInMoveRange(true, moveSeq.Count * pulseSpeed);
			} else if (paintStyle == PaintStyle.Preview) {
				tileGO.GetComponent<TileMain>().PreviewInMoveRange(moveSeq.Count * pulseSpeed);
			}
		}
	}

	private void AddNoopMoveOption(GameObject tile) {
		List<Direction> tilePath = new List<Direction>();
		tilePath.Add(Direction.Noop);
		AddMoveOption(tile, tilePath, 0);
	}

	/// <summary>
	/// Only the summed offset is looked up, so tiles along the way are not checked; a null tile
	/// comes back unchanged.
	/// </summary>
	public GameObject GetTileAfterSequence(GameObject tile, List<Direction> sequence) {
		if (tile == null) {
			return tile;
		}

		Vector2 indexModifier = new Vector2(0, 0);

		foreach(Direction direction in sequence) {
			indexModifier += DirectionToVector(direction);
		}

		Vector2 index = tile.GetComponent<TileMain>().GetIndex();
		index += indexModifier;
		return MapMain.Instance.GetTileAtIndex(index);
	}

	public GameObject GetTileInDirection(GameObject tile, Direction direction) {
		List<Direction> sequence = new List<Direction>();
		sequence.Add(direction);
		return GetTileAfterSequence(tile, sequence);
	}

	/// <summary>
	/// Each search branch gets its own copy, so appending a step never alters a sequence already
	/// stored in moveOptions.
	/// </summary>
	private List<Direction> CloneSequence(List<Direction> sequence) {
		return new List<Direction>(sequence.ToArray());
	}
	#endregion

}
