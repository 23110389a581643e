/// <summary>
/// Holds session state that scenes share in static fields; none of it is written to PlayerPrefs.
/// </summary>
public static class VolatileOptions {
	public static bool IsDemo;
	public static string MapName;
	public static int LoadingValue;
	public static bool LoadingFilling;
	public static bool HasSeenStartScreen;
	public static bool JustUnlockedMap;
}
