/*
 * Builds and runs a tile-map scene from a MapModel. Load stores the model and starts LoadMap,
 * which switches music, clears old children and resets players. It then preloads tileset assets
 * and unit prefabs, creates the environment, tiles, units and cursor, and starts the tutorial and
 * the game. The tiles grid and units array are shared state that the lookup, painting, elevation
 * and input methods read. Click and touch handlers move through selectedUnit: selecting a unit,
 * aiming a move or skill, then cancelling or deselecting. RecreateMapFromCurrentComponents copies
 * the live tile and unit models back into the MapModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapMain : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so whichever MapMain awoke last is the one other code reaches.
	/// </summary>
	public static MapMain Instance { get; private set; }

	public PlayerManager playerManager;

	public Pathing pathing;

	private MapModel mapModel;
	/// <summary>
	/// Unit prefab cache keyed by unit type, filled in PreloadResources and never cleared, so types
	/// loaded for one map are reused by later loads.
	/// </summary>
	private Dictionary<String, GameObject> unitBlueprints = new Dictionary<String, GameObject> ();

	/// <summary>
	/// Tile materials keyed by tile type, reloaded from the current tileset on every load and
	/// overwriting earlier entries.
	/// </summary>
	[HideInInspector]
	public Dictionary <String, Material> tileMaterials = new Dictionary <String, Material> ();

	private GameObject environmentBlueprint;
	public GameObject cursorBlueprint;
	public GameObject tileBlueprint;
	public GameObject holoTileBlueprint;

	[HideInInspector]
	public GameObject environment;
	[HideInInspector]
	public GameObject cursor;
	[HideInInspector]
	public GameObject selectedUnit;
	[HideInInspector]
	public GameObject[] units;

	[HideInInspector]
	public Sprite tileShadowSprite;

	/// <summary>
	/// Indexed [PosX, PosZ] and sized Width by Length in RenderMap; a cell stays null if no
	/// TileModel names that position.
	/// </summary>
	private GameObject[,] tiles;
	/// <summary>
	/// Time.time of the most recent TileDidFall, read by WaitForTilePropagationToEnd.
	/// </summary>
	private float lastFallenTileTimestamp;

	void Awake () {
		Instance = this;
	}

	public void Load (MapModel newMapModel) {
		mapModel = newMapModel;
		StartCoroutine (LoadMap ());
	}

	private IEnumerator LoadMap () {

		// start music theme over, since this is called more than once
		if (BackgroundMusic.Instance != null) {
			yield return StartCoroutine (BackgroundMusic.Instance.SwitchToTheme (mapModel.Tileset));
		}
			
		// Destroy is deferred to the end of the frame, so the old children still exist while
		// playerManager.Init runs.
		ClearMap ();
		playerManager.Init ();

		// RenderMap creates the cursor, so it must finish before DisplayInfoAtCursor and the
		// CursorInput block below use it.
		yield return StartCoroutine (RenderMap ());

		TutorialManager.StartTutorial (mapModel.Tutorial);
		if (UIMain.Instance != null) {
			UIMain.Instance.FadeIn ();
			// Requires player 0 to own at least one unit, which AddUnit registers through
			// AssignUnit.
			UIMain.Instance.SetPersistentUnit (playerManager.Players [0].Units [0]);
		}
		DisplayInfoAtCursor ();

		// With a CursorInput present, input stays off for 2 seconds before StartGame and 1 second
		// after it.
		if (cursor.GetComponent<CursorInput> () != null) {
			cursor.GetComponent<CursorInput> ().SetInputEnabled (false);

			yield return new WaitForSeconds (2f);
			playerManager.StartGame ();
			yield return new WaitForSeconds (1f);

			cursor.GetComponent<CursorInput> ().SetInputEnabled (true);
		}
	}

	private void ClearMap () {
		foreach (Transform child in transform) {
			Destroy (child.gameObject);
		}
	}

	private IEnumerator RenderMap () {

		// Preloading comes first because AddEnvironment and AddUnit instantiate the blueprints it
		// fills.
		yield return StartCoroutine (PreloadResources ());

		AddEnvironment ();
		// generating tiles and units should come after generating
		// the environment, because we want to show the loading
		// screen while generating (which is part of the environment)
		yield return null;

		CameraMain.Instance.mapModel = mapModel;
		CameraMain.Instance.FocusAtIndex (mapModel.CameraX, mapModel.CameraZ);

		// Tiles are placed by their PosX and PosZ, not by their order in TileModels.
		tiles = new GameObject [mapModel.Width, mapModel.Length];
		units = new GameObject [mapModel.UnitModels.Length];

		for (int i = 0; i < mapModel.TileModels.Length; i++) {
			TileModel tileModel = mapModel.TileModels [i];
			tiles [tileModel.PosX, tileModel.PosZ] = AddTile (tileModel);
			// Yields on i = 0, 10, 20…, so 100 tiles spread over 10 frames.
			if (i % 10 == 0) {
				yield return null;
			}
		}

		for (int i = 0; i < mapModel.UnitModels.Length; i++) {
			UnitModel unitModel = mapModel.UnitModels [i];
			// The tile under the unit must already exist, and units[i] stays aligned with
			// UnitModels[i], which RecreateMapFromCurrentComponents depends on.
			units [i] = AddUnit (tiles [unitModel.PosX, unitModel.PosZ].GetComponent <TileMain> ().tileModel, unitModel);
			yield return null;
		}

		// The cursor starts on the first unit of player 0.
		UnitModel startingUnit = playerManager.Players [0].Units[0].GetComponent <UnitMain> ().unitModel;
		cursor = AddCursor (startingUnit.PosX, startingUnit.PosZ);
	}

	private IEnumerator PreloadResources () {
		// Builds paths like Tilesets/<Tileset>/Materials/<type>; a missing or non-Material asset
		// is stored as null because of the as cast.
		foreach (String type in TileModel.TileTypes) {
			String path = "Tilesets/" + mapModel.Tileset;
			path += "/Materials/" + type;
			tileMaterials[type] = Resources.Load (path, typeof (Material)) as Material;
		}

		String tileShadowImagePath = "Tilesets/" + mapModel.Tileset + "/TileShadow";
		tileShadowSprite = Resources.Load (tileShadowImagePath, typeof (Sprite)) as Sprite;

		String environmentPath = "Tilesets/" + mapModel.Tileset + "/Environment";
		ResourceRequest request = Resources.LoadAsync<GameObject> (environmentPath);
		// Yielding the ResourceRequest suspends until the async load completes.
		yield return request;
		environmentBlueprint = request.asset as GameObject;

		for (int i = 0; i < mapModel.UnitModels.Length; i++) {
			UnitModel unitModel = mapModel.UnitModels [i];
			// Each unit type is loaded once, so duplicate types in UnitModels cost nothing extra.
			if (!unitBlueprints.ContainsKey (unitModel.Type)) {
				String path = "Units/" + unitModel.Type;
				request = Resources.LoadAsync<GameObject> (path);
				yield return request;
				unitBlueprints.Add (unitModel.Type, request.asset as GameObject);
			}
		}

		yield return null;
	}

	public void AddEnvironment () {
		// Centred on the map: Width 10 and Length 6 place it at (5, 0, 3).
		environment = Instantiate (environmentBlueprint,
			new Vector3 (mapModel.Width / 2f, 0, mapModel.Length / 2f),			
			Quaternion.identity) as GameObject;
	}

	public GameObject AddTile (TileModel tileModel) {
		// Height is Elevation times TileMain.ElevPerStep. X and Z are nudged by 0.0001 times the
		// other coordinate, so tile (3, 2) sits at x 2.9998, z 1.9997.
		GameObject tile = Instantiate (tileBlueprint,
			new Vector3 (tileModel.PosX - 0.0001f * tileModel.PosZ, tileModel.Elevation * TileMain.ElevPerStep, tileModel.PosZ - 0.0001f * tileModel.PosX),
			Quaternion.identity) as GameObject;
		tile.transform.parent = transform;
		TileMain tileMain = tile.GetComponent <TileMain> ();
		tileMain.tileModel = tileModel;
		tileMain.mapTileset = mapModel.Tileset;
		tileMain.Init ();
		return tile;
	}

	public GameObject AddHoloTile (GameObject tile) {
		TileModel newTileModel = tile.GetComponent <TileMain> ().tileModel;
		// Uses the same nudge as AddTile but at height 0. It is not parented under the map, so
		// ClearMap does not remove it; RemoveHoloTiles finds holo tiles by the HoloTile tag.
		GameObject holoTile = Instantiate (holoTileBlueprint,
			new Vector3 (newTileModel.PosX - 0.0001f * newTileModel.PosZ, 0, newTileModel.PosZ - 0.0001f * newTileModel.PosX), 
			Quaternion.identity) as GameObject;
		holoTile.GetComponent <TileMain> ().tileModel = newTileModel;
		return holoTile;
	}

	public int GetWidth () {
		return mapModel.Width;
	}

	public int GetLength () {
		return mapModel.Length;
	}

	public void SetTileAtIndex (GameObject tile, Vector2 index) {
		// The index must lie inside the grid; the float components are truncated toward zero by
		// the int casts.
		tiles [(int)index.x, (int)index.y] = tile;
	}

	public GameObject GetTileAtIndex (Vector2 index) {
		// Out-of-range indices return null. With Width 8, x = 8 or x = -0.5 gives null, while x =
		// 7.9 passes and truncates to column 7.
		if (index.x < 0 || index.x > mapModel.Width - 1) {
			return null;
		} else if (index.y < 0 || index.y > mapModel.Length - 1) {
			return null;
		}
		return tiles [(int)index.x, (int)index.y];				
	}

	public GameObject GetTileAtCursor () {
		// The cursor tracks its grid position in a UnitModel on its UnitMain.
		UnitModel cursorModel = cursor.GetComponent <UnitMain> ().unitModel;
		return tiles [cursorModel.PosX, cursorModel.PosZ];
	}

	public GameObject GetUnitOnTile (GameObject tile) {
		// Linear scan that returns the first unit whose current tile is this exact object.
		for (int i = 0; i < units.Length; i++) {
			if (units [i].GetComponent <UnitMain> ().GetCurrentTile () == tile) {
				return units [i];
			}
		}
		return null;
	}

	public GameObject GetUnitAtIndex (Vector2 index) {
		GameObject tile = GetTileAtIndex (index);
		return GetUnitOnTile (tile);
	}

	public GameObject GetCurrentTileForUnit (UnitModel unitModel) {
		return tiles [unitModel.PosX, unitModel.PosZ];
	}

	public GameObject GetCurrentTileForUnit (GameObject go) {
		UnitModel unitModel = go.GetComponent <UnitMain> ().unitModel;
		return GetCurrentTileForUnit (unitModel);
	}
		
	/// <summary>
	/// The unit is placed at ground height on the tile's x and z, then registered with its player
	/// through AssignUnit.
	/// </summary>
	public GameObject AddUnit (TileModel tileModel, UnitModel unitModel) {
		GameObject unit = Instantiate (unitBlueprints [unitModel.Type],
			new Vector3 (tileModel.PosX, 0, tileModel.PosZ), Quaternion.identity) as GameObject;
		unit.transform.parent = transform;
		UnitMain unitMain = unit.GetComponent <UnitMain> ();
		unitMain.unitModel = unitModel;
		unitMain.SetCurrentTile (GetTileAtIndex (new Vector2 (unitModel.PosX, unitModel.PosZ)));
		unitMain.Init ();
		playerManager.AssignUnit (unit);
		return unit;
	}

	public GameObject AddCursor (int cursorX, int cursorZ) {
		// The cursor gets its own UnitModel. It is not added to units or assigned to a player, and
		// Init is not called on it.
		UnitModel unitModel = new UnitModel ();
		unitModel.PosX = cursorX;
		unitModel.PosZ = cursorZ;
		GameObject newCursor = Instantiate (cursorBlueprint,
			new Vector3 (unitModel.PosX, 0, unitModel.PosZ), Quaternion.identity) as GameObject;
		newCursor.transform.parent = transform;
		UnitMain unitMain = newCursor.GetComponent <UnitMain> ();
		unitMain.unitModel = unitModel;
		unitMain.SetCurrentTile (GetTileAtIndex (new Vector2 (unitModel.PosX, unitModel.PosZ)));
		return newCursor;
	}

	/// <summary>
	/// With a unit selected, a click moves it while aiming a move, or fires its current skill while
	/// aiming one. Without a selection, it tries to select the unit on the tile and rejects units
	/// owned by another player or already done this turn.
	/// </summary>
	public void HandleClickedTile (GameObject tile) {
		if (selectedUnit != null) {
			UnitMain unitMain = selectedUnit.GetComponent <UnitMain> ();
			if (unitMain.isAimingMove) {
				// Passes the GameObject, so the overload that reads the tile's TileModel is used.
				AttemptToMoveSelectedUnitToTile (tile);
			} else if (unitMain.isAimingSkill && unitMain.currentSkill != null) {
				StartCoroutine (unitMain.currentSkill.Fire ());
			}
		} else {
			selectedUnit = GetUnitOnTile (tile);
			if (selectedUnit != null) {
				// cannot select enemy unit
				if (selectedUnit.GetComponent <UnitMain> ().GetPlayerNumber () 
					!= playerManager.currentPlayerIndex) {
					Debug.Log ("That unit isn't yours!");
					selectedUnit = null;						
				} else if (selectedUnit.GetComponent <UnitMain> ().IsDone ()) {
					Debug.Log ("Can't select, Unit is Done for this turn.");
					selectedUnit = null;
				} else {
					UnpaintTiles ();
					UnitMain unitMain = selectedUnit.GetComponent <UnitMain> ();
					unitMain.SetSelected (true);
					if (UIMain.Instance != null) {
						ShowActionsPanel ();
					}
				}
			}
		}
	}

	public void HandleTouchedTile (GameObject tile) {
		// Tile touches ignore the tile and act like touching water; HandleTouchedWater does not
		// read touchPosition.
		HandleTouchedWater (Vector2.zero);
	}											   

	public void HandleTouchedUnit (GameObject unit) {
		GameObject touchedTile = unit.GetComponent <UnitMain> ().GetCurrentTile ();
		// Moving the cursor first lets DisplayInfoAtCursor show the touched unit.
		cursor.GetComponent <UnitMain> ().JumpToTile (touchedTile);
		UnitMain selectedUnitMain = selectedUnit != null ? selectedUnit.GetComponent <UnitMain> () : null;
		if (selectedUnitMain != null && selectedUnitMain.isAimingSkill &&
			selectedUnitMain.currentSkill != null) {
			// allow user to cancel primary or secondary skills by touching the
			// touched unit
			selectedUnitMain.currentSkill.Cancel ();
		} else {
			DisplayInfoAtCursor ();
			HandleTouchedTile (touchedTile);
		}
	}

	public void HandleTouchedWater (Vector2 touchPosition) {
		UnitMain selectedUnitMain = selectedUnit != null ? selectedUnit.GetComponent <UnitMain> () : null;
		if (selectedUnitMain != null && 
			selectedUnitMain.currentSkill != null &&
			selectedUnitMain.isAimingSkill)
		{
			// allow user to cancel primary or secondary skills by touching water
			selectedUnitMain.currentSkill.Cancel ();
		} else {
			// HandleDeselect acts only while move options are painted; the cursor info refreshes
			// either way.
			HandleDeselect ();
			Instance.DisplayInfoAtCursor ();
		}
	}

	public void HandleTouchedHoloTile (GameObject tile) {
		HandleTouchedWater (Vector2.zero);
	}

	public void HandleDeselect () {
		// Backs out of move aiming to the actions panel while keeping the unit selected.
		if (HasMoveOptions ()) {
			UnpaintTiles ();
			ShowActionsPanel ();
			SetUnitCollidersEnabled (true);

			if (selectedUnit != null) {
				selectedUnit.GetComponent <UnitMain> ().isAimingMove = false;
				cursor.GetComponent <UnitMain> ().JumpToTile (selectedUnit.GetComponent <UnitMain> ().GetCurrentTile ());
			}

			CursorMain cursorMain = cursor.GetComponent <CursorMain> ();
			cursorMain.StartIdleAnimation ();

			UIMain.Instance.DisableDPadPanel ();
		}
	}

	public void ShowActionsPanel () {
		if (selectedUnit != null) {
			UIMain.Instance.EnableActionsPanel (selectedUnit.GetComponent <UnitMain> ());
			// Cursor input stays off while the actions panel is open; HideActionsPanel turns it
			// back on.
			cursor.GetComponent <CursorInput> ().SetInputEnabled (false);
		}
	}

	public void HideActionsPanel () {
		UIMain.Instance.DisableActionsPanel ();
		// some states disable the cursor input, like at end game
		if (!PlayerManager.Instance.gameOver) {
			cursor.GetComponent <CursorInput> ().SetInputEnabled (true);
		}
	}

	public void DeselectSelection () {
		DeselectSelectedUnit ();
		UnpaintTiles ();
		DisplayInfoAtCursor ();
		// switching control of colliders happens when we select a unit,
		// so we touch units, but not tiles, and turn off when we deselect,
		// because then we need to touch the tiles to see which ones are
		// highlighted for movement.
		SetUnitCollidersEnabled (true);
	}

	private void DeselectSelectedUnit () {
		if (selectedUnit != null) {
			selectedUnit.GetComponent <UnitMain> ().SetSelected (false);
		}
		selectedUnit = null;
		if (UIMain.Instance != null) {
			HideActionsPanel ();
		}
	}
		
	public void UnpaintTiles () {
		// Every grid cell must hold a tile here. Resetting pathing as well makes HasMoveOptions
		// false afterwards.
		for (int m = 0; m < mapModel.Width; m++) {
			for (int n = 0; n < mapModel.Length; n++) {
				tiles [m, n].GetComponent <TileMain> ().ClearRange ();
			}
		}
		pathing.ResetMoveOptions ();
	}

	public void RemoveHoloTiles () {
		GameObject[] holoTiles = GameObject.FindGameObjectsWithTag ("HoloTile");
		foreach (GameObject holoTile in holoTiles) {
			Destroy (holoTile);
		}
	}

	public bool HasMoveOptions () {
		return pathing.moveOptions.Count > 0;
	}

	public void DisplayInfoAtCursor () {
		UnitModel unitModel = cursor.GetComponent <UnitMain> ().unitModel;
		Vector2 index = new Vector2 (unitModel.PosX, unitModel.PosZ);
		// Only refreshes on player 0's turn, and only when no unit is selected or cursor input is
		// disabled.
		if (playerManager.currentPlayerIndex == 0) {
			if (selectedUnit == null || !cursor.GetComponent <CursorInput> ().GetInputEnabled ()) {
				GameObject unitAtIndex = GetUnitAtIndex (index);
				DisplayUnit (unitAtIndex);
				CursorMain cursorMain = cursor.GetComponent <CursorMain> ();
				cursorMain.StartIdleAnimation ();
				UnpaintTiles ();

				if (unitAtIndex != null) {
					unitAtIndex.GetComponent <UnitMain> ().DisplayDetailsOnMap ();
				}
			}
		}
	}

	private void DisplayUnitAtIndex (Vector2 index) {
		DisplayUnit (GetUnitAtIndex (index));
	}

	private void DisplayUnit (GameObject unit) {
		if (UIMain.Instance != null) {
			UIMain.Instance.DisplayUnitPanel (unit);
		}
	}

	public void AttemptToMoveSelectedUnitToTile (TileModel tileModel) {
		// Tiles outside the painted move options are ignored; moveOptions is keyed by TileModel
		// and holds the direction sequence to reach each tile.
		if (selectedUnit != null && pathing.moveOptions.ContainsKey (tileModel)) {
			List <Pathing.Direction> sequence = pathing.moveOptions [tileModel].Sequence;
			selectedUnit.GetComponent <UnitMain> ().MoveSequence (sequence);
			// Runs after MoveSequence starts, so selection, painting and the panel are cleared
			// while the unit walks.
			DeselectSelection ();
			UIMain.Instance.DisableDPadPanel ();
		}
	}

	public void AttemptToMoveSelectedUnitToTile (GameObject go) {
		AttemptToMoveSelectedUnitToTile (go.GetComponent <TileMain> ().tileModel);
	}

	public void RaisePaintedTiles () {
		ChangeElevationOfPaintedTiles (1);
	}

	public void LowerPaintedTiles () {
		ChangeElevationOfPaintedTiles (-1);
	}

	/// <summary>
	/// Only tiles flagged isInSkillRange change, by deltaElevation steps each (Raise passes 1,
	/// Lower passes -1), before the selection is cleared.
	/// </summary>
	public void ChangeElevationOfPaintedTiles (int deltaElevation) {
		for (int m = 0; m < mapModel.Width; m++) {
			for (int n = 0; n < mapModel.Length; n++) {
				if (tiles [m, n].GetComponent <TileMain> ().isInSkillRange) {
					ChangeTileElevation (tiles [m, n], deltaElevation);
				}
			}
		}
		UnpaintTiles ();
		DeselectSelection ();
	}

	public void MakeBridgeFromPaintedTiles (TileMain groundZero) {
		for (int m = 0; m < mapModel.Width; m++) {
			for (int n = 0; n < mapModel.Length; n++) {
				if (tiles [m, n].GetComponent <TileMain> ().isInSkillRange) {
					// Every tile in skill range is raised relative to groundZero.
					tiles [m, n].GetComponent <TileMain> ().RaiseForBridge (groundZero);
				}
			}
		}
		UnpaintTiles ();
		DeselectSelection ();
	}

	public void TileDidFall () {
		// Each fall pushes back the end that WaitForTilePropagationToEnd is waiting for.
		lastFallenTileTimestamp = Time.time;
		if (HasMoveOptions ()) {
			UnpaintTiles ();
		}
	}

	public void TileDidRise () {
		DisplayInfoAtCursor ();
	}

	public void StartMovingSelectedUnit () {
		// MovedThisTurn limits each unit to one move per turn.
		if (selectedUnit.GetComponent <UnitMain> ().MovedThisTurn) {
			Debug.Log ("Can't move twice in a turn!");
			return;
		}
		MoveCursorToSelectedUnit (false);
		DisplayUnit (null);
		HideActionsPanel ();
		UnpaintTiles ();
		// Unit colliders stay off while aiming, so touches reach the painted tiles.
		SetUnitCollidersEnabled (false);
		UnitMain unitMain = selectedUnit.GetComponent <UnitMain> ();
		unitMain.isAimingMove = true;
		// Fills pathing.moveOptions with tiles reachable within movementRange from the unit's
		// current tile.
		pathing.PaintMoveOptions (unitMain.GetCurrentTile (), unitMain.movementRange);
		CursorMain cursorMain = cursor.GetComponent <CursorMain> ();
		cursorMain.StartTileSelectAnimation ();
		UIMain.Instance.EnableDPadPanel ();
	}

	public void SelectedUnitUsePrimarySkill () {
		MoveCursorToSelectedUnit (false);
		DisplayUnit (null);
		selectedUnit.GetComponent <UnitMain> ().UsePrimarySkill ();
	}

	public void SelectedUnitUseSecondarySkill () {
		MoveCursorToSelectedUnit (false);
		DisplayUnit (null);
		selectedUnit.GetComponent <UnitMain> ().UseSecondarySkill ();
	}

	public void SetSelectedUnitDone () {
		selectedUnit.GetComponent <UnitMain> ().SetDone ();
		DeselectSelection ();
	}
		
	/*
	 * TIle Painting STuff
	 */

	public void ChangeTileElevationAtCursor (int deltaElevation) {
		GameObject tile = GetTileAtCursor ();
		if (tile != null) {
			ChangeTileElevation (tile, deltaElevation);
		}
	}

	public void ChangeTileElevation (GameObject tile, int deltaElevation) {
		tile.GetComponent <TileMain> ().ChangeElevation (deltaElevation);
	}

	public void SwitchAccessoryAtCursorBy (int deltaAcc) {
		GameObject tile = GetTileAtCursor ();
		if (tile != null) {
			tile.GetComponent <TileMain> ().SwitchAccessoryBy (deltaAcc);
		}
	}

	public void SwitchTileTypeAtCursorBy (int deltaType) {
		GameObject tile = GetTileAtCursor ();
		if (tile != null) {
			tile.GetComponent <TileMain> ().SwitchTileTypeBy (deltaType);
		}
	}

	public void MoveCursorToSelectedUnit () {
		MoveCursorToSelectedUnit (true);
	}

	public void MoveCursorToSelectedUnit (bool animated) {
		if (selectedUnit != null) {
			// The animated flag is passed through to JumpToTile.
			cursor.GetComponent <UnitMain> ().JumpToTile (selectedUnit.GetComponent <UnitMain> ().GetCurrentTile (), animated);
		}
	}
		
	public void SetUnitCollidersEnabled (bool enabled) {
		Debug.Log ("Turning unit colliders " + (enabled ? "on" : "off") + ".");
		for (int i = 0; i < units.Length; i++) {
			// Every unit must carry a BoxCollider.
			units [i].GetComponent <BoxCollider> ().enabled = enabled;
		}
	}

	public void RandomizeElevation () {
		for (int m = 0; m < mapModel.Width; m++) {
			for (int n = 0; n < mapModel.Length; n++) {
				TileMain tileMain = tiles [m, n].GetComponent <TileMain> ();
				// Only tiles above elevation 0 change. Random.Range(1, 11) returns 1 to 10: 1–7
				// become 1 (70%), 8–9 become 2 (20%), and 10 becomes 3 (10%).
				if (tileMain.GetElevation () > 0) {
					int rand = UnityEngine.Random.Range (1, 11);
					if (rand < 8) {
						rand = 1;
					} else if (rand < 10) {
						rand = 2;
					} else {
						rand = 3;
					}
					tileMain.UnsafeJumpToElevation (rand);
				}
			}
		}
	}

	/// <summary>
	/// Ends once a full second passes with no tile falling. If the last fall was at 5.2 and the
	/// check runs at 6.0, it waits 0.1 s and recurses, waiting another second; at 7.1 the check
	/// passes.
	/// </summary>
	public IEnumerator WaitForTilePropagationToEnd () {
		yield return new WaitForSeconds (1);
		if (Time.time > lastFallenTileTimestamp + 1) {
			// sequences with more than x falls end here
			Debug.Log("Tile Propagation Ended");
			yield return null;
		} else {
			yield return new WaitForSeconds (0.1f);
			yield return StartCoroutine (WaitForTilePropagationToEnd ());
		}
	}

	public MapModel RecreateMapFromCurrentComponents () {
		for (int m = 0; m < mapModel.Width; m++) {
			for (int n = 0; n < mapModel.Length; n++) {
				// Writes x-major order, so with Length 5 the tile at (2, 3) goes to slot 13;
				// TileModels must hold Width times Length entries.
				mapModel.TileModels [m * mapModel.Length + n] = tiles [m, n].GetComponent <TileMain> ().tileModel;
			}
		}

		for (int i = 0; i < mapModel.UnitModels.Length; i++) {
			// Relies on units[i] having been built from UnitModels[i] in RenderMap.
			mapModel.UnitModels [i] = 
				units [i].GetComponent <UnitMain> ().unitModel;
		}
		return mapModel;
	}
}
