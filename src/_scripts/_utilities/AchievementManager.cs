/*
 * Unlocks level and all-levels achievements on Steam and through Unity's Social API. A map name
 * becomes an index by its position in LevelManager.Levels. Steam gets a 1-based number inside its
 * achievement name, while the Social tables are read at the 0-based index. Steam is reached only
 * when SteamManager.Initialized is true, but the Social reports are made either way. The
 * all-levels checks read the saved lists, so they count the current map only if it was saved
 * before the call.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour {

	public static void HandleMapCompleted(string mapName) {
		// Unlock achievement on steam
		if (SteamManager.Initialized) {
			// IndexOf gives -1 for an unknown map, so adding 1 yields 0 and the check below skips
			// it; the third entry in Levels (index 2) becomes "LEVEL_3_COMPLETE".
			int levelIndex = System.Array.IndexOf(LevelManager.Levels, mapName) + 1;
			if (levelIndex > 0) {
				Steamworks.SteamUserStats.SetAchievement("LEVEL_" + levelIndex + "_COMPLETE");
			}

			// Only the number of saved entries is compared with the number of levels, not which
			// names they are.
			if (SaveDataManager.GetCompletedMaps().Length >= LevelManager.Levels.Length) {
				Steamworks.SteamUserStats.SetAchievement("ALL_LEVELS_COMPLETE");
			}

			// Commit unlocks
			Steamworks.SteamUserStats.StoreStats();
		}

		// Call android achievements
		CheckAndroidUnlockCompleted(System.Array.IndexOf(LevelManager.Levels, mapName));
		// The raw 0-based index is passed on, so -1 for an unknown map reaches the range check in
		// CheckAndroidUnlockCompleted, which ignores it.
		CheckAndroidUnlockAllCompleted();
	}

	public static void HandleMapCompletedNoDamageTaken(string mapName) {
		if (SteamManager.Initialized) {
			// Same 1-based numbering as in HandleMapCompleted, so an unknown map (0) sets no
			// per-level achievement.
			int levelIndex = System.Array.IndexOf(LevelManager.Levels, mapName) + 1;
			if (levelIndex > 0) {
				Steamworks.SteamUserStats.SetAchievement("LEVEL_" + levelIndex + "_NO_DAMAGE");
			}

			if (SaveDataManager.GetNoDamageTakenMaps().Length >= LevelManager.Levels.Length) {
				Steamworks.SteamUserStats.SetAchievement("ALL_LEVELS_NO_DAMAGE");
			}

			// Commit unlocks
			Steamworks.SteamUserStats.StoreStats();
		}

		// Call android achievements
		CheckAndroidUnlockNoDamageTaken(System.Array.IndexOf(LevelManager.Levels, mapName));
		CheckAndroidUnlockAllNoDamageTaken();
	}

	/// <summary>
	/// Re-reports every saved result to the Social API only; Steam is not called here. Maps already
	/// reported are sent again.
	/// </summary>
	public static void UnlockBasedOnSaveFile() {
		// Go through all completed maps and get achievements
		string[] completedMaps = SaveDataManager.GetCompletedMaps();
		foreach (string completedMap in completedMaps) {
			// Android version
			CheckAndroidUnlockCompleted(System.Array.IndexOf(LevelManager.Levels, completedMap));
		}
		CheckAndroidUnlockAllCompleted();

		// Go through all no damage taken maps and get achievements
		string[] noDamageMaps = SaveDataManager.GetNoDamageTakenMaps();
		foreach (string noDamageMap in noDamageMaps) {
			// Android version
			CheckAndroidUnlockNoDamageTaken(System.Array.IndexOf(LevelManager.Levels, noDamageMap));
		}
		CheckAndroidUnlockAllNoDamageTaken();
	}

	// Google play achievements logic
	private static string[] AndroidLevelCompletedCodes = {
		"LEVEL_COMPLETED_ACHIEVEMENT_ID_01", "LEVEL_COMPLETED_ACHIEVEMENT_ID_02", "LEVEL_COMPLETED_ACHIEVEMENT_ID_03", "LEVEL_COMPLETED_ACHIEVEMENT_ID_04", "LEVEL_COMPLETED_ACHIEVEMENT_ID_05",
		"LEVEL_COMPLETED_ACHIEVEMENT_ID_06", "LEVEL_COMPLETED_ACHIEVEMENT_ID_07", "LEVEL_COMPLETED_ACHIEVEMENT_ID_08", "LEVEL_COMPLETED_ACHIEVEMENT_ID_09", "LEVEL_COMPLETED_ACHIEVEMENT_ID_10",
		"LEVEL_COMPLETED_ACHIEVEMENT_ID_11", "LEVEL_COMPLETED_ACHIEVEMENT_ID_12", "LEVEL_COMPLETED_ACHIEVEMENT_ID_13", "LEVEL_COMPLETED_ACHIEVEMENT_ID_14", "LEVEL_COMPLETED_ACHIEVEMENT_ID_15",
		"LEVEL_COMPLETED_ACHIEVEMENT_ID_16", "LEVEL_COMPLETED_ACHIEVEMENT_ID_17", "LEVEL_COMPLETED_ACHIEVEMENT_ID_18", "LEVEL_COMPLETED_ACHIEVEMENT_ID_19", "LEVEL_COMPLETED_ACHIEVEMENT_ID_20",
		"LEVEL_COMPLETED_ACHIEVEMENT_ID_21"
	};

	/// <summary>
	/// As with the completed table above, entry i belongs to LevelManager.Levels[i]; a level past
	/// the end of a table gets no Social report.
	/// </summary>
	private static string[] AndroidLevelNoDamageTakenCodes = {
		"LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_01", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_02", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_03", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_04", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_05",
		"LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_06", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_07", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_08", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_09", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_10",
		"LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_11", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_12", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_13", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_14", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_15",
		"LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_16", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_17", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_18", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_19", "LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_20",
		"LEVEL_NO_DAMAGE_ACHIEVEMENT_ID_21"
	};

	private static string AndroidAllCompletedCode = "ALL_COMPLETED_ACHIEVEMENT_ID";
	private static string AndroidAllNoDamageTakenCode = "ALL_NO_DAMAGE_ACHIEVEMENT_ID";

	private static void CheckAndroidUnlockCompleted(int index) {
		// Drops -1 from unknown maps and any index beyond the table.
		if (index >= 0 && index < AndroidLevelCompletedCodes.Length) {
			// A progress of 100 marks the achievement as fully earned; the callback only logs the
			// outcome and nothing is retried.
			Social.ReportProgress(AndroidLevelCompletedCodes[index], 100.0f, (bool success) => {
				// handle success or failure
				string message = success ? "Unlocked level completed achievement." : "Could not unlock level completed achievement.";
				Debug.Log(message);
			});
		}
	}

	private static void CheckAndroidUnlockNoDamageTaken(int index) {
		if (index >= 0 && index < AndroidLevelNoDamageTakenCodes.Length) {
			Social.ReportProgress(AndroidLevelNoDamageTakenCodes[index], 100.0f, (bool success) => {
				// handle success or failure
				string message = success ? "Unlocked level no damage taken achievement." : "Could not unlock level no damage taken achievement.";
				Debug.Log(message);
			});
		}
	}

	private static void CheckAndroidUnlockAllCompleted() {
		// Reads the save data again, so it reflects whatever is saved at the time of the call.
		if (SaveDataManager.GetCompletedMaps().Length >= LevelManager.Levels.Length) {
			Social.ReportProgress(AndroidAllCompletedCode, 100.0f, (bool success) => {
				// handle success or failure
				string message = success ? "Unlocked all levels completed achievement." : "Could not unlock all levels completed achievement.";
				Debug.Log(message);
			});
		}
	}

	private static void CheckAndroidUnlockAllNoDamageTaken() {
		if (SaveDataManager.GetNoDamageTakenMaps().Length >= LevelManager.Levels.Length) {
			Social.ReportProgress(AndroidAllNoDamageTakenCode, 100.0f, (bool success) => {
				// handle success or failure
				string message = success ? "Unlocked all levels no damage taken achievement." : "Could not unlock all levels no damage taken achievement.";
				Debug.Log(message);
			});
		}
	}
}
