/*
 * Moves a grid cursor over the map and turns input actions into map edits, tile clicks and unit
 * cycling. The cursor is itself a unit: movement goes through its UnitMain.JumpToTile, and edge
 * checks read its UnitModel coordinates against MapMain's width and length. In editor mode a move
 * goes to the neighbouring tile. Otherwise the cursor searches a triangular area ahead for the
 * nearest tile painted as in move or skill range, hopping over unpainted ones. Actions are refused
 * while PlayerManager reports it is not the user's turn, and each accepted action refreshes the
 * info display.
 */
using UnityEngine;
using System.Collections.Generic;

public class CursorMain : MonoBehaviour 
{
	// ENUMS
	////////////
	
	public enum Action { RaiseTile, LowerTile, ClickTile, Deselect, CycleUnitsForward, CycleUnitsBackward, StopCycling, SwitchAccessoryForward, SwitchAccessoryBack, SwitchTileTypeForward, SwitchTileTypeBack };
	
	
	
	// VARS
	////////////

	public Animator animator;
	public AudioSource audioSource;
	
	/// <summary>
	/// Selects plain neighbour-to-neighbour movement instead of the painted-tile search in
	/// GetValidTileInDirection.
	/// </summary>
	public bool isEditorCursor;
	
	/// <summary>
	/// Position in the distance-sorted unit list, kept between calls; index 0 holds the unit
	/// nearest the first player's first unit, and CycleToUnit enables the actions panel only there.
	/// </summary>
	private int unitCycleIndex = 0;

	
	
	// UPDATE
	////////////
	
	private static Vector2 groundZeroIndex = Vector2.zero;
	
