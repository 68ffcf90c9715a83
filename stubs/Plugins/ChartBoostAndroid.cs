// Stand-in for the ad SDK's more-apps page (it can't be had here): caching completes at once; each call
// that shows something says so on the console.
using System;

public static class ChartBoostAndroid
{
	static bool s_Cached;

	internal static void Reset() { s_Cached = false; }

	public static void cacheMoreApps() { s_Cached = true; Console.WriteLine("ChartBoostAndroid.cacheMoreApps"); }
	public static bool hasCachedMoreApps() { return s_Cached; }
	public static void showMoreApps() { Console.WriteLine("ChartBoostAndroid.showMoreApps"); }
}
