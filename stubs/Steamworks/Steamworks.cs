// Stands in for Steamworks.NET: its SteamManager script and SteamUserStats. No Steam client here, so never initialised.
public static class SteamManager {
	public static bool Initialized => false;
}

namespace Steamworks {
	public static class SteamUserStats {
		public static bool SetAchievement (string name) {
			return false;
		}

		public static bool StoreStats () {
			return false;
		}
	}
}