	private void LateUpdate()
	{
		// HACK for when the cursor is right in front of the camera, cast bug for GetComponent<Collider>().bounds.Intersects and Rigidbody.SweepTest
		if (transform.position.y < 0.2f)
		{
			transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);
		}
	}
	
	
	
	// MOVEMENT
	////////////
	
	public void MoveCursorToTile(GameObject tile)
	{
		// Jumps straight to the given tile, with no edge or painted-tile check, unlike MoveCursor.
		GetComponent<UnitMain>().JumpToTile(tile, false, true);
		StartMoveAnimation();
		
		MapMain.Instance.DisplayInfoAtCursor();
	}
	
	public void MoveCursor(Pathing.Direction direction)
	{
		// For example PosX 0 with Left, or PosZ at length minus one with Up, refuses the move
		// before any tile lookup.
		if (WouldMoveBeyondMapBounds (direction))
		{
			return;
		}
		
		GameObject newTile = GetValidTileInDirection(direction);
		
		if (newTile == null)
		{
			return;
		}

		GetComponent<UnitMain>().JumpToTile(newTile, false, true);
		StartMoveAnimation();
		
		MapMain.Instance.DisplayInfoAtCursor();
	}
	
	private bool WouldMoveBeyondMapBounds(Pathing.Direction direction)
	{
		UnitModel unit = GetComponent<UnitMain>().unitModel;
		
		return (unit.PosX <= 0 && direction == Pathing.Direction.Left) ||
			   (unit.PosX >= MapMain.Instance.GetWidth() - 1 && direction == Pathing.Direction.Right) ||
			   (unit.PosZ <= 0 && direction == Pathing.Direction.Down) ||
			   (unit.PosZ >= MapMain.Instance.GetLength() - 1 && direction == Pathing.Direction.Up);
	}
	
	private GameObject GetValidTileInDirection(Pathing.Direction direction)
	{
		if (isEditorCursor)
		{
			return MapMain.Instance.pathing.GetTileInDirection(GetComponent<UnitMain>().GetCurrentTile(), direction);
		}
		
		// direction sequence 1
		Pathing.Direction directionAfterTurn = MapMain.Instance.pathing.DirectionAfterTurn (direction, Pathing.Direction.Left);
		Pathing.Direction reverseDirectionAfterTurn = MapMain.Instance.pathing.ReverseDirection (directionAfterTurn);
		
		// sequence1 steps once in the move direction, then once in directionAfterTurn; sequence2
		// does the same with the reverse of that direction. Each later scan line therefore starts
		// one step further ahead and one step further out, on opposite sides.
		List<Pathing.Direction> sequence1 = new List<Pathing.Direction>();
		sequence1.Add(direction);
		sequence1.Add(directionAfterTurn);
		

		
		// direction sequence 2
		List<Pathing.Direction> sequence2 = new List<Pathing.Direction>();
		sequence2.Add(direction);
		sequence2.Add(reverseDirectionAfterTurn);
		
		
		
		// get tiles
		int fillWidth = 4;
		// Lines start fillLength tiles long and each later one is 2 shorter, giving 8, 6, 4 and 2
		// here.
		int fillLength = fillWidth * 2;
		
		GameObject closestTileInList = null;
		
		GameObject currentUnitTile = GetComponent<UnitMain>().GetCurrentTile();
		
		GameObject tileX1 = currentUnitTile;
		GameObject tileX2 = currentUnitTile;
		
		GameObject nextTileInDirectionX1 = tileX1;
		GameObject nextTileInDirectionX2 = tileX2;
		
		
		for (int i = 0; i < fillWidth; i++)
		{
			for (int j = 0; j < fillLength; j++)
			{
				// bail if close enough
				if (nextTileInDirectionX1 != null && IsPainted(nextTileInDirectionX1) && nextTileInDirectionX1 != currentUnitTile)
				{
					closestTileInList = nextTileInDirectionX1;
					// Pushing both counters past their limits ends both loops after the advances
					// below, keeping the first tile found.
					j = 100;
					i = 100;
				}
				else if (nextTileInDirectionX2 != null && IsPainted(nextTileInDirectionX2) && nextTileInDirectionX2 != currentUnitTile)
				{
					closestTileInList = nextTileInDirectionX2;
					j = 100;
					i = 100;
				}
				
				
				
				// get the next tile in tileX1
				nextTileInDirectionX1 = MapMain.Instance.pathing.GetTileInDirection(nextTileInDirectionX1, direction);
				
				// get the next tile in tileX2
				nextTileInDirectionX2 = MapMain.Instance.pathing.GetTileInDirection(nextTileInDirectionX2, direction);
				
				// no more tiles in that direction
				if (nextTileInDirectionX1 == null && nextTileInDirectionX2 == null)
				{
					// Ends only the current line; the outer loop still starts the next, shorter
					// pair.
					j = 100;
				}
			}
			
			
			// advance tileX1 in the proper direction sequence
			tileX1 = MapMain.Instance.pathing.GetTileAfterSequence(tileX1, sequence1);
			nextTileInDirectionX1 = tileX1;
			
			// advance tileX2 in the proper direction sequence
			tileX2 = MapMain.Instance.pathing.GetTileAfterSequence(tileX2, sequence2);
			nextTileInDirectionX2 = tileX2;
			
			// shrink line length per additional line
			fillLength -= 2;
		}
		
		
		
		// return tile
		if (closestTileInList != null)
		{
			return closestTileInList;
		}
		
		return null;
	}
	
	private bool IsPainted(GameObject tile)
	{
		// Requires a TileMain component; a tile counts as painted when flagged in either move
		// range or skill range.
		TileMain tileMain = tile.GetComponent<TileMain> ();
		return tileMain.isInMoveRange || tileMain.isInSkillRange;
	}

	
	
	// ACTION
	////////////
	
	public void PerformCursorAction(Action action)
	{
		// don't perform action if it's not our (user's) turn
		if (PlayerManager.Instance != null && !PlayerManager.Instance.IsUsersTurn())
		{
			Debug.Log("Not Your Turn!");
			
		    return;
		}

		// With no PlayerManager instance the turn check above is skipped. Elevation, accessory and
		// tile-type actions each step by one, forward or back.
		switch (action)
		{
			case Action.RaiseTile:
				MapMain.Instance.ChangeTileElevationAtCursor (1);
				break;
			
			case Action.LowerTile:
				MapMain.Instance.ChangeTileElevationAtCursor (-1);
				break;
			
			case Action.ClickTile:
				MapMain.Instance.HandleClickedTile (MapMain.Instance.GetCurrentTileForUnit (gameObject));
				break;
				
			case Action.Deselect:
				MapMain.Instance.HandleDeselect ();
				break;
				
			case Action.CycleUnitsForward:
				CycleUnitsForward();
				break;
			
			case Action.CycleUnitsBackward:
				CycleUnitsBackward();
				break;
				
			case Action.StopCycling:
				StopCycling();
				break;
			
			case Action.SwitchAccessoryForward:
				MapMain.Instance.SwitchAccessoryAtCursorBy (1);
				break;
				
			case Action.SwitchAccessoryBack:
				MapMain.Instance.SwitchAccessoryAtCursorBy (-1);
				break;
				
			case Action.SwitchTileTypeForward:
				MapMain.Instance.SwitchTileTypeAtCursorBy (1);
				break;
				
			case Action.SwitchTileTypeBack:
				MapMain.Instance.SwitchTileTypeAtCursorBy (-1);
				break;				

			default:
				break;
		}
		
		MapMain.Instance.DisplayInfoAtCursor();
	}
	
	private void CycleUnitsForward()
	{
		// Sorting works on a copy, so MapMain.units keeps its order; an empty list leaves the
		// index and the cursor unchanged.
		List<GameObject> SortedUnits = new List<GameObject>(MapMain.Instance.units);
		
		if (SortedUnits.Count <= 0)
		{
			return;
		}
		
		SortedUnits = SortedBasedOnDistance(SortedUnits, PlayerManager.Instance.Players[0].Units[0]);
		// Wraps with modulo: with 3 units, index 2 becomes 0; decrementing below in the backward
		// case wraps to the last unit.
		unitCycleIndex = (unitCycleIndex + 1) % SortedUnits.Count;
		
		CycleToUnit (SortedUnits[unitCycleIndex]);
	}
	
	private void CycleUnitsBackward()
	{
		List<GameObject> SortedUnits = new List<GameObject>(MapMain.Instance.units);
		
		if (SortedUnits.Count <= 0)
		{
			return;
		}
		
		SortedUnits = SortedBasedOnDistance(SortedUnits, PlayerManager.Instance.Players[0].Units[0]);
		unitCycleIndex = unitCycleIndex - 1;
		
		if (unitCycleIndex < 0)
		{
			unitCycleIndex = SortedUnits.Count - 1;
		}
		
		CycleToUnit (SortedUnits[unitCycleIndex]);
	}
	
	private void StopCycling()
	{
		// Only when the cursor's grid index differs from that unit's does cycling reset to index 0
		// and jump back.
		GameObject ourUnit = PlayerManager.Instance.Players[0].Units[0];
		
		if (ourUnit.GetComponent<UnitMain>().GetIndex() != GetComponent<UnitMain>().GetIndex())
		{
			unitCycleIndex = 0;
			CycleToUnit(ourUnit);
		}
	}
	
	private void CycleToUnit(GameObject unit)
	{
		UnitMain unitMain = unit.GetComponent<UnitMain>();
		
		CameraMain.Instance.MoveToIndex(unitMain.GetIndex());
		// Moves the cursor registered in MapMain, not necessarily this object.
		MapMain.Instance.cursor.GetComponent<UnitMain>().JumpToTile (unitMain.GetCurrentTile());
		
		if (unitCycleIndex == 0)
		{
		    UIMain.Instance.EnableActionsPanel(PlayerManager.Instance.Players[0].Units[0].GetComponent<UnitMain>());
		}
		else
		{
			UIMain.Instance.DisableActionsPanel();
		}
	}
	
	private List<GameObject> SortedBasedOnDistance (List<GameObject> units, GameObject groundZeroUnit)
	{
		// Sorts the passed list in place, nearest first by straight-line distance between grid
		// indices, and returns that same list.
		groundZeroIndex = groundZeroUnit.GetComponent<UnitMain>().GetIndex();

		units.Sort (CompareIndex);
		return units;
	}
	
	private static int CompareIndex (GameObject a, GameObject b)
	{
		return Vector2.Distance (a.GetComponent<UnitMain>().GetIndex(), groundZeroIndex).CompareTo (Vector2.Distance (b.GetComponent<UnitMain>().GetIndex(), groundZeroIndex));
	}
	
	
	
	// ANIMATION
	////////////
		
	public void StartIdleAnimation()
	{
		if (animator != null)
		{
			animator.SetTrigger ("Idle");
		}
	}
	
	/// <summary>
	/// Shares the Move trigger with StartMoveAnimation; a missing animator makes both no-ops.
	/// </summary>
	public void StartTileSelectAnimation()
	{
		if (animator != null)
		{
			animator.SetTrigger ("Move");
		}
	}

	private void StartMoveAnimation()
	{
		if (animator != null)
		{
			animator.SetTrigger ("Move");
		}
	}
}
