/*
 * Checks three uses of the game's prefs. A new best score is saved in encrypted prefs and paid in
 * bucks. A wallet whose plain pref was overwritten reads as zero. A building's death is counted in
 * the cached round prefs.
 */
using UnityEngine;
using Xunit;

// The game's own EncryptedPlayerPrefs and CachedPlayerPrefs, through the scripts that use them (Messenger's
// "score" reaching ScoreScript is in ScoreTests).
public class PrefsAndMessengerTests : GameTest
{
	[Fact]
	public void BestScoreIsSavedAndPaidInBucks()
	{
		Scene("BTC_Night_01", () =>
		{
			Levels.LoadManager();
			Make("Best", typeof(GUIText), typeof(HighScoreScript));
		});
		Frames(1);
		// 250 reaches silver against thresholds 100/200/300 and pays 5 bucks.
		Messenger<int>.Broadcast("updatehighscore", 250);
		Seconds(0.2f);
		Assert.Equal(250, EncryptedPlayerPrefs.GetInt("BTC_HighScore_Encrypt_BTC_Night_01", 0));
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt("BTC_Wallet", 0));
	}

	[Fact]
	public void WalletChangedBehindTheChecksReadsAsZero()
	{
		EncryptedPlayerPrefs.SetInt("BTC_Wallet", 40);
		// Overwriting the same key with a plain PlayerPrefs value makes the encrypted wallet show
		// 0, not 40 or 4000.
		PlayerPrefs.SetInt("BTC_Wallet", 4000);
		GameObject total = null;
		Scene("BTC_Menu_Unlocks", () => total = Make("Bucks", typeof(GUIText), typeof(BucksTotalScript)));
		Frames(1);
		Assert.Equal("X 0", total.guiText.text);
	}

	[Fact]
	public void BuildingDeathIsCountedForTheRound()
	{
		GameObject building = null;
		Scene("BTC_Night_01", () => building = Tagged("Building", Make("Building", typeof(Collider), typeof(HealthScript), typeof(BreakableScript))));
		Frames(1);
		// 1000 damage kills the building, and the count is already there without waiting a frame.
		building.SendMessage("OnTakeDamage", 1000f);
		Assert.Equal(1, CachedPlayerPrefs.GetInt("BTC_Pref_RoundBuildingsDestroyed", 0));
	}
}
