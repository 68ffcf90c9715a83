/*
 * Tests the round summary scripts, which read their values from PlayerPrefs, CachedPlayerPrefs and
 * EncryptedPlayerPrefs. Each test seeds the prefs, builds a scene with GUIText or GUITexture
 * objects, then advances time to check the displayed text, textures, visibility and updated prefs.
 * Counter builds the shared pref-reading text, and each test switches it to time, string or
 * out-of-max mode. The high-score test also counts the logged score submissions.
 */
using UnityEngine;
using Xunit;

// The round summary and the high score.
public class SummaryTests : GameTest
{
	/// <summary>
	/// Numeric mode is the default here. Callers set m_StringPref to true for string prefs.
	/// </summary>
	static GUITextFromPlayerPrefScript Counter(string pref)
	{
		GUITextFromPlayerPrefScript counter = Make("Counter", typeof(GUIText)).AddComponent<GUITextFromPlayerPrefScript>();
		counter.m_PlayerPref = pref;
		counter.m_StringPref = false;
		return counter;
	}

	/// <summary>
	/// Ten elapsed seconds add 10 × 10 = 100 on the night level and 10 × 100 = 1000 on the battle
	/// level, so the rate per second depends on the level.
	/// </summary>
	[Theory]
	[InlineData("BTC_Night_01", 100)]
	[InlineData("BTC_WX_Battle1", 1000)]
	public void TimeCountsDownIntoTheTotal(string level, int total)
	{
		// Counting the done event proves it fires exactly once when the count finishes.
		int done = 0;
		Messenger<int>.AddListener("timecounted", n => done++);
		CachedPlayerPrefs.SetFloat("BTC_Pref_RoundTimeElapsed", 10f);
		GUITextFromPlayerPrefScript time = null;
		Scene(level, () =>
		{
			time = Counter("BTC_Pref_RoundTimeElapsed");
			time.m_TimePref = true;
			time.m_AddToPref = "BTC_Pref_TotalCountDamage";
			time.m_CountDoneEvent = "timecounted";
		});
		Frames(1);
		// Time is shown as minutes:seconds.hundredths.
		Assert.Equal("0:10.00", time.guiText.text);
		Seconds(3f);
		Assert.Equal("0:00.00", time.guiText.text);
		Assert.Equal(total, CachedPlayerPrefs.GetInt("BTC_Pref_TotalCountDamage", 0));
		Assert.Equal(1, done);
	}

	[Fact]
	public void OutOfCountersAndStringsShowTheirPrefs()
	{
		PlayerPrefs.SetInt("BTC_Pref_YumsMaxValue", 3);
		CachedPlayerPrefs.SetInt("BTC_Pref_RoundYumsEaten", 2);
		PlayerPrefs.SetString("BTC_Pref_Player", "Burny");
		GUITextFromPlayerPrefScript yums = null, player = null, unknown = null;
		Scene("BTC_Night_01", () =>
		{
			yums = Counter("BTC_Pref_RoundYumsEaten");
			yums.m_OutOfMaxPref = "BTC_Pref_YumsMaxValue";
			player = Counter("BTC_Pref_Player");
			unknown = Counter("BTC_Pref_Nobody");
			player.m_StringPref = unknown.m_StringPref = true;
		});
		// A frame with zero elapsed time leaves the counter at its starting 0. One second later it
		// has reached the stored 2.
		Host.RunFrames(1, 0f);
		Assert.Equal("0 / 3", yums.guiText.text);
		Seconds(1f);
		Assert.Equal("2 / 3", yums.guiText.text);
		Assert.Equal("Burny", player.guiText.text);
		// A missing string pref shows "Unknown".
		Assert.Equal("Unknown", unknown.guiText.text);
	}

