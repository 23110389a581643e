// Part of the start (the console host): every scene, built in code.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using InControl;

public static partial class Scenes {

	/// <summary>
	/// Each name here is what Application.LoadLevel is given. A name not registered here only logs
	/// a message and queues no load. The builders run at load time, not here.
	/// </summary>
	public static void Register () {
		SceneManager.Register ("MainMenu", BuildMainMenu);
		SceneManager.Register ("Loading", BuildLoading);
		SceneManager.Register ("MainGame", BuildMainGame);
		SceneManager.Register ("EditorMenu", BuildEditorMenu);
		SceneManager.Register ("MapEditor", BuildMapEditor);
		SceneManager.Register ("DemoStart", BuildDemoStart);
		SceneManager.Register ("DemoEnd", BuildDemoEnd);
		SceneManager.Register ("Ending", BuildEnding);
		SceneManager.Register ("Debug", BuildDebug);
	}

	// the camera (with CameraMain and CameraShake where a map is shown) and the EventSystem
	static Camera Basics (bool map) {
		// The MainCamera tag is what Camera.main looks up. Basics returns the camera so that a
		// scene such as Ending can keep a reference to it.
		Camera camera = Build.Add<Camera> ("Main Camera");
		camera.tag = "MainCamera";
		camera.orthographicSize = 5f;
		if (map) {
			// Only scenes that show a map get this offset position and the CameraMain and
			// CameraShake components.
			camera.transform.position = new Vector3 (-10, 10, -10);
			camera.gameObject.AddComponent<CameraMain> ();
			camera.gameObject.AddComponent<CameraShake> ();
		}
		GameObject events = Build.Object ("EventSystem");
		events.AddComponent<EventSystem> ();
		// InControlInputModule lets the Action1 control click the selected Button. The input
		// manager processes modules only on enabled components of active objects.
		events.AddComponent<InControlInputModule> ();
		return camera;
	}

	static Transform Canvas () {
		// The canvas is a bare named object, and each scene parents its UI under it.
		return Build.Object ("Canvas").transform;
	}

	// kept across loads; a second copy destroys itself
	static void Music () {
		BackgroundMusic music = Build.Add<BackgroundMusic> ("BackgroundMusic");
		music.AudioSource = music.gameObject.AddComponent<AudioSource> ();
		// The as cast gives a null clip when nothing of type AudioClip is found under that path.
		music.AudioSource.clip = Resources.Load ("Music/CPTTheme_BlackWhite") as AudioClip;
		SoundSystem sound = Build.Add<SoundSystem> ("SoundSystem");
		// SoundSystem holds its four AudioSources as child objects, each named after the field it
		// fills.
		sound.ButtonSound = Build.Add<AudioSource> ("ButtonSound", sound.transform);
		sound.ButtonHighlightSound = Build.Add<AudioSource> ("ButtonHighlightSound", sound.transform);
		sound.TutorialLineSound = Build.Add<AudioSource> ("TutorialLineSound", sound.transform);
		sound.UnitHitSound = Build.Add<AudioSource> ("UnitHitSound", sound.transform);
	}

