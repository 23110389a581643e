/*
 * Plays each job end to end through the built scenes, starting from GameTest's fresh engine and
 * empty save folder. Input goes through Keys, one line of keys, clicks or typing handed to
 * Program.Execute, and time goes through Engine.Run or Engine.Frame. Menu and selection changes
 * are asserted straight after Keys, while moves, enemy turns, falling tiles and scene loads are
 * given seconds of Engine.Run first. Every test ends with NoExceptions, so any exception logged on
 * the way fails it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// One test per job, played through the scenes the start builds, with keys and clicks as a player would.
public class JobTests : GameTest {

	/// <summary>
	/// Reads the label of the scene object with that name, for checking what the panels show.
	/// </summary>
	static string Text (string name) { return GameObject.Find (name).GetComponent<Text> ().text; }
	/// <summary>
	/// The selected object is what Action1, the e key, clicks through InControlInputModule, so
	/// asserting it shows where the next e would land.
	/// </summary>
	static GameObject Selected { get { return EventSystem.current.currentSelectedGameObject; } }
	/// <summary>
	/// Goes off while a panel or menu holds the keys and comes back on at the user's turn, as the
	/// pause and selection tests check.
	/// </summary>
	static bool CursorInputOn { get { return Map.cursor.GetComponent<CursorInput> ().GetInputEnabled (); } }

	// Orion from (0,0) to (3,0), Done; next turn up to (3,3) (the Endzone on Tutorial1 and Epilogue)
	static void WalkToEndzone () {
		// e selects Orion, e picks Move, d d d aims three tiles right and e confirms; the run lets
		// the walk finish before the turn ends.
		Keys ("e e d d d e");
		Engine.Run (1f);
		// s then e ends the turn with Done; on the next turn e e picks Orion and Move again and w
		// w w aims three tiles up, to (3,3).
		Keys ("s e e e w w w e");
		Engine.Run (1f);
	}

	[Fact]
	public void MainMenuStartScreenAndLevelSelect () {
		// One won map is enough to unlock Terrarium2 while Terrarium3 stays locked.
		SaveDataManager.AddCompletedMap ("Tutorial1");
		Load ("MainMenu", 4f);
		// GameTest leaves HasSeenStartScreen false, so the menu opens on the start screen and e
		// dismisses it.
		Assert.True (StartScreen.Instance.IsVisible ());
		Keys ("e");
		Engine.Run (2f);
		Assert.False (StartScreen.Instance.IsVisible ());
		Assert.True (GameObject.Find ("Terrarium2").GetComponent<Button> ().interactable);
		Assert.False (GameObject.Find ("Terrarium3").GetComponent<Button> ().interactable);
		Keys ("d e"); // from Range, the last level won, right wraps past the locked levels to Tutorial1
		Assert.Equal ("Tutorial1", VolatileOptions.MapName);
		Assert.NotEqual ("MainMenu", Engine.ActiveScene);
		NoExceptions ();
	}

	[Fact]
	public void SettingsMenu () {
		// Skips the start screen so the first keys reach the main menu's buttons.
		VolatileOptions.HasSeenStartScreen = true;
		Load ("MainMenu", 3f);
		Keys ("click SettingsButton");
		Keys ("s");
		// One s lowers the volume to 0.9 and the value is already in PlayerPrefs with no save step
		// between.
		Assert.Equal (0.9f, PlayerPrefs.GetFloat ("volume"), 3);
		Keys ("d e");
		// The Credits submenu is an instantiated copy, hence the (Clone) suffix on its name.
		Assert.Equal ("Credits(Clone)", global::SettingsMenu.Instance.submenu.name);
		Keys ("q");
		Engine.Run (1f);
		// == null, not Assert.Null: a destroyed object only compares equal to null through the
		// engine's own operator.
		Assert.True (global::SettingsMenu.Instance.submenu == null);
		// Clearing the log means the sign-in message checked next can only come from this click.
		Engine.Messages.Clear ();
		Keys ("click SignInOutButton");
		// GameTest leaves Social unauthenticated, so sign-in fails and the Achievements button
		// stays hidden.
		Assert.True (Logged ("GPGS unable to authenticate player."));
		Assert.False (global::SettingsMenu.Instance.AchievementsButton.gameObject.activeSelf);
		Keys ("escape"); // closes the settings; the menu then asks before quitting
		Assert.False (global::SettingsMenu.IsVisible ());
		Assert.NotNull (MainMenu.Instance.submenu.GetComponent<ConfirmDialog> ());
		Assert.False (Engine.QuitRequested);
		Keys ("d e");
		// Quitting is only recorded in Engine.QuitRequested, so the test carries on after it.
		Assert.True (Engine.QuitRequested);
		NoExceptions ();

		// Engine.Reset alone leaves the persistent path as it was, so the fresh MainMenu must read
		// the 0.9 stored above and apply it to AudioListener.
		Engine.Reset ();
		Load ("MainMenu");
		Assert.Equal (0.9f, AudioListener.volume, 3);
		NoExceptions ();
	}

	[Fact]
	public void LoadingScreenReachesMainGame () {
		VolatileOptions.MapName = "Range";
		// Zero seconds means Load runs only its single frame, so the Loading scene is still the
		// active one.
		Load ("Loading", 0f);
		Assert.Equal ("Loading", Engine.ActiveScene);
		Engine.Run (4f);
		Assert.Equal ("MainGame", Engine.ActiveScene);
		// Map.units holds every unit, Orion's included (Tutorial1 has only him), so index 1 is
		// Range's Sentry, proving the chosen map reached MainGame.
		Assert.Equal ("Sentry", Map.units [1].GetComponent<UnitMain> ().unitModel.Type);
		Assert.False (Object.FindObjectOfType<TutorialPanel> (true).gameObject.activeSelf); // no tutorial on Range
		NoExceptions ();
	}

	[Fact]
	public void LevelLoads () {
		Play ("Tutorial1");
		// Tutorial1 is 4 by 4, so 16 tiles.
		Assert.Equal (16, GameObject.FindGameObjectsWithTag ("Tile").Length);
		// Elevation 2 sits at twice ElevPerStep in world height.
		Assert.Equal (2 * TileMain.ElevPerStep, Tile (2, 2).transform.position.y);
		Assert.Equal ("Endzone", Tile (3, 3).tileModel.Accessory);
		Assert.Single (Map.units);
		Assert.Equal (Vector2.zero, Map.cursor.GetComponent<UnitMain> ().GetIndex ());
		Assert.True (Players.IsUsersTurn ());
		Assert.True (CursorInputOn);
		Assert.Equal ("7/7", Text ("PersistentHP"));
		Assert.Equal ("HELP ORION REACH THE GLOWING ENDZONE.", Text ("TutorialLine1"));
		NoExceptions ();
	}

	[Fact]
	public void SelectingOrionShowsTheActionsPanel () {
		Play ("Tutorial1");
		Keys ("e");
		Button[] buttons = UIMain.Instance.actionButtons;
		Assert.Same (Orion.gameObject, Map.selectedUnit);
		Assert.True (UIMain.Instance.actionsPanel.activeSelf);
		// The buttons run Move, Primary, Secondary, Done; Secondary has no charge on the first
		// turn, so only it is off.
		Assert.Equal (new[] { true, true, false, true }, buttons.Select (b => b.interactable));
		Assert.Same (buttons [0].gameObject, Selected);
		// With the panel up the cursor stops taking input, so s and e go to the buttons.
		Assert.False (CursorInputOn);
		Keys ("s s"); // Primary, then past the uncharged Secondary to Done
		Assert.Same (buttons [3].gameObject, Selected);
		NoExceptions ();
	}

	[Fact]
	public void Moving () {
		Play ("Tutorial1");
		Keys ("e e d d d e");
		Engine.Run (1f);
		Assert.Equal (new Vector2 (3, 0), Orion.GetIndex ());
		// Index 3 lands at world x 3: one world unit per tile.
		Assert.Equal (3f, Orion.transform.position.x, 3);
		Assert.Same (Tile (3, 0).gameObject, Orion.GetCurrentTile ());
		// Move is spent for this turn, yet the turn stays the user's until Done.
		Assert.False (UIMain.Instance.actionButtons [0].interactable);
		Assert.True (Players.IsUsersTurn ());
		NoExceptions ();
	}

	[Fact]
	public void LoweringATileSpendsChargeByDistance () {
		Play ("Tutorial1");
		Keys ("e s s e"); // Done: the next turn brings a second charge
		Assert.Equal (2, Orion.PrimarySkill.charge);
		Keys ("e s e q"); // aim, then back to the actions panel
		Assert.True (UIMain.Instance.actionsPanel.activeSelf);
		Keys ("s e e"); // aim again and fire at Orion's own tile
		Assert.True (Logged ("Tile is not in range!"));
		Keys ("w d e"); // (1,1), two tiles away
		Engine.Run (5f); // the tile falls to the death pit before the skill is over
		// (1,1) is 1 + 1 = 2 tiles from Orion at (0,0), so lowering it spends both charges, 2 down
		// to 0.
		Assert.Equal (0, Orion.PrimarySkill.charge);
		Assert.All (UIMain.Instance.persistentUnitPanel.PrimaryCharge.ChargeLevels, l => Assert.Equal (0f, l.color.a)); // the panel follows the spent charge
		Assert.Equal ("Empty", Tile (1, 1).GetTileType ());
		// The neighbour (0,1) is untouched: only the aimed tile falls.
		Assert.Equal ("Tile", Tile (0, 1).GetTileType ());
		NoExceptions ();
	}

	[Fact]
	public void RaisingABridge () {
		Play ("RaisePath");
		Keys ("e e w e s e"); // up to the gap's edge, Done
		// On the next turn Secondary has a charge: e selects Orion, s s reaches Secondary and e e
		// aims and fires.
		Keys ("e s s e e");
		Engine.Run (4f);
		Assert.Equal ("Tile", Tile (2, 2).GetTileType ());
		Assert.Equal (1, Tile (2, 2).GetElevation ());
		Assert.Equal (TileMain.ElevPerStep, Tile (2, 2).transform.position.y, 3);
		// The raise fills one tile; (1,2) stays a gap.
		Assert.Equal ("Empty", Tile (1, 2).GetTileType ());
		Assert.Equal (0, Orion.SecondarySkill.charge);
		// The panel's charge text follows the spent charge.
		Assert.Equal ("0", Text ("SecondaryChargeText"));
		Assert.Empty (GameObject.FindGameObjectsWithTag ("HoloTile"));
		NoExceptions ();
	}

	// on Classic, from Orion at (0,0): the Walker (2,1), the Chaser (1,4), the Sentry (3,3), the Patroller (4,2)
	[Fact]
	public void CyclingUnitsAndMovingTheCamera () {
		Play ("Classic");
		Transform camera = Camera.main.transform;
		Vector3 atOrion = camera.position;
		UnitMain cursor = Map.cursor.GetComponent<UnitMain> ();
		Keys ("e r"); // with the actions panel open, R goes to the nearest unit
		Engine.Run (1f);
		Assert.Equal (new Vector2 (2, 1), cursor.GetIndex ());
		// The camera moves by the cursor's offset from Orion: index (2,1) becomes world (2,0,1),
		// the second index on z.
		Assert.True (Vector3.Distance (atOrion + new Vector3 (2, 0, 1), camera.position) < 0.001f);
		Assert.False (UIMain.Instance.actionsPanel.activeSelf);
		// From the Walker, r r goes on two units in the order listed above and f steps back one,
		// to the Chaser at (1,4).
		Keys ("r r f");
		Assert.Equal (new Vector2 (1, 4), cursor.GetIndex ());
		Keys ("q"); // back to Orion, with his actions
		Engine.Run (1f);
		Assert.Equal (Vector2.zero, cursor.GetIndex ());
		Assert.True (UIMain.Instance.actionsPanel.activeSelf);
		Assert.True (Vector3.Distance (atOrion, camera.position) < 0.001f);
		Hold (KeyCode.UpArrow, 2f); // screen up, kept over the 6×6 map
		// The far corner of a 6×6 map is index (5,5), so the camera stops 5 along x and z from
		// where it was over Orion.
		Assert.True (Vector3.Distance (atOrion + new Vector3 (5, 0, 5), camera.position) < 0.001f);
		Hold (KeyCode.Y, 1f);
		// Y narrows the view to 3 and H widens it to 10; exact values after whole seconds held
		// show these are the zoom's ends.
		Assert.Equal (3f, Camera.main.orthographicSize);
		Hold (KeyCode.H, 3f);
		Assert.Equal (10f, Camera.main.orthographicSize);
		NoExceptions ();
	}

	/// <summary>
	/// The key stays down across Engine.Run so per-frame input sees it held, then is released so
	/// later keys start clean.
	/// </summary>
	static void Hold (KeyCode key, float seconds) {
		Input.SetKey (key, true);
		Engine.Run (seconds);
		Input.SetKey (key, false);
	}

	[Fact]
	public void DebugTools () {
		Load ("Debug", 3.5f);
		Keys ("e q w uparrow");
		// e, q, w and the up arrow reach the debug input logger as Action1, Action2, DPadUp and
		// RightStickY.
		Assert.True (Logged ("Action1 pressed") && Logged ("Action2 pressed") && Logged ("DPadUp pressed") && Logged ("RightStickY pressed"));
		Image flash = UIMain.Instance.flashImage;
		// Steps one frame at a time until the flash shows, with at most 150 frames so a shot that
		// never lands can't loop forever.
		for (int frame = 0; frame < 150 && flash.color.a == 0; frame++) {
			Engine.Frame ();
		}
		Assert.True (flash.color.a > 0); // ProjectileTest's shot hit Orion
		Assert.Equal (Orion.transform.position, Object.FindObjectOfType<Projectile> ().transform.position);
		NoExceptions ();
	}

	[Fact]
	public void EnemyTurn () {
		Play ("Range");
		Keys ("e e d d e"); // (2,0): in the Sentry's range
		Engine.Run (1f);
		// Still 7 after the move: damage only comes once s e ends the turn and the Sentry acts.
		Assert.Equal (7, Orion.GetHP ());
		Keys ("s e");
		Engine.Run (3f);
		Assert.Equal (6, Orion.GetHP ());
		Assert.Equal ("6/7", Text ("PersistentHP"));
		Assert.True (Players.IsUsersTurn ());
		// The new user turn gives Orion his move back.
		Assert.True (Orion.CanMove ());
		NoExceptions ();
	}

	[Fact]
	public void Victory () {
		Play ("Tutorial1");
		WalkToEndzone ();
		Assert.Equal ("PICK MOVE WITH W OR S, PRESS E,", Text ("TutorialLine1"));
		Assert.True (Players.gameOver);
		Assert.Same (UIMain.Instance.gameOverMenu.continueButton.gameObject, Selected);
		Assert.Equal (new[] { "Tutorial1" }, SaveDataManager.GetCompletedMaps ());
		// No HP was lost on the way, so Tutorial1 also lands in the no-damage list.
		Assert.Equal (new[] { "Tutorial1" }, SaveDataManager.GetNoDamageTakenMaps ());
		Keys ("a e"); // main menu: the next level is unlocked
		Engine.Run (1f);
		Assert.Equal ("MainMenu", Engine.ActiveScene);
		Assert.True (GameObject.Find ("Terrarium2").GetComponent<Button> ().interactable);
		Assert.False (VolatileOptions.JustUnlockedMap);
		NoExceptions ();
	}

	[Fact]
	public void ContinuingAfterAWinLeavesTheMenuOnTheLevelPlayed () {
		Play ("Tutorial1");
		WalkToEndzone ();
		Keys ("e"); // Continue: Range
		Engine.Run (5f);
		Assert.Equal ("Range", VolatileOptions.MapName);
		Keys ("escape a e d e"); // pause, Main Menu, Yes
		Engine.Run (1f);
		Assert.Equal ("MainMenu", Engine.ActiveScene);
		Assert.Equal ("Range", MainMenu.Instance.MapPreview.sprite.name); // not the locked RaisePath
		NoExceptions ();
	}

	[Fact]
	public void Defeat () {
		string maps = CopyData ();
		// Writing a map needs CopyData's temp copy; every <HP>7</HP> in Range becomes 1, Orion's
		// among them, so the Sentry's one-point shot from EnemyTurn kills him.
		File.WriteAllText (Path.Combine (maps, "Weak.xml"), File.ReadAllText (Path.Combine (maps, "Range.xml")).Replace ("<HP>7</HP>", "<HP>1</HP>"));
		Play ("Weak");
		Keys ("e e d d e");
		Engine.Run (1f);
		Keys ("s e");
		Engine.Run (3f);
		Assert.True (Players.gameOver);
		Assert.Empty (Players.Players [0].Units);
		// Orion is gone from the user's units, leaving the Sentry as the map's only unit.
		Assert.Single (Map.units);
		GameOverMenu menu = UIMain.Instance.gameOverMenu;
		Assert.Same (menu.restartButton.gameObject, Selected);
		// A defeat offers no Continue, so Restart is selected.
		Assert.False (menu.continueButton.gameObject.activeSelf);
		Assert.Empty (SaveDataManager.GetCompletedMaps ());
		Keys ("e");
		Engine.Run (4f);
		// e clicks Restart: Weak reloads with Orion back at its 1 HP.
		Assert.Equal (1, Orion.GetHP ());
		Assert.True (Players.IsUsersTurn ());
		NoExceptions ();
	}

	[Fact]
	public void PauseMenu () {
		Play ("Tutorial1");
		Keys ("escape");
		Assert.True (global::PauseMenu.IsVisible ());
		Assert.False (CursorInputOn);
		Keys ("q");
		Assert.False (global::PauseMenu.IsVisible ());
		Assert.True (CursorInputOn);
		// The old MapMain is kept to show that Restart builds a new one.
		MapMain before = Map;
		Keys ("escape d e"); // Restart asks first
		// While the confirm dialog is up the pause buttons are off and no reload has started.
		Assert.False (global::PauseMenu.Instance.buttonsEnabled);
		Assert.Equal ("MainGame", Engine.ActiveScene);
		Keys ("d e");
		Engine.Run (4f);
		// A destroyed object only equals null through the engine's operator, so == is used here
		// too.
		Assert.True (before == null);
		Assert.True (Players.IsUsersTurn ());
		NoExceptions ();
	}

	[Fact]
	public void DemoMode () {
		Load ("DemoStart");
		Assert.True (VolatileOptions.IsDemo);
		Keys ("e");
		Engine.Run (4f);
		Assert.Equal ("IGFTutorial1", VolatileOptions.MapName);
		Assert.NotNull (Map.cursor);
		// Each p, given four seconds to load the next map, moves the demo on; three lead from
		// IGFTutorial1 to IGFChaser.
		Keys ("p");
		Engine.Run (4f);
		Keys ("p");
		Engine.Run (4f);
		Keys ("p");
		Engine.Run (4f);
		Assert.Equal ("IGFChaser", VolatileOptions.MapName);
		Keys ("escape d e"); // the pause menu's Skip after the last level ends the demo
		Assert.Equal ("DemoEnd", Engine.ActiveScene);
		Keys ("e");
		Assert.Equal ("DemoStart", Engine.ActiveScene);
		// Ending the demo puts DemoIndex back to -1, the value GameTest starts from.
		Assert.Equal (-1, DemoManager.DemoIndex);
		NoExceptions ();
	}

	[Fact]
	public void EditorMenu () {
		// This test writes maps, so it works on CopyData's temp copy.
		string maps = CopyData ();
		Load ("EditorMenu");
		Keys ("click NewButton");
		// New refuses an empty name before any file is written.
		Assert.True (Logged ("Map name cannot be empty!"));
		Keys ("type MapName Tiny");
		Keys ("type MapWidth 3");
		Keys ("type MapLength 2");
		Keys ("click NewButton");
		MapModel made = MapModel.LoadFromText (File.ReadAllText (Path.Combine (maps, "Tiny.xml")));
		// A 3 by 2 map has 3 × 2 = 6 tiles.
		Assert.Equal (6, made.TileModels.Length);
		// A new map starts with Orion as its first unit.
		Assert.Equal ("Orion", made.UnitModels [0].Type);
		Keys ("type MapName Nope");
		Keys ("click OpenButton");
		Assert.True (Logged ("No map exists with that name!"));
		Assert.Equal ("EditorMenu", Engine.ActiveScene);
		Keys ("type MapName Tiny");
		Keys ("click OpenButton");
		Engine.Run (1f);
		Assert.Equal ("MapEditor", Engine.ActiveScene);
		Assert.Equal (3, Map.GetWidth ());
		NoExceptions ();
	}

	[Fact]
	public void MapEditor () {
		string maps = CopyData ();
		// Saving later writes newMap.xml into the copied maps folder.
		VolatileOptions.MapName = "newMap";
		Load ("MapEditor", 2f);
		// The editor cursor starts on (0,0) at elevation 1; y raises it to 2.
		Keys ("y");
		Assert.Equal (2, Tile (0, 0).GetElevation ());
		Keys ("h h h"); // an editor tile stops at 1, it never falls
		Assert.Equal (1, Tile (0, 0).GetElevation ());
		Assert.Equal ("Tile", Tile (0, 0).GetTileType ());
		Keys ("t");
		Assert.Equal ("Block", Tile (0, 0).GetTileType ());
		// r puts the Endzone on (0,0), then d moves on to (1,0) and y raises it.
		Keys ("r d y");
		Keys ("click SaveButton");
		MapModel saved = MapModel.LoadFromText (File.ReadAllText (Path.Combine (maps, "newMap.xml")));
		Assert.Equal ("Block", saved.TileModels [0].Type);
		Assert.Equal ("Endzone", saved.TileModels [0].Accessory);
		Assert.Equal (2, saved.TileModels [4].Elevation);
		// A fixed seed makes the randomized heights the same on every run.
		Random.InitState (3);
		Keys ("click RandomizeButton");
		int[] heights = GameObject.FindGameObjectsWithTag ("Tile").Select (t => t.GetComponent<TileMain> ().GetElevation ()).ToArray ();
		Assert.All (heights, h => Assert.InRange (h, 1, 3));
		Assert.True (heights.Count (h => h > 1) > 1); // not only (1,0)
		NoExceptions ();
	}

	[Fact]
	public void WinningTheLastLevelPlaysTheEndingThenTheMainMenu () {
		VolatileOptions.HasSeenStartScreen = true;
		Play ("Epilogue");
		WalkToEndzone ();
		// Winning Epilogue switches to Ending within WalkToEndzone's own run.
		Assert.Equal ("Ending", Engine.ActiveScene);
		Engine.Run (12f);
		// Twelve seconds bring the credits fully in, at alpha 1, before e leaves for MainMenu.
		Assert.Equal (1f, GameObject.Find ("Credits").GetComponent<CanvasGroup> ().alpha);
		Keys ("e");
		Engine.Run (4f);
		Assert.Equal ("MainMenu", Engine.ActiveScene);
		// The start screen shows again even though HasSeenStartScreen was set at the start of the
		// test.
		Assert.True (StartScreen.Instance.IsVisible ());
		NoExceptions ();
	}
}
