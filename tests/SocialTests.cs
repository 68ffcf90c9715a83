/*
 * Exercises the social and link buttons in scenes that each have a load manager, checking the
 * calls they record in Said against the current level and platform. The level decides the text: a
 * night level gives its number and stage, a battle level its battle number, and a menu a plain
 * form. The online tables manager shows its icon only in listed scenes and adds won rounds' stats
 * to lifetime totals. It submits the best score only on Android.
 */
using UnityEngine;
using Xunit;

// Social and links: leaderboards, check-ins, online tables, more-games pages and store links.
public class SocialTests : GameTest
{
	GameObject LevelWith(string level, params System.Type[] button)
	{
		GameObject go = null;
		Scene(level, () => { Levels.LoadManager(); go = Button("Button", new Vector3(0.5f, 0.5f, 0f), button); });
		Frames(1);
		return go;
	}

	[Theory]
	[InlineData("BTC_Night_01", "HeyzapLib.showLeaderboards WJN")]
	[InlineData("BTC_Menu_MainMenu", "HeyzapLib.showLeaderboards\n")]
	public void LeaderboardOpensTheStagesBoard(string level, string said)
	{
		Click(LevelWith(level, typeof(ButtonClickScript), typeof(LeaderboardButtonScript)));
		// Carriage returns are removed so the menu case, which ends the call with a newline and no
		// argument, compares the same on every platform.
		Assert.Contains(said, Said.ToString().Replace("\r", ""));
	}

	[Theory]
	[InlineData("BTC_Night_01", "I scored 480 points in Level 1 Night Stage!")]
	[InlineData("BTC_WX_Battle2", "I scored 75 points in Battle 2!")]
	[InlineData("BTC_Menu_MainMenu", "HeyzapLib.checkin I just checked into ")]
	public void CheckinTellsTheScoreInALevel(string level, string said)
	{
		// A night level reports the round total from cached prefs; a battle level reports the
		// delayed high score from encrypted prefs.
		CachedPlayerPrefs.SetInt("BTC_Pref_TotalCountDamage", 480);
		EncryptedPlayerPrefs.SetInt("BTC_DelayedHighScore", 75);
		LevelWith(level, typeof(HeyZapCheckinScript)).SendMessage("OnButtonClick");
		Assert.Contains(said, Said.ToString());
	}

	[Fact]
	public void OnlineTablesShowTheIconAddLifetimeStatsAndSubmitTheStageScore()
	{
		GameObject online = null;
		Host.AddScene("BTC_Night_01", () => { Make("Best", typeof(GUIText), typeof(HighScoreScript)); Tagged("AdManager", Make("Ads", typeof(AdMobAndroidAddAdapter))); });
		Host.AddScene("BTC_WX_Battle1", () => { });
		Scene("BTC_Menu_MainMenu", () =>
		{
			Levels.LoadManager();
			online = Tagged("OnlineTablesManager", Make("Online", typeof(GUITexture), typeof(OnlineTablesManagerScript)));
			online.GetComponent<OnlineTablesManagerScript>().m_ShowInLevelNameList = new[] { "BTC_Menu_MainMenu" };
		});
		Frames(1);
		Assert.True(online.guiTexture.enabled);
		Messenger<string>.Broadcast("loadlevel", "BTC_Night_01");
		Seconds(0.3f);
		Assert.False(online.guiTexture.enabled);

		// In a normal level a lost round adds nothing to the lifetime counts. A won one adds the
		// round's 3 buildings and 2 enemies.
		CachedPlayerPrefs.SetInt("BTC_Pref_RoundBuildingsDestroyed", 3);
		CachedPlayerPrefs.SetInt("BTC_Pref_RoundEnemiesDestroyed", 2);
		Messenger<bool>.Broadcast("roundend", false);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("BTC_Pref_BuildingsDestroyed", 0));
		Messenger<bool>.Broadcast("roundend", true);
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("BTC_Pref_BuildingsDestroyed", 0));
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("BTC_Pref_EnemiesDestroyed", 0));

		// After the final count, the ad adapter gets the score within 1.1 s on any platform. The
		// score submit happens only on Android, between 0.9 and 1.1 s after the count ends.
		Messenger<int>.Broadcast("updatehighscore", 150);
		Messenger.Broadcast("LastCountDone");
		Seconds(1.1f);
		Assert.Equal(1, Count("AdMobAndroidAddAdapter.OnFinalScore"));
		Assert.Equal(0, Count("HeyzapLib.submitScore"));
		Host.SetPlatform(RuntimePlatform.Android);
		Messenger.Broadcast("LastCountDone");
		Seconds(0.9f);
		Assert.Equal(0, Count("HeyzapLib.submitScore"));
		Seconds(0.2f);
		Assert.Contains("HeyzapLib.submitScore 150 \"150 points\" WJN", Said.ToString());

		// In the battle level even a lost round adds its stats, taking buildings from 3 to 6.
		Messenger<string>.Broadcast("loadlevel", "BTC_WX_Battle1");
		Seconds(0.3f);
		Messenger<bool>.Broadcast("roundend", false);
		Assert.Equal(6, EncryptedPlayerPrefs.GetInt("BTC_Pref_BuildingsDestroyed", 0));
	}

	[Fact]
	public void MoreGamesPagesOpenAndChartBoostRetriesUntilCached()
	{
		LevelWith("BTC_Menu_MainMenu", typeof(MoreGamesButtonScript)).SendMessage("OnButtonClick");
		Assert.Equal(1, Count("ToyStudioAndroid.showMoreGamesPage"));
		// The second more-games button caches first and shows about 0.3 s later; once cached, a
		// click shows at once.
		GameObject chartBoost = Make("ChartBoost", typeof(MoreGamesChartBoostButtonScript));
		Frames(1);
		chartBoost.SendMessage("OnButtonClick");
		Assert.Equal(1, Count("ChartBoostAndroid.cacheMoreApps"));
		Assert.Equal(0, Count("ChartBoostAndroid.showMoreApps"));
		Seconds(0.3f);
		Assert.Equal(1, Count("ChartBoostAndroid.showMoreApps"));
		chartBoost.SendMessage("OnButtonClick");
		Assert.Equal(2, Count("ChartBoostAndroid.showMoreApps"));
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "Application.OpenURL market://details?id")]
	[InlineData(RuntimePlatform.WindowsWebPlayer, "Application.OpenURL web-page")]
	[InlineData(RuntimePlatform.IPhonePlayer, "")]
	public void LinkOpensTheStoreForThePlatform(RuntimePlatform platform, string said)
	{
		Host.SetPlatform(platform);
		GameObject link = LevelWith("BTC_Menu_MainMenu", typeof(URLButtonScript));
		link.GetComponent<URLButtonScript>().m_WebURL = "web-page";
		link.SendMessage("OnButtonClick");
		// Only the text before the first '=' is compared, so the id in the Android link is not
		// checked; the iPhone case records nothing.
		Assert.Equal(said, Said.ToString().Trim().Split('=')[0]);
	}
}