	[Fact]
	public void MedalNextMedalAndRecordFollowTheTotal()
	{
		EncryptedPlayerPrefs.SetInt("BTC_HighScore_Encrypt_BTC_Night_01", 120);
		Texture[] medals = { new Texture(), new Texture(), new Texture() };
		GameObject medal = null, next = null, record = null;
		Scene("BTC_Night_01", () =>
		{
			Levels.LoadManager();
			medal = Make("Medal", typeof(GUITexture), typeof(RoundSummaryMedalScript));
			medal.GetComponent<RoundSummaryMedalScript>().m_MedalTexture = medals;
			next = Make("Next", typeof(GUIText), typeof(RoundSummaryNextMedalScript));
			record = Make("Record", typeof(GUITexture), typeof(RoundSummaryRecordScript));
		});
		// A total of 50 is below the first threshold, so no medal shows and the next target is
		// 100.
		CachedPlayerPrefs.SetInt("BTC_Pref_TotalCountDamage", 50);
		Frames(1);
		Assert.False(medal.guiTexture.enabled);
		Assert.Equal("Next Medal: 100", next.guiText.text);
		// A total of 150 earns the first medal, which starts nearly unscaled. The record stays
		// hidden because the stored best is 120, not 150.
		CachedPlayerPrefs.SetInt("BTC_Pref_TotalCountDamage", 150);
		Seconds(1f);
		Assert.Same(medals[0], medal.guiTexture.texture);
		Assert.True(medal.transform.localScale.x < 0.01f);
		Assert.Equal("Next Medal: 200", next.guiText.text);
		Assert.False(record.guiTexture.enabled);
		// At 350 the third medal shows and the next-medal text hides. With the best also at 350,
		// the record appears.
		CachedPlayerPrefs.SetInt("BTC_Pref_TotalCountDamage", 350);
		EncryptedPlayerPrefs.SetInt("BTC_HighScore_Encrypt_BTC_Night_01", 350);
		Frames(1);
		Assert.Same(medals[2], medal.guiTexture.texture);
		Assert.True(medal.transform.localScale.x > 0.1f);
		Assert.False(next.guiText.enabled);
		Assert.True(record.guiTexture.enabled);
	}

	[Fact]
	public void HighScoreKeepsTheBestButTellsTheTablesEveryScore()
	{
		Host.SetPlatform(RuntimePlatform.Android);
		EncryptedPlayerPrefs.SetInt("BTC_HighScore_Encrypt_BTC_Night_01", 80);
		GameObject best = null;
		Scene("BTC_Night_01", () =>
		{
			Levels.LoadManager();
			Tagged("OnlineTablesManager", Make("Online", typeof(GUITexture), typeof(OnlineTablesManagerScript)));
			best = Make("Best", typeof(GUIText), typeof(HighScoreScript));
		});
		Frames(1);
		Assert.Equal("Best: 80", best.guiText.text);
		Assert.True(best.guiText.enabled);
		// 100 beats 80 and the text stays visible. The later 90 leaves the stored best at 100 and
		// hides the text.
		Messenger<int>.Broadcast("updatehighscore", 100);
		Assert.True(best.guiText.enabled);
		Messenger<int>.Broadcast("updatehighscore", 90);
		Assert.Equal(100, EncryptedPlayerPrefs.GetInt("BTC_HighScore_Encrypt_BTC_Night_01", 0));
		Assert.Equal("Best: 100", best.guiText.text);
		Assert.False(best.guiText.enabled);
		// LastCountDone plus 1.1 s lets the delayed score submission run.
		Messenger.Broadcast("LastCountDone");
		Seconds(1.1f);
		Assert.Contains("HeyzapLib.submitScore 100 \"100 points\" WJN", Said.ToString());
		// A score of 0 followed by LastCountDone adds no second submission.
		Messenger<int>.Broadcast("updatehighscore", 0);
		Messenger.Broadcast("LastCountDone");
		Seconds(1.1f);
		Assert.Equal(1, Count("HeyzapLib.submitScore"));
	}
}
