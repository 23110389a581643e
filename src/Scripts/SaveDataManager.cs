/*
 * Keeps two lists of map names in PlayerPrefs, completed maps and maps won without damage. Each
 * list is one string with a comma after every name, such as "A,B,". Adding skips a name already
 * present and saves at once. Reading splits on commas and drops the empty entry after the last
 * comma.
 */
using System;
using UnityEngine;

public static class SaveDataManager {

	public static string[] GetCompletedMaps () {
		return GetMaps ("CompletedMaps");
	}

	public static string[] GetNoDamageTakenMaps () {
		return GetMaps ("NoDamageTakenMaps");
	}

	public static void AddCompletedMap (string mapName) {
		AddMap ("CompletedMaps", mapName);
	}

	public static void AddNoDamageTakenMap (string mapName) {
		AddMap ("NoDamageTakenMaps", mapName);
	}

	private static string[] GetMaps (string key) {
		return PlayerPrefs.GetString (key, "").Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}

	private static void AddMap (string key, string mapName) {
		if (Array.IndexOf (GetMaps (key), mapName) != -1) return;
		PlayerPrefs.SetString (key, PlayerPrefs.GetString (key, "") + mapName + ",");
		PlayerPrefs.Save ();
	}
}
