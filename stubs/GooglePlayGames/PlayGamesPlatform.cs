// Stands in for the Google Play Games plugin: configuration and platform calls. Sign-in is the Social stand-in's, which refuses.
namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build () {
				return new PlayGamesClientConfiguration ();
			}
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform ();

		public static void InitializeInstance (BasicApi.PlayGamesClientConfiguration configuration) {
		}

		public static void Activate () {
		}

		public void SignOut () {
			UnityEngine.Social.SetAuthenticatedForTest (false);
		}
	}
}
