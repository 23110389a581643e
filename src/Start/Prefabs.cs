// Part of the start (the console host): menu, cursor, unit and effect prefabs and the blank art the scripts load, built in code.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs {

	/// <summary>
	/// Filled by Menus, Units and RegisterGameUI; some prefabs hold references to others, so the
	/// build order in Register matters.
	/// </summary>
	public static GameObject ConfirmDialog, Controls, SettingsMenu, Credits, Cursor, EditorCursor, Projectile;
	/// <summary>
	/// Each name gets a music clip registered under Music/CPTTheme_ followed by the name.
	/// </summary>
	static string[] Tilesets = { "Default", "Green", "Teal", "BlackWhite" };

	/// <summary>
	/// Menus is built before RegisterGameUI because the pause menu takes the ConfirmDialog and
	/// Controls prefabs.
	/// </summary>
	public static void Register () {
		Engine.BuildAssets (Menus);
		RegisterTiles ();
		RegisterGameUI ();
		Engine.BuildAssets (Units);
		foreach (string theme in Tilesets)
			Resources.Register ("Music/CPTTheme_" + theme, new AudioClip { name = theme });
		foreach (string level in LevelManager.Levels)
			Resources.Register ("MapPreviews/" + level + "Preview", Art (level));
	}

	public static Sprite Art (string name) {
		// A sprite with only its name set, which is enough for code that reads sprite names, such
		// as Look.
		return new Sprite { name = name };
	}

	// a menu: background image and MenuFade on the root, its contents under "Group"
	static GameObject Menu (string name, out Transform group) {
		// The root carries the Image that MenuFade uses as Background, and Group is a child
		// CanvasGroup, so fading it hides all contents; Look treats a group at alpha 0 as not
		// shown.
		GameObject root = Build.Object (name);
		MenuFade fade = root.AddComponent<MenuFade> ();
		fade.Background = root.AddComponent<Image> ();
		fade.Group = Build.Add<CanvasGroup> ("Group", root.transform);
		group = fade.Group.transform;
		return root;
	}

	static void Menus () {
		Transform group;
		ConfirmDialog = Menu ("ConfirmDialog", out group);
		global::ConfirmDialog dialog = ConfirmDialog.AddComponent<global::ConfirmDialog> ();
		dialog.TitleImage = Build.Image ("Title", group);
		dialog.TitleGlowImage = Build.Image ("TitleGlow", group);
		// Each text and its glow share one sprite.
		dialog.RestartText = dialog.RestartTextGlow = Art ("Restart?");
		dialog.MainMenuText = dialog.MainMenuTextGlow = Art ("Main menu?");
		dialog.QuitText = dialog.QuitTextGlow = Art ("Quit?");
		dialog.NoButton = Build.Button ("NoButton", group, dialog, d => d.NoPressed ());
		dialog.YesButton = Build.Button ("YesButton", group, dialog, d => d.YesPressed ());

		Controls = Menu ("Controls", out group);
		Build.Text ("ControlsText", group, "W A S D cursor, E confirm, Q back, arrows camera, H/Y zoom, Escape pause");

		Credits = Menu ("Credits", out group);
		global::Credits credits = Credits.AddComponent<global::Credits> ();
		Build.Text ("CreditsText", group, "TileDrop");
		Build.Button ("CloseButton", group, credits, c => c.CloseMenuPressed ());

		SettingsMenu = Menu ("SettingsMenu", out group);
		global::SettingsMenu settings = SettingsMenu.AddComponent<global::SettingsMenu> ();
		// SettingsMenu reuses the ConfirmDialog and Credits prefabs, which is why those are built
		// earlier in this method.
		settings.ConfirmationDialogPrefab = ConfirmDialog;
		settings.CreditsPrefab = Credits;
		settings.VolumeControl = Build.Object ("VolumeControl", group);
		settings.VolumeSlider = Build.Add<Slider> ("VolumeSlider", settings.VolumeControl.transform);
		settings.CreditsButton = Build.Button ("CreditsButton", group, settings, s => s.CreditsPressed ());
		settings.QuitButton = Build.Button ("QuitButton", group, settings, s => s.QuitGamePressed ());
		settings.AchievementsButton = Build.Button ("AchievementsButton", group, settings, s => s.AchievementsPressed ());
		settings.SignInOutButton = Build.Button ("SignInOutButton", group, settings, s => s.SignInOutPressed ());
		settings.SignInSprite = Art ("SignIn");
		settings.SignOutSprite = Art ("SignOut");
		Build.Button ("CloseButton", group, settings, s => s.CloseMenuPressed ());
	}

	static void Units () {
		GameObject afterImage = Effect<AfterImage> ("AfterImage", (a, s) => a.spriteRenderer = s);
		AutoDestroy autoDestroy = afterImage.AddComponent<AutoDestroy> ();
		autoDestroy.Delay = 2f;
		autoDestroy.DoNotDestroyOnLoad = false;
		GameObject beamUp = Effect<BeamUp> ("BeamUp", (b, s) => b.spriteRenderer = s);
		GameObject beamDown = Effect<BeamDown> ("BeamDown", (b, s) => b.spriteRenderer = s);
		// Projectile has no sprite field to wire, so its callback is empty; the sprite child is
		// still added.
		Projectile = Effect<Projectile> ("Projectile", (p, s) => { });
		// The projectile needs the after-image prefab, so AfterImage is built first.
		Projectile.GetComponent<Projectile> ().afterImagePrefab = afterImage;

		// The game cursor gets CursorInput and the editor cursor gets CursorEditorInput; otherwise
		// both get the same parts.
		Cursor = CursorPrefab ("Cursor", false);
		EditorCursor = CursorPrefab ("EditorCursor", true);

		// Orion moves 4 tiles, lowers tiles with its primary skill and raises bridges with its
		// secondary, whose maxCharge is 2.
		UnitMain orion = Unit ("Orion", 4);
		SkillLowerTile lower = orion.gameObject.AddComponent<SkillLowerTile> ();
		lower.beamUp = beamUp;
		lower.beamDown = beamDown;
		SkillRaiseBridge bridge = orion.gameObject.AddComponent<SkillRaiseBridge> ();
		bridge.beamUp = beamUp;
		bridge.maxCharge = 2;
		Skills (orion, lower, bridge);

		// The arguments are movement range, then firing range: a Sentry does not move and fires at
		// range 2.
		Enemy<AISentry> ("Sentry", 0, 2);
		Enemy<AIChaser> ("Chaser", 2, 1);
		Enemy<AIPatroller> ("Patroller", 2, 1);
		Enemy<AIRandomWalk> ("Walker", 2, 1);
	}

	// an effect: the script on the root, its sprite on a child
	static GameObject Effect<T> (string name, Action<T, SpriteRenderer> wire) where T : MonoBehaviour {
		T effect = Build.Add<T> (name);
		// The sprite sits on a child named Sprite and is handed to wire, so each effect type
		// stores it in its own field.
		wire (effect, Build.Add<SpriteRenderer> ("Sprite", effect.transform));
		return effect.gameObject;
	}

	static GameObject CursorPrefab (string name, bool editor) {
		GameObject cursor = Build.Object (name);
		UnitMain unit = cursor.AddComponent<UnitMain> ();
		// The cursor gets one plain Skill in both slots, because Skills falls back to the primary
		// when the secondary is null.
		Skills (unit, cursor.AddComponent<Skill> (), null);
		CursorMain main = cursor.AddComponent<CursorMain> ();
		main.isEditorCursor = editor;
		main.animator = cursor.AddComponent<Animator> ();
		// CursorMain and UnitMain share one AudioSource.
		main.audioSource = unit.audioSource = cursor.AddComponent<AudioSource> ();
		if (editor) {
			cursor.AddComponent<CursorEditorInput> ().cursorMain = main;
		} else {
			cursor.AddComponent<CursorInput> ().cursorMain = main;
		}
		CursorSegments segments = cursor.AddComponent<CursorSegments> ();
		// Four segment children, each with its own sprite and animator.
		segments.Segments = new GameObject [4];
		for (int i = 0; i < 4; i++) {
			segments.Segments [i] = Build.Add<SpriteRenderer> ("Segment" + i, cursor.transform).gameObject;
			segments.Segments [i].AddComponent<Animator> ();
		}
		return cursor;
	}

	static UnitMain Unit (string type, int movementRange) {
		UnitMain unit = Build.Add<UnitMain> (type);
		unit.movementRange = movementRange;
		unit.audioSource = unit.gameObject.AddComponent<AudioSource> ();
		// The default unit box is raised half a unit, so the collider spans y 0 to 1 above the
		// unit's origin.
		unit.gameObject.AddComponent<BoxCollider> ().center = new Vector3 (0, 0.5f, 0);
		unit.gameObject.AddComponent<Animator> ();
		Build.Add<SpriteRenderer> ("Sprite", unit.transform).gameObject.AddComponent<Billboard> ();
		// Registered under Units/ plus its type name, for example Units/Orion.
		Resources.Register ("Units/" + type, unit.gameObject);
		return unit;
	}

	static void Skills (UnitMain unit, Skill primary, Skill secondary) {
		unit.PrimarySkill = primary;
		// With no secondary, the primary fills both slots, and the next line then sets unitMain on
		// the same object twice.
		unit.SecondarySkill = secondary ?? primary;
		// Chained assignment runs right to left: unit.SecondarySkill.unitMain gets unit, then
		// primary.unitMain gets it too.
		primary.unitMain = unit.SecondarySkill.unitMain = unit;
	}

	// an enemy: its AI, and plain skills whose primary range is the firing range
	static void Enemy<T> (string type, int movementRange, int firingRange) where T : AI {
		UnitMain unit = Unit (type, movementRange);
		// Two separate plain Skills, so setting the primary's range below leaves the secondary
		// unchanged.
		Skills (unit, unit.gameObject.AddComponent<Skill> (), unit.gameObject.AddComponent<Skill> ());
		unit.PrimarySkill.range = firingRange;
		T ai = unit.gameObject.AddComponent<T> ();
		ai.unit = unit;
		ai.projectilePrefab = Projectile;
		// The AI holds the unit and the unit holds the AI, so each can reach the other.
		unit.AIModule = ai;
	}
}
