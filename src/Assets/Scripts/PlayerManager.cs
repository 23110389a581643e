/*
 * Holds the players and their units for a match and runs the turn cycle. The user, player 0, acts
 * until every unit reports done. A coroutine then walks each other player's units through their AI
 * in order, moving the camera to each, before handing the turn back. Units are registered through
 * AssignUnit, which creates players up to the unit's number. CheckWinCondition (a user unit on an
 * Endzone) and UnitDied end the match. gameOver blocks further turn passing and is checked between
 * AI units.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public static PlayerManager Instance { get; private set; }

	/// <summary>
	/// The list index is the player number; player 0 is the user.
	/// </summary>
	public List<Player> Players = new List<Player> ();
	public int currentPlayerIndex;
	public bool gameOver;

	/// <summary>
	/// True while PassTurn runs, so a done check during AI moves cannot start a second pass.
	/// </summary>
	private bool aiTurn;

	void Awake () {
		Instance = this;
	}

	public void Init () {
		// Stops any PassTurn still running from the previous match before the state is reset.
		StopAllCoroutines ();
		Players = new List<Player> ();
		currentPlayerIndex = 0;
		gameOver = false;
		aiTurn = false;
		// the main menu shows a just unlocked level only when it follows that win
		VolatileOptions.JustUnlockedMap = false;
	}

	public void AssignUnit (GameObject unit) {
		int number = unit.GetComponent <UnitMain> ().GetPlayerNumber ();
		// Fills gaps: if a unit of player 2 arrives first, players 0, 1 and 2 are created, and
		// only player 0 is user-controlled.
		while (Players.Count <= number) {
			Player player = new Player ();
			player.Type = Players.Count == 0 ? Player.ControlType.Player : Player.ControlType.AI;
			player.Units = new List<GameObject> ();
			Players.Add (player);
		}
		Players [number].AddUnit (unit);
	}

	public void StartGame () {
		PrepareUsersUnits ();
	}

	public bool IsUsersTurn () {
		return currentPlayerIndex == 0 && !gameOver;
	}

	public int GetPlayerNumberForTile (GameObject tile) {
		GameObject unit = MapMain.Instance.GetUnitOnTile (tile);
		// An empty tile counts as belonging to the current player.
		return unit != null ? unit.GetComponent <UnitMain> ().GetPlayerNumber () : currentPlayerIndex;
	}

	public List<GameObject> GetUnitsNotOwnedByPlayer (int playerNumber) {
		List<GameObject> units = new List<GameObject> ();
		for (int i = 0; i < Players.Count; i++) {
			if (i != playerNumber) {
				units.AddRange (Players [i].Units);
			}
		}
		return units;
	}

	public void CheckEndTurnCondition () {
		if (gameOver || aiTurn) {
			return;
		}
		// Returns while any unit is not done; when all are done, or the player has no units, the
		// turn passes.
		foreach (GameObject unit in Players [currentPlayerIndex].Units) {
			if (!unit.GetComponent <UnitMain> ().IsDone ()) {
				return;
			}
		}
		StartCoroutine (PassTurn ());
	}

	private IEnumerator PassTurn () {
		aiTurn = true;
		TidyUp (Players [0]);
		for (currentPlayerIndex = 1; currentPlayerIndex < Players.Count; currentPlayerIndex++) {
			Player player = Players [currentPlayerIndex];
			// Iterates a copy because units can die and be removed during the AI moves; the
			// Contains check skips any that were removed before their turn.
			foreach (GameObject unit in player.Units.ToArray ()) {
				if (gameOver) {
					yield break;
				}
				if (player.Units.Contains (unit)) {
					UnitMain unitMain = unit.GetComponent <UnitMain> ();
					CameraMain.Instance.MoveToIndex (unitMain.GetIndex ());
					// Waits for each unit's whole action before the next unit starts.
					yield return StartCoroutine (unitMain.ActAutonomously ());
				}
			}
			// TidyUp runs for player 0 at the start of the pass and for each AI player after its
			// units have moved.
			TidyUp (player);
		}
		currentPlayerIndex = 0;
		aiTurn = false;
		if (gameOver) {
			yield break;
		}
		PrepareUsersUnits ();
		// Player 0 still has its first unit at this point: any death of a user unit sets gameOver
		// through UnitDied, and the coroutine exits above when gameOver is set.
		UnitMain orion = Players [0].Units [0].GetComponent <UnitMain> ();
		MapMain.Instance.cursor.GetComponent <UnitMain> ().JumpToTile (orion.GetCurrentTile ());
		CameraMain.Instance.MoveToIndex (orion.GetIndex ());
		MapMain.Instance.DisplayInfoAtCursor ();
		// Advances the tutorial one step for each user turn that comes back.
		TutorialManager.PlayerTurnStarted ();
	}

	private void TidyUp (Player player) {
		foreach (GameObject unit in player.Units) {
			unit.GetComponent <UnitMain> ().TidyUpAfterTurn ();
		}
	}

	private void PrepareUsersUnits () {
		foreach (GameObject unit in Players [0].Units) {
			unit.GetComponent <UnitMain> ().PrepareForNewTurn ();
		}
	}

	public void CheckWinCondition () {
		if (gameOver) {
			return;
		}
		foreach (GameObject unit in Players [0].Units) {
			UnitMain unitMain = unit.GetComponent <UnitMain> ();
			// One user unit standing on an Endzone accessory is enough to win.
			if (unitMain.GetCurrentTile ().GetComponent <TileMain> ().tileModel.Accessory == "Endzone") {
				Win (unitMain);
				return;
			}
		}
	}

	private void Win (UnitMain unit) {
		string mapName = VolatileOptions.MapName;
		// Demo runs record nothing and never load the Ending scene.
		if (!VolatileOptions.IsDemo) {
			// JustUnlockedMap is set only on the first completion, checked before AddCompletedMap
			// stores the name.
			if (Array.IndexOf (SaveDataManager.GetCompletedMaps (), mapName) < 0) {
				VolatileOptions.JustUnlockedMap = true;
			}
			SaveDataManager.AddCompletedMap (mapName);
			AchievementManager.HandleMapCompleted (mapName);
			// Full HP at the moment of winning counts as no damage taken.
			if (unit.GetHP () == unit.GetHPCap ()) {
				SaveDataManager.AddNoDamageTakenMap (mapName);
				AchievementManager.HandleMapCompletedNoDamageTaken (mapName);
			}
		}
		// Clearing the last entry of LevelManager.Levels loads the Ending scene instead of the
		// victory menu.
		if (!VolatileOptions.IsDemo && mapName == LevelManager.Levels [LevelManager.Levels.Length - 1]) {
			gameOver = true;
			Application.LoadLevel ("Ending");
		} else {
			EndGame (true);
		}
	}

	public void UnitDied (GameObject unit) {
		int number = unit.GetComponent <UnitMain> ().GetPlayerNumber ();
		// Remove returns false for a unit that is not listed, so a second report of the same death
		// does nothing.
		if (!Players [number].Units.Remove (unit)) {
			return;
		}
		// The unit is also dropped from MapMain's unit array before it is destroyed.
		MapMain.Instance.units = Array.FindAll (MapMain.Instance.units, u => u != unit);
		Destroy (unit);
		// Losing any user unit ends the match in defeat.
		if (number == 0 && !gameOver) {
			EndGame (false);
		}
	}

	private void EndGame (bool victory) {
		gameOver = true;
		MapMain.Instance.cursor.GetComponent <CursorInput> ().SetInputEnabled (false);
		UIMain.Instance.ShowGameOver (victory);
	}
}
