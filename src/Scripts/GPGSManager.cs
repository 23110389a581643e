/*
 * Sets up Google Play Games as the Social platform and keeps the object across scene loads. It
 * then signs the player in unless the SignInAtStartup pref is 0.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPGSManager : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();

		// The default of 1 means a player with no saved preference is signed in automatically.
		if (PlayerPrefs.GetInt("SignInAtStartup", 1) == 0) return;
	
		Social.localUser.Authenticate(delegate(bool success) {
			if (success) {
				Debug.Log("GPGS authenticated player successfully, checking achievement progress...");
				// Achievement unlocking runs only after authentication succeeds.
				AchievementManager.UnlockBasedOnSaveFile();
			} else {
				Debug.Log("GPGS unable to authenticate player.");
			}
		});
	}
}