	static void BuildMainMenu () {
		Basics (false);
		Music ();
		Build.Add<GPGSManager> ("GPGSManager");
		Build.Add<DemoToggle> ("DemoToggle").IsDemoMode = false;
		Transform canvas = Canvas ();

		MainMenu menu = Build.Add<MainMenu> ("MainMenu", canvas);
		// Prefabs fields are read when this builder runs, so Prefabs.Register must have filled
		// them by then. Setup calls it before the first load.
		menu.SettingsMenuPrefab = Prefabs.SettingsMenu;
		menu.ConfirmationDialogPrefab = Prefabs.ConfirmDialog;
		Transform preview = Build.Object ("Preview", menu.transform).transform;
		menu.MapPreview = Build.Image ("MapPreview", preview);
		menu.MapPreview.sprite = Prefabs.Art ("NoPreview");
		PreviewRing ring = Build.Add<PreviewRing> ("PreviewRing", preview);
		ring.Ring = ring.gameObject.AddComponent<Image> ();
		menu.NewlyUnlockedLevelCover = Build.Add<CanvasGroup> ("NewlyUnlockedLevelCover", preview);
		menu.NewlyUnlockedLevelCover.alpha = 0f;

		Transform set = Build.Add<TerrariumSet> ("TerrariumSet", menu.transform).transform;
		// Seven items of three globes give levels 1 to 21. Item i holds levels 3i+1 to 3i+3, so
		// TerrariumMenuItem3 (i = 2) holds Terrarium7, Terrarium8 and Terrarium9.
		menu.Terrariums = new TerrariumMenuItem [7];
		for (int i = 0; i < 7; i++) {
			TerrariumMenuItem item = menu.Terrariums [i] = Build.Add<TerrariumMenuItem> ("TerrariumMenuItem" + (i + 1), set);
			item.mainMenu = menu;
			item.Globes = new GameObject[] {
				Globe (3 * i + 1, item, t => t.Terrarium1Pressed ()),
				Globe (3 * i + 2, item, t => t.Terrarium2Pressed ()),
				Globe (3 * i + 3, item, t => t.Terrarium3Pressed ())
			};
		}
		// Build.Button ties the click to the given method on menu. The console's click command
		// finds these buttons by the names given here.
		Build.Button ("StartButton", menu.transform, menu, m => m.StartLevelPressed ());
		Build.Button ("SettingsButton", menu.transform, menu, m => m.SettingsPressed ());

		StartScreen start = Build.Add<StartScreen> ("StartScreen", canvas);
		start.StartScreenGroup = start.gameObject.AddComponent<CanvasGroup> ();
		// The title group is a child of the canvas, not of StartScreen, so it sits outside
		// StartScreenContents.
		start.TitleGroup = Build.Add<CanvasGroup> ("Title", canvas);
		Build.Text ("TitleText", start.TitleGroup.transform, "TileDrop");
		start.StartScreenContents = Build.Add<CanvasGroup> ("StartScreenContents", start.transform);
		Transform contents = start.StartScreenContents.transform;
		start.OrionAnimator = Build.Add<Animator> ("Orion", contents);
		Build.Add<Oscillate> ("Cloud", contents).deltaPosition = new Vector3 (1, 0, 0);
		BlinkImage blink = Build.Add<BlinkImage> ("BlinkImage", contents);
		blink.image = blink.gameObject.AddComponent<Image> ();
		Build.Text ("PressStart", blink.transform, "Press E");
		// Typing "click StartScreenButton" in the console calls StartPressed on the StartScreen.
		Build.Button ("StartScreenButton", contents, start, s => s.StartPressed ());
	}

	// a level globe: button and Terrarium with its selection ring
	static GameObject Globe (int level, TerrariumMenuItem item, Action<TerrariumMenuItem> pressed) {
		Button button = Build.Button ("Terrarium" + level, item.transform, item, pressed);
		// The Terrarium component sits on the button's own object, with its SelectedRing image as
		// a child.
		button.gameObject.AddComponent<Terrarium> ().SelectedRing = Build.Image ("SelectedRing", button.transform);
		return button.gameObject;
	}

	static void BuildLoading () {
		Basics (false);
		Build.Add<Loading> ("Loading");
		LoadingIndicator indicator = Build.Add<LoadingIndicator> ("LoadingIndicator", Canvas ());
		// This makes eight bubble images, named Bubble0 to Bubble7, under the indicator.
		indicator.bubbles = new Image [8];
		for (int i = 0; i < indicator.bubbles.Length; i++) {
			indicator.bubbles [i] = Build.Image ("Bubble" + i, indicator.transform);
		}
	}

	// "Map" tagged Map: MapMain, Pathing, PlayerManager
	static GameObject Map (GameObject cursor, GameObject tile) {
		GameObject map = Build.Object ("Map");
		map.tag = "Map";
		// MapMain gets its Pathing and PlayerManager from this same object. The cursor and tile
		// blueprints passed in are what set game and editor maps apart, while the holo tile is
		// shared.
		MapMain main = map.AddComponent<MapMain> ();
		main.cursorBlueprint = cursor;
		main.tileBlueprint = tile;
		main.holoTileBlueprint = Prefabs.HoloTile;
		main.pathing = map.AddComponent<Pathing> ();
		main.playerManager = map.AddComponent<PlayerManager> ();
		return map;
	}

	static void BuildMainGame () {
		Basics (true);
		// The loader is added after Map has set up MapMain and its references.
		Map (Prefabs.Cursor, Prefabs.Tile).AddComponent<MapLoader> ();
		BuildGameUI ();
	}

