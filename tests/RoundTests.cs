using UnityEngine;
using Xunit;

// Round flow and the round summary (jobs 5 and 6).
public class RoundTests : GameTest
{
	GameObject m_Building;

	void Level()
	{
		Scene("BTC_Night_01", () =>
		{
			Levels.LoadManager();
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
		Seconds(4f);
		Assert.Equal(1, PlayerPrefs.GetInt("BTC_Pref_RoundResult"));
		Assert.Equal("BTC_Night_01", PlayerPrefs.GetString("BTC_Pref_LastLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("BTC_Night_01"));
		Assert.Equal("BURNINATION!", SummaryText("Title"));
		Seconds(5f);
		Assert.Equal("1000", SummaryText("Total"));
		Assert.Equal(1000, EncryptedPlayerPrefs.GetInt("BTC_HighScore_Encrypt_BTC_Night_01", 0));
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
}
