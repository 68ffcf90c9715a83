/*
 * Drives the load manager through its "loadlevel" names, level-select routing, fade, medal
 * payments, stage queries and stage visuals. Each test starts in BTC_Night_01 with the manager
 * that Levels builds. The constructor registers empty builders for the other scenes the tests
 * reach, so the tests check only which scene is loaded. The Load helper broadcasts a name and
 * waits long enough for the fade and the load to finish. The same m_Load instance lives through
 * every load, so tests read and overwrite its lists directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Level flow and progression: LoadManagerScript, OverrideVisualsScript, MeshMatSwapScript.
public class LevelFlowTests : GameTest
{
	/// <summary>
	/// Filled once by the first scene's builder and kept across loads, so reloading BTC_Night_01
	/// does not build a second manager.
	/// </summary>
	LoadManagerScript m_Load;

	public LevelFlowTests()
	{
		// Empty builders are enough here, since only the loaded scene name is checked for these
		// destinations.
		foreach (string scene in new[] { "BTC_Menu_MainMenu", "BTC_Menu_Unlocks", "BTC_Menu_AwardBucks_Button", "BTC_Night_02",
			"BTC_Menu_AwardBucks_LevelSelect", "BTC_Menu_AwardBucks_NextLevel", "BTC_Menu_Night_LevelSelect" })
			Host.AddScene(scene, () => { });
		// The manager lives on from the first load, as the game's first scene holds it.
		Scene("BTC_Night_01", () => { if (!m_Load) m_Load = Levels.LoadManager(); });
		// One frame lets the manager start before any message is broadcast.
		Frames(1);
	}

	static string Load(string name)
	{
		Messenger<string>.Broadcast("loadlevel", name);
		// 0.3 s covers both the fade and the load; FadeCoversTheLoadAndClearsAfterIt shows the
		// scene switched and the fade cleared within that time.
		Seconds(0.3f);
		return Application.loadedLevelName;
	}

	[Fact]
	public void LoadLevelNamesLoadTheirScenes()
	{
		// Each step starts from the scene the previous one loaded. The first LeaveStore, sent from
		// the store, returns to BTC_Night_01, where ToStore was sent. The second, sent from a
		// level, goes to the main menu.
		Assert.Equal("BTC_Menu_Unlocks", Load("ToStore"));
		Assert.Equal("BTC_Night_01", Load("LeaveStore"));
		Assert.Equal("BTC_Menu_MainMenu", Load("LeaveStore"));
		Assert.Equal("BTC_Menu_AwardBucks_Button", Load("ToBucks"));
		Assert.Equal("BTC_Menu_MainMenu", Load("LeaveBucks"));
		Assert.Equal("BTC_Menu_Unlocks", Load("FromChars"));
		// A scene name passes straight through, and Replay then reloads the current scene.
		Assert.Equal("BTC_Night_02", Load("BTC_Night_02"));
		Assert.Equal("BTC_Night_02", Load("Replay"));
		// ReplayLast reads the last-level pref. NextLevel then follows that level's
		// m_NextLevelName, here BTC_Night_01 to BTC_Night_02.
		PlayerPrefs.SetString("BTC_Pref_LastLevel", "BTC_Night_01");
		Assert.Equal("BTC_Night_01", Load("ReplayLast"));
		Assert.Equal("BTC_Night_02", Load("NextLevel"));
	}

	[Fact]
	public void LevelSelectReturnsToTheLastLevelSelectAfterOneAwardScreen()
	{
		// These three loads build the history: a level select, an award screen, then a level.
		Load("BTC_Menu_Night_LevelSelect");
		Load("BTC_Menu_AwardBucks_LevelSelect");
		Load("BTC_Night_01");
		Assert.Equal("BTC_Menu_Night_LevelSelect", Load("LevelSelect"));
		// With a bank balance and the award flag cleared, LevelSelect shows the award screen once.
		// The next LevelSelect goes back to the level select instead of showing it again.
		EncryptedPlayerPrefs.SetInt("BTC_Bank", 10);
		PlayerPrefs.SetInt("BTC_Pref_AwardBucksShown4", 0);
		Assert.Equal("BTC_Menu_AwardBucks_LevelSelect", Load("LevelSelect"));
		Assert.Equal("BTC_Menu_Night_LevelSelect", Load("LevelSelect"));
	}

	[Fact]
	public void NextLevelPastTheLastLevelLoadsNothing()
	{
		// BTC_Night_02 has an empty next name, so NextLevel leaves the current BTC_Night_01
		// loaded.
		PlayerPrefs.SetString("BTC_Pref_LastLevel", "BTC_Night_02");
		Assert.Equal("BTC_Night_01", Load("NextLevel"));
	}

	[Fact]
	public void FadeCoversTheLoadAndClearsAfterIt()
	{
		GameObject fade = m_Load.m_LoadTextureList[0];
		Messenger<string>.Broadcast("loadlevel", "BTC_Night_02");
		// One frame into the load the fade texture is on at alpha 0.25. By 0.3 s the new scene is
		// loaded and the fade is off at alpha 0.
		Frames(1);
		Assert.True(fade.guiTexture.enabled);
		Assert.Equal(0.25f, fade.guiTexture.color.a, 3);
		Seconds(0.3f);
		Assert.Equal("BTC_Night_02", Application.loadedLevelName);
		Assert.False(fade.guiTexture.enabled);
		Assert.Equal(0f, fade.guiTexture.color.a);
	}

	[Fact]
	public void BucksArePaidOncePerMedalStep()
	{
		// A high score already on record for BTC_Night_01 (150, bronze) is paid when a level
		// loads: 2 bucks. The reload pays nothing more. Raising the score to 300 (gold) with
		// "updatehighscore" adds 13, for 15 in the wallet.
		EncryptedPlayerPrefs.SetInt("BTC_HighScore_Encrypt_BTC_Night_01", 150);
		Load("BTC_Night_02");
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("BTC_Wallet", 0));
		Load("BTC_Night_01");
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("BTC_Wallet", 0));
		EncryptedPlayerPrefs.SetInt("BTC_HighScore_Encrypt_BTC_Night_01", 300);
		Messenger<int>.Broadcast("updatehighscore", 300);
		Seconds(0.2f);
		Assert.Equal(15, EncryptedPlayerPrefs.GetInt("BTC_Wallet", 0));
	}

	[Fact]
	public void StageQuestionsFollowTheProgressionList()
	{
		// Three levels, with the third left out of the combined score and given its own stage
		// name.
		m_Load.m_StageProgressionList[0].m_LevelProgressionList = new[]
		{
			Levels.Level("BTC_Night_01", "BTC_Night_02"), Levels.Level("BTC_Night_02", "BTC_Night_03"), Levels.Level("BTC_Night_03", string.Empty),
		};
		m_Load.m_StageProgressionList[0].m_LevelProgressionList[2].m_ApplyToCombined = false;
		m_Load.m_StageProgressionList[0].m_LevelProgressionList[2].m_StageNameOverride = "Bonus";
		// The combined score for BTC_Night_02 is 120 + 80 = 200. BTC_Night_03's 500 stands alone
		// under "Bonus". A scene outside the list gives 0 and an empty name.
		PlayerPrefs.SetInt("BTC_HighScore_Encrypt_BTC_Night_01", 120);
		PlayerPrefs.SetInt("BTC_HighScore_Encrypt_BTC_Night_02", 80);
		PlayerPrefs.SetInt("BTC_HighScore_Encrypt_BTC_Night_03", 500);
		string stage;
		Assert.Equal(200, m_Load.GetCombinedStageScore("BTC_Night_02", out stage));
		Assert.Equal("Night", stage);
		Assert.Equal(500, m_Load.GetCombinedStageScore("BTC_Night_03", out stage));
		Assert.Equal("Bonus", stage);
		Assert.Equal(0, m_Load.GetCombinedStageScore("BTC_Menu_MainMenu", out stage));
		Assert.Equal(string.Empty, stage);
		// Medal index against thresholds 100/200/300: 99 gives -1, 100 gives 0, 299 gives 1, 300
		// gives 2, and an unknown level gives -1 whatever the score. The next medal score steps
		// 100, 200, 300, then -1 once gold is reached.
		Assert.Equal(new[] { -1, 0, 1, 2, -1 }, new[] { 99, 100, 299, 300, 300 }.Select((s, i) => m_Load.GetMedalIndex(i < 4 ? "BTC_Night_01" : "BTC_Nowhere", s)));
		Assert.Equal(new[] { 100, 200, 300, -1 }, new[] { 0, 100, 200, 300 }.Select(s => m_Load.GetNextMedalScore("BTC_Night_01", s)));
		// The required level is the one whose next name points here; a scene that no level points
		// to gets an empty string.
		Assert.Equal("BTC_Night_01", m_Load.GetRequiredLevel("BTC_Night_02"));
		Assert.Equal(string.Empty, m_Load.GetRequiredLevel("BTC_Menu_Night_LevelSelect"));
		Assert.Equal("Night", m_Load.GetCurrentStageName());
	}

	[Fact]
	public void StageVisualsSwapMaterialsAndColour()
	{
		Material brick = new Material("Brick"), nightBrick = new Material("NightBrick"), wet = new Material("Wet");
		// The first entry swaps nothing. The second swaps brick for nightBrick and sets _Color to
		// red. The house ends on NightBrick, so the empty first entry does not stop the second
		// from applying.
		m_Load.m_StageProgressionList[0].m_StageVisualsList = new[]
		{
			new LoadManagerScript.StageVisualsInfo { m_MatList = new[] { brick, brick }, m_SwapMatList = new Material[0], m_ColorName = string.Empty },
			new LoadManagerScript.StageVisualsInfo { m_MatList = new[] { brick }, m_SwapMatList = new[] { nightBrick }, m_ColorName = "_Color", m_Color = Color.red },
		};
		GameObject house = null, window = null, crate = null;
		// Re-registering BTC_Night_02 replaces the constructor's empty builder for this test.
		Host.AddScene("BTC_Night_02", () =>
		{
			house = Make("House", typeof(OverrideVisualsScript), typeof(MeshRenderer));
			house.renderer.material = brick;
			window = Make("Window", typeof(MeshRenderer));
			window.transform.parent = house.transform;
			crate = Make("Crate", typeof(MeshRenderer), typeof(MeshMatSwapScript));
			crate.GetComponent<MeshMatSwapScript>().m_SwapList = new[] { new MeshMatSwapScript.SwapInfo { m_LevelNamePrefix = "Night", m_SwapMatList = new[] { wet } } };
		});
		Load("BTC_Night_02");
		Assert.StartsWith("NightBrick", house.renderer.material.name);
		Assert.Equal(Color.red.r, house.renderer.material.color.r);
		Assert.Equal(Color.red.g, house.renderer.material.color.g);
		// The child window, which has no script of its own, keeps its default material. The
		// crate's own swap entry for "Night" gives it Wet.
		Assert.StartsWith("Default", window.renderer.material.name);
		Assert.StartsWith("Wet", crate.renderer.material.name);
	}
}
