/*
 * Plays rounds in a BTC_Night_01 built by Level(): load manager, camera, round manager with the
 * summary prefab, one building and a best-score display. The tests check how a round ends through
 * "roundend", the progress it saves, the summary's counts, the fail triggers and the round clock.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Round flow and the round summary.
public class RoundTests : GameTest
{
	/// <summary>
	/// Reassigned by the scene builder on every load of the level, so after Replay it refers to the
	/// new building.
	/// </summary>
	GameObject m_Building;

	void Level()
	{
		Scene("BTC_Night_01", () =>
		{
			// The load manager lives on from an earlier load, so a reload must not build a second
			// one.
			if (!GameObject.FindWithTag("LoadManager")) Levels.LoadManager();
			Levels.MainCamera();
			Levels.RoundManager(Levels.Summary());
			m_Building = Levels.Building("Building", Vector3.zero, Levels.Points());
			Make("Best", typeof(GUIText), typeof(HighScoreScript));
		});
		Frames(1);
	}

	static string SummaryText(string name) { return GameObject.Find(name).guiText.text; }

	[Fact]
	public void WonRoundRecordsProgressAndTheSummaryCountsToTheBestScore()
	{
		Level();
		m_Building.SendMessage("OnTakeDamage", 1000f);
		// 4 s after the kill, the round is saved as won, BTC_Night_01 is stored as the last level
		// and marked done, and the title shows the win. 5 s more let the counters finish at 1000,
		// which becomes the best score.
		Seconds(4f);
		Assert.Equal(1, PlayerPrefs.GetInt("BTC_Pref_RoundResult"));
		Assert.Equal("BTC_Night_01", PlayerPrefs.GetString("BTC_Pref_LastLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("BTC_Night_01"));
		Assert.Equal("BURNINATION!", SummaryText("Title"));
		Seconds(5f);
		Assert.Equal("1000", SummaryText("Total"));
		Assert.Equal(1000, EncryptedPlayerPrefs.GetInt("BTC_HighScore_Encrypt_BTC_Night_01", 0));
		Messenger<string>.Broadcast("loadlevel", "Replay");
		Seconds(0.3f);
		// Health 42 yields 42 fire points, counted ×10 into a total of 420.
		m_Building.GetComponent<HealthScript>().m_HealthMax = 42f;
		m_Building.SendMessage("OnTakeDamage", 1000f);
		Seconds(9f);
		Assert.Equal("420", SummaryText("Total"));
	}

	[Fact]
	public void LostRoundShowsFailureAndCompletesNothing()
	{
		Level();
		Messenger.Broadcast("zilla killed");
		Seconds(3f);
		Assert.Equal("FAILURE!", SummaryText("Title"));
		Assert.Equal(0, PlayerPrefs.GetInt("BTC_Night_01"));
	}

	[Fact]
	public void RoundSucceedsOnlyWhenEveryTargetIsGoneAndEndsOnceAfterTheYumsSettle()
	{
		List<bool> ends = new List<bool>();
		Messenger<bool>.AddListener("roundend", ends.Add);
		Level();
		GameObject plane = Tagged("CargoPlane", Make("Plane"));
		GameObject yum = Tagged("Yum", Make("Yum", typeof(Rigidbody)));
		yum.rigidbody.isKinematic = true;
		yum.rigidbody.velocity = new Vector3(5f, 0f, 0f);
		m_Building.SendMessage("OnTakeDamage", 1000f);
		// The destroyed building alone does not end the round while the CargoPlane is there. After
		// the plane is gone, the moving Yum still holds the end back. Once the Yum stops, no end
		// comes within 2.4 s, but one comes by 2.6 s. The later "zilla killed" adds no second,
		// failing end.
		Seconds(3.5f);
		Object.Destroy(plane);
		Seconds(3.5f);
		Assert.Empty(ends);
		yum.rigidbody.velocity = Vector3.zero;
		Seconds(2.4f);
		Assert.Empty(ends);
		Seconds(0.2f);
		Messenger.Broadcast("zilla killed");
		Seconds(3f);
		Assert.Equal(new[] { true }, ends);
	}

	[Fact]
	public void FailTriggerKillsTheZillaAfterItsWaitUnlessTheRoundIsWon()
	{
		Listen("zilla killed");
		Level();
		GameObject zilla = Tagged("BabyZilla", Make("BabyZilla", typeof(Collider)));
		GameObject[] traps = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			traps[i] = Make("Trap", typeof(MeshRenderer), typeof(Collider), typeof(FailTriggerScript));
			traps[i].collider.isTrigger = true;
			traps[i].GetComponent<FailTriggerScript>().m_FailTag = "BabyZilla";
			traps[i].GetComponent<FailTriggerScript>().m_FailWaitTime = 1f;
		}
		Frames(1);
		// Trap renderers are turned off at start.
		Assert.False(traps[0].renderer.enabled);
		// The kill comes 1 s after the tagged zilla enters: none at 0.9 s, one at 1.1 s. The
		// second trap, entered just before the round is won, never fires.
		Host.Contact(traps[0].collider, zilla.collider, Vector3.zero, Vector3.zero, Vector3.up);
		Seconds(0.9f);
		Assert.Equal(0, Heard["zilla killed"]);
		Seconds(0.2f);
		Assert.Equal(1, Heard["zilla killed"]);
		Host.Contact(traps[1].collider, zilla.collider, Vector3.zero, Vector3.zero, Vector3.up);
		Messenger<bool>.Broadcast("roundend", true);
		Seconds(1.2f);
		Assert.Equal(1, Heard["zilla killed"]);
	}

	[Fact]
	public void ClockRunsFromTheFirstPullAndStopsWhilePaused()
	{
		GameObject[] digits = new GameObject[5];
		Level();
		GameObject clock = Make("Clock", typeof(RoundTimeSecondsScript));
		for (int i = 0; i < 5; i++) { digits[i] = Make("Digit", typeof(GUIText)); digits[i].transform.parent = clock.transform; }
		RoundTimeSecondsScript time = clock.GetComponent<RoundTimeSecondsScript>();
		time.m_MinutesRef = digits[0]; time.m_TensRef = digits[1]; time.m_SecondsRef = digits[2]; time.m_TenthsRef = digits[3]; time.m_HundredthsRef = digits[4];
		Host.RunFrames(4, 0.25f);
		// The clock counts from the first "launchable pull", so the 4 earlier frames are ignored.
		// It then runs 40 × 0.25 = 10 s and skips the 2 s paused. The second pull does not reset
		// it and adds 9 × 0.25 = 2.25 s. The total 12.25 s shows as 0 minutes, 1 and 2 seconds, 2
		// tenths and 5 hundredths.
		Messenger<GameObject>.Broadcast("launchable pull", null);
		Host.RunFrames(40, 0.25f);
		Messenger.Broadcast("pausegame");
		Host.RunFrames(8, 0.25f);
		Messenger.Broadcast("unpausegame");
		Messenger<GameObject>.Broadcast("launchable pull", null);
		Host.RunFrames(9, 0.25f);
		Assert.Equal(new[] { "0", "1", "2", "2", "5" }, System.Array.ConvertAll(digits, d => d.guiText.text));
		// Winning hides the digits at once.
		Messenger<bool>.Broadcast("roundend", true);
		Assert.False(digits[0].guiText.enabled);
	}

	[Fact]
	public void ClockOptionOffRemovesTheDigits()
	{
		// With the timer option "Off", the clock object is gone after one frame.
		PlayerPrefs.SetString("BTC_Pref_Timer", "Off");
		Level();
		GameObject clock = Make("Clock", typeof(RoundTimeSecondsScript));
		Frames(1);
		Assert.False(clock);
	}

	[Fact]
	public void WaterfallLevelsNeverSucceed()
	{
		List<bool> ends = new List<bool>();
		Messenger<bool>.AddListener("roundend", ends.Add);
		// Built without a summary. In this battle level no end comes on its own within 3 s, and
		// "zilla killed" ends it as a loss.
		Scene("BTC_WX_Battle1", () => Levels.RoundManager(null));
		Seconds(3f);
		Assert.Empty(ends);
		Messenger.Broadcast("zilla killed");
		Seconds(3f);
		Assert.Equal(new[] { false }, ends);
	}
}
