// Stand-in for the social SDK's leaderboards and check-ins (it can't be had here): each call says what it
// was asked on the console.
using System;

public static class HeyzapLib
{
	static bool s_Loaded;

	internal static void Reset() { s_Loaded = false; }

	public static void load(int flags) { s_Loaded = true; Console.WriteLine("HeyzapLib.load " + flags); }
	public static bool isSupported() { return s_Loaded; }
	public static void submitScore(string score, string displayScore, string leaderboardId) { Console.WriteLine("HeyzapLib.submitScore " + score + " \"" + displayScore + "\" " + leaderboardId); }
	public static void showLeaderboards() { Console.WriteLine("HeyzapLib.showLeaderboards"); }
	public static void showLeaderboards(string leaderboardId) { Console.WriteLine("HeyzapLib.showLeaderboards " + leaderboardId); }
	public static void checkin(string message) { Console.WriteLine("HeyzapLib.checkin " + message); }
}
