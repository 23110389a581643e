// Part of the start (the console host): the `look` screen, standing in for the renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Prints a text snapshot of the active scene to the console. When a map with a cursor exists, it
/// prints the map grid, the units and the turn state, then the visible menus, texts, images, input
/// fields, sliders and buttons.
/// </summary>
public static class Look {

	public static void Print () {
		Console.WriteLine ("scene " + Engine.ActiveScene);
		MapMain map = MapMain.Instance;
		if (map != null && map.cursor != null) {
			Map (map);
		}
		// The selected object is looked up once so each button line can be marked with it.
		GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
		List (Object.FindObjectsOfType<MenuFade> (), "menus", m => m.name);
		// Texts whose parent has a Button are left out, because the button line already shows the
		// button's name.
		List (Object.FindObjectsOfType<Text> ().Where (t => t.text != "" && !(t.transform.parent && t.transform.parent.GetComponent<Button> ())), "texts", t => t.name + " \"" + t.text + "\"");
		// Images with no sprite, and the Image behind a button, are skipped.
		List (Object.FindObjectsOfType<Image> ().Where (i => i.sprite != null && !i.GetComponent<Button> ()), "images", i => i.name + "=" + i.sprite.name);
		List (Object.FindObjectsOfType<InputField> (), "fields", f => f.name + "=\"" + f.text + "\"");
		List (Object.FindObjectsOfType<Slider> (), "sliders", s => s.name + "=" + s.value);
		// (off) marks a button that is not interactable itself or sits under a CanvasGroup that is
		// not interactable.
		List (Object.FindObjectsOfType<Button> (), "buttons", b => b.name + (Usable (b) ? "" : " (off)") + (b.gameObject == selected ? " [selected]" : ""));
	}

	// one row per z, highest first; a cell: elevation (. Empty, # Block), E Endzone, unit initial + HP, [ ] the cursor
	static void Map (MapMain map) {
		// The cursor is a UnitMain too; its model gives the cell that gets brackets.
		UnitModel cursor = map.cursor.GetComponent<UnitMain> ().unitModel;
		// Null slots in map.units are skipped.
		UnitMain[] units = map.units.Where (u => u != null).Select (u => u.GetComponent<UnitMain> ()).ToArray ();
		// z counts down, so the first printed row is the highest z.
		for (int z = map.GetLength () - 1; z >= 0; z--) {
			string row = "";
			for (int x = 0; x < map.GetWidth (); x++) {
				TileMain tile = map.GetTileAtIndex (new Vector2 (x, z)).GetComponent<TileMain> ();
				string type = tile.GetTileType ();
				// Example: an elevation 2 tile with an Endzone and a Sentry at 3 HP prints 2ES3,
				// or [2ES3] when the cursor is on it.
				string cell = type == "Empty" ? "." : type == "Block" ? "#" : tile.GetElevation ().ToString ();
				cell += tile.tileModel.Accessory == "Endzone" ? "E" : "";
				// Several units on one cell are appended one after another.
				foreach (UnitMain unit in units.Where (u => u.unitModel.PosX == x && u.unitModel.PosZ == z)) {
					cell += unit.unitModel.Type [0] + unit.GetHP ().ToString ();
				}
				// Each cell is padded to 8 characters so the columns line up, and trailing spaces
				// are trimmed from the row.
				row += (cursor.PosX == x && cursor.PosZ == z ? "[" + cell + "]" : " " + cell + " ").PadRight (8);
			}
			Console.WriteLine (row.TrimEnd ());
		}
		foreach (UnitMain unit in units) {
			Console.WriteLine (unit.unitModel.Type [0] + " " + unit.GetName () + " player " + unit.GetPlayerNumber () + " HP " + unit.GetHP () + "/" + unit.GetHPCap ());
		}
		PlayerManager players = PlayerManager.Instance;
		// Shows game over, the user's turn, or which AI player is acting.
		Console.WriteLine (players.gameOver ? "game over" : players.IsUsersTurn () ? "your turn" : "turn of player " + players.currentPlayerIndex);
	}

	static void List<T> (IEnumerable<T> items, string title, Func<T, string> describe) where T : Component {
		// A category with no shown items prints nothing.
		string[] shown = items.Where (Shown).Select (describe).ToArray ();
		if (shown.Length > 0) {
			Console.WriteLine (title + ": " + string.Join (", ", shown));
		}
	}

	// active, and no group around it faded out
	static bool Shown (Component c) {
		// A CanvasGroup at alpha 0 on the object or any ancestor counts as hidden, so a faded menu
		// group drops out of the listing.
		return c.gameObject.activeInHierarchy && NoGroup (c, g => g.alpha == 0);
	}

	public static bool Usable (Button button) {
		return button.interactable && NoGroup (button, g => !g.interactable);
	}

	// no CanvasGroup on c or above it for which `off` holds
	static bool NoGroup (Component c, Func<CanvasGroup, bool> off) {
		// Walks from c's own transform up to the root and checks each level.
		for (Transform t = c.transform; t != null; t = t.parent) {
			CanvasGroup group = t.GetComponent<CanvasGroup> ();
			if (group != null && off (group)) {
				return false;
			}
		}
		return true;
	}
}