	static void BuildDebug () {
		// Debug is the main game scene plus an InputTest object and a ProjectileTarget.
		BuildMainGame ();
		Build.Add<InputTest> ("InputTest");
		Build.Add<ProjectileTarget> ("ProjectileTest");
	}

	static void BuildEditorMenu () {
		Basics (false);
		EditorMenu menu = Build.Add<EditorMenu> ("EditorMenu", Canvas ());
		// These names are what the console's type command searches for, e.g. "type MapWidth 12".
		menu.mapNameInput = Build.Add<InputField> ("MapName", menu.transform);
		menu.mapWidthInput = Build.Add<InputField> ("MapWidth", menu.transform);
		menu.mapLengthInput = Build.Add<InputField> ("MapLength", menu.transform);
		Build.Button ("OpenButton", menu.transform, menu, m => m.OpenMap ());
		Build.Button ("NewButton", menu.transform, menu, m => m.NewMap ());
	}

	static void BuildMapEditor () {
		Basics (true);
		// This is the same map setup as the game, but with the editor cursor and tile prefabs and
		// EditorMapLoader.
		Map (Prefabs.EditorCursor, Prefabs.EditorTile).AddComponent<EditorMapLoader> ();
		MapEditorMain editor = Build.Add<MapEditorMain> ("MapEditorMain", Canvas ());
		editor.mapNameText = Build.Text ("MapNameText", editor.transform);
		Build.Button ("SaveButton", editor.transform, editor, e => e.SaveMap ());
		Build.Button ("QuitButton", editor.transform, editor, e => e.Quit ());
		Build.Button ("RandomizeButton", editor.transform, editor, e => e.RandomizeElevation ());
		Build.Button ("EnvironmentButton", editor.transform, editor, e => e.ToggleEnvironment ());
	}

	static void BuildDemoStart () {
		Basics (false);
		Music ();
		DemoStart demo = Build.Add<DemoStart> ("DemoStart", Canvas ());
		demo.canvasGroup = demo.gameObject.AddComponent<CanvasGroup> ();
		demo.OrionAnimator = Build.Add<Animator> ("Orion", demo.transform);
		demo.OrionAnimator.gameObject.AddComponent<BobImage> ();
		Build.Text ("DemoText", demo.transform, "TileDrop demo: press E");
		Build.Button ("StartButton", demo.transform, demo, d => d.StartDemo ());
	}

	static void BuildDemoEnd () {
		Basics (false);
		DemoEnd demo = Build.Add<DemoEnd> ("DemoEnd", Canvas ());
		Build.Text ("DemoEndText", demo.transform, "Thanks for playing! Press E");
		Build.Button ("RestartButton", demo.transform, demo, d => d.RestartDemo ());
	}

	static void BuildEnding () {
		// Ending makes no Music call. Its camera comes from Basics and is stored on the Ending
		// component.
		Ending ending = Build.Add<Ending> ("Ending");
		ending.MainCamera = Basics (false);
		ending.LowerTileSound = ending.gameObject.AddComponent<AudioSource> ();
		ending.Tile = Build.Object ("Tile");
		ending.Tile.AddComponent<BoxCollider> ();
		// The tile gets a collider and a kinematic Rigidbody, so physics forces do not move it.
		ending.Tile.AddComponent<Rigidbody> ().isKinematic = true;
		EndingBeamDown beam = Build.Add<EndingBeamDown> ("BeamDown");
		beam.spriteRenderer = Build.Add<SpriteRenderer> ("Beam", beam.transform);
		ending.BeamDown = beam.gameObject;
		ending.BeamDown.SetActive (false);
		Blink star = Build.Add<Blink> ("Star");
		star.sprite = star.gameObject.AddComponent<SpriteRenderer> ();
		ending.Credits = Build.Add<CanvasGroup> ("Credits", Canvas ());
		Build.Text ("CreditsText", ending.Credits.transform, "TileDrop. Thanks for playing!");
	}
}

// Debug scene: ProjectileTest fires at its own object, so it goes onto the user's unit once the map is loaded
public class ProjectileTarget : MonoBehaviour {

	void Update () {
		// Update runs each frame until the map's cursor exists, which is taken here as the map
		// having loaded. It then adds a ProjectileTest to the first unit of the first player and
		// disables itself, so this happens once.
		if (MapMain.Instance.cursor == null) {
			return;
		}
		PlayerManager.Instance.Players [0].Units [0].AddComponent<ProjectileTest> ().projectile = Prefabs.Projectile;
		enabled = false;
	}
}
