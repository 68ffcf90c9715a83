/*
 * Drives the game's menu and in-game buttons through the test host and checks what their scripts
 * do. Each test builds a scene whose buttons carry the script under test, runs a frame so the
 * scripts start, then presses them with Tap, Click, held inputs or direct OnButtonClick messages.
 * Results are read from PlayerPrefs and EncryptedPlayerPrefs, from counts of heard broadcasts and
 * recorded calls, from loaded scene names and from whether textures are enabled. Prefs and
 * platform are set before the scene is built so the scripts read them when they start, and
 * SkipScene fills the two shared fields the skip tests read.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Buttons and menus.
public class ButtonTests : GameTest
{
	/// <summary>
	/// Used as the position of most buttons and their parts; the other positions in this file also
	/// lie between 0 and 1 on x and y.
	/// </summary>
	static readonly Vector3 Centre = new Vector3(0.5f, 0.5f, 0f);

	[Fact]
	public void PressAndReleaseOverAButtonClicksIt()
	{
		GameObject quit = null;
		// The lambda runs when the scene is built, so quit is only assigned once Scene has run and
		// is used after that.
		Scene("BTC_Menu_MainMenu", () => quit = Button("Quit", Centre, typeof(QuitButtonScript)));
		Frames(1);
		// A Tap, then a Click after switching to a desktop platform; the assert below counts both
		// as quits.
		Tap(quit);
		Host.SetPlatform(RuntimePlatform.WindowsEditor);
		Click(quit);
		Assert.Equal(2, Count("Application.Quit"));
		// Pressed over the button but moved off before release: the count must stay at 2, so a
		// press that ends elsewhere is no click.
		Host.SetMouse(ScreenPoint(quit));
		Host.SetButton("Fire1", true);
		Frames(1);
		Host.SetMouse(Vector3.zero);
		Frames(1);
		Host.SetButton("Fire1", false);
		Frames(1);
		Assert.Equal(2, Count("Application.Quit"));
		// Holding the Back input for two frames quits once more without touching any button.
		Host.SetButton("Back", true);
		Frames(2);
		Assert.Equal(3, Count("Application.Quit"));
	}

	[Fact]
	public void QuitButtonIsHiddenOnPhonesThatDontQuit()
	{
		// Set before the scene is built so the quit script sees the phone platform when it starts.
		Host.SetPlatform(RuntimePlatform.IPhonePlayer);
		GameObject quit = null;
		Scene("BTC_Menu_MainMenu", () => quit = Button("Quit", Centre, typeof(QuitButtonScript)));
		Frames(1);
		Assert.False(quit.guiTexture.enabled);
	}

	[Fact]
	public void PauseButtonPausesAndUnpauses()
	{
		Listen("pausegame", "unpausegame");
		GameObject pause = null;
		Scene("BTC_Night_01", () => pause = Button("Pause", Centre, typeof(PauseButtonScript)));
		Frames(1);
		// Two clicks pause and unpause; the app then pauses twice, yet only one more pausegame is
		// heard, so a pause while already paused broadcasts nothing.
		Click(pause);
		Click(pause);
		Host.PauseApp(true);
		Host.PauseApp(true);
		Assert.Equal(2, Heard["pausegame"]);
		Assert.Equal(1, Heard["unpausegame"]);
		// The end of the round hides the button and switches off its click script.
		Messenger<bool>.Broadcast("roundend", true);
		Assert.False(pause.guiTexture.enabled);
		Assert.False(pause.GetComponent<ButtonClickScript>().enabled);
	}

	[Fact]
	public void OptionsCycleThroughTheirListAndSayWhenChanged()
	{
		Listen("optioncycleBTC_Pref_Quality");
		// Starts on the last entry of the list, so the first click must wrap to Low and the second
		// come back to High.
		PlayerPrefs.SetString("BTC_Pref_Quality", "High");
		GameObject option = null;
		Scene("BTC_Menu_Options", () =>
		{
			option = Button("Quality", Centre, typeof(OptionCycleScript));
			option.GetComponent<OptionCycleScript>().m_PlayerPref = "BTC_Pref_Quality";
			option.GetComponent<OptionCycleScript>().m_OptionsList = new[] { "Low", "High" };
			option.GetComponent<OptionCycleScript>().m_BroadcastChange = true;
		});
		Frames(1);
		Click(option);
		Assert.Equal("Low", PlayerPrefs.GetString("BTC_Pref_Quality"));
		Click(option);
		Assert.Equal("High", PlayerPrefs.GetString("BTC_Pref_Quality"));
		// The event name joins optioncycle with the pref key, and it is heard once for each of the
		// two clicks.
		Assert.Equal(2, Heard["optioncycleBTC_Pref_Quality"]);
	}

	/// <summary>
	/// Builds a level button with Lock, Number and Medal children; the tests read the GUITextures
	/// at index 1 as the lock and index 2 as the medal, which carries the medal script and its
	/// three textures.
	/// </summary>
	GameObject LevelButton()
	{
		GameObject button = Button("Level2", Centre);
		foreach (string child in new[] { "Lock", "Number", "Medal" })
		{
			GameObject go = Make(child, Centre, child == "Number" ? typeof(GUIText) : typeof(GUITexture));
			go.tag = child == "Lock" ? "Lock" : "Untagged";
			go.transform.parent = button.transform;
		}
		button.AddComponent<LevelSelectButtonScript>().m_LevelName = "BTC_Night_02";
		button.AddComponent<ArrowScrollListenScript>();
		button.transform.GetComponentsInChildren<GUITexture>()[2].gameObject.AddComponent<LevelSelectMedalScript>().m_MedalTexture = new[] { new Texture(), new Texture(), new Texture() };
		return button;
	}

	[Fact]
	public void LockedLevelOpensWhenItsRequiredLevelIsComplete()
	{
		List<string> loads = new List<string>();
		Messenger<string>.AddListener("loadlevel", loads.Add);
		GameObject button = null;
		Host.AddScene("BTC_Night_02", () => { });
		// Makes a LoadManager only when no object with that tag is found, so building the scene
		// again does not add a second one while one exists.
		Scene("BTC_Menu_Night_LevelSelect", () => { if (!GameObject.FindWithTag("LoadManager")) Levels.LoadManager(); button = LevelButton(); });
		Frames(1);
		GUITexture[] parts = button.GetComponentsInChildren<GUITexture>();
		// With no level done, the lock shows, the number is hidden and a click loads nothing.
		Assert.True(parts[1].enabled);
		Assert.False(button.GetComponentInChildren<GUIText>().enabled);
		Click(button);
		Assert.Empty(loads);
		// Marks the previous level done and stores a high score of 250 before reloading, after
		// which the lock hides and the medal shows the second of its three textures.
		PlayerPrefs.SetInt("BTC_Night_01", 1);
		EncryptedPlayerPrefs.SetInt("BTC_HighScore_Encrypt_BTC_Night_02", 250);
		Host.LoadFirstScene("BTC_Menu_Night_LevelSelect");
		Frames(1);
		parts = button.GetComponentsInChildren<GUITexture>();
		Assert.False(parts[1].enabled);
		Assert.Same(parts[2].GetComponent<LevelSelectMedalScript>().m_MedalTexture[1], parts[2].texture);
		// Scrolling the list by -1 hides the medal after a second and scrolling back by 1 shows it
		// again.
		Messenger<float>.Broadcast("arrowscrollleft", -1f);
		Seconds(1f);
		Assert.False(parts[2].enabled);
		Messenger<float>.Broadcast("arrowscrollright", 1f);
		Seconds(1f);
		Assert.True(parts[2].enabled);
		Click(button);
		// The load is checked after 0.3 seconds: one loadlevel broadcast and the next scene
		// loaded.
		Seconds(0.3f);
		Assert.Equal(new[] { "BTC_Night_02" }, loads);
		Assert.Equal("BTC_Night_02", Application.loadedLevelName);
	}

	[Fact]
	public void ArrowsScrollTheListToItsLimitsAndTheOffsetIsKept()
	{
		GameObject prev = null, next = null, list = null;
		Host.AddScene("BTC_Menu_Night_LevelSelect", () =>
		{
			prev = Button("Prev", new Vector3(0.1f, 0.5f, 0f), typeof(ArrowScrollButtonScript));
			prev.GetComponent<ArrowScrollButtonScript>().m_ScrollOffset = 0.5f;
			next = Button("Next", new Vector3(0.9f, 0.5f, 0f), typeof(ArrowScrollButtonScript));
			next.GetComponent<ArrowScrollButtonScript>().m_ScrollOffset = -0.5f;
			next.GetComponent<ArrowScrollButtonScript>().m_MaxScrollOffset = -1f;
			list = Make("List", Centre, typeof(GUITexture), typeof(ArrowScrollListenScript));
		});
		Host.LoadFirstScene("BTC_Menu_Night_LevelSelect");
		Frames(1);
		// At the start the previous arrow is hidden; one click on next shows it, and a second
		// click hides next itself.
		Assert.False(prev.guiTexture.enabled);
		Click(next);
		Assert.True(prev.guiTexture.enabled);
		Click(next);
		Assert.False(next.guiTexture.enabled);
		// A third click on the hidden next button, then a direct scroll broadcast; two seconds
		// later the list sits at x -0.5 with its texture off.
		Click(next);
		Messenger<float>.Broadcast("arrowscrollleft", -0.5f);
		Seconds(2f);
		Assert.Equal(-0.5f, list.transform.position.x, 2);
		Assert.False(list.guiTexture.enabled);
		// After the scene is built again the list is still at -0.5 and next still hidden, so the
		// scroll offset outlives the reload; prev then brings it back to 0.
		Host.LoadFirstScene("BTC_Menu_Night_LevelSelect");
		Frames(1);
		Assert.Equal(-0.5f, list.transform.position.x, 2);
		Assert.False(next.guiTexture.enabled);
		Click(prev);
		Seconds(2f);
		Assert.Equal(0f, list.transform.position.x, 2);
	}

	/// <summary>
	/// Set by SkipScene: the skip button and the bucks counter of the scene it builds.
	/// </summary>
	GameObject m_Skip, m_Bucks;

	/// <summary>
	/// The wallet and the result of BTC_Night_01 come in as arguments, and BTC_Night_02 is added so
	/// a skip has a scene to load. The dialog prefab is tagged so the tests can find an open copy,
	/// and Confirm and Cancel are children of it.
	/// </summary>
	void SkipScene(int wallet, int lastLevelDone)
	{
		EncryptedPlayerPrefs.SetInt("BTC_Wallet", wallet);
		PlayerPrefs.SetString("BTC_Pref_LastLevel", "BTC_Night_01");
		PlayerPrefs.SetInt("BTC_Night_01", lastLevelDone);
		PlayerPrefs.SetInt("BTC_Pref_AwardBucksShown4", 1);
		Host.AddScene("BTC_Night_02", () => { });
		Scene("BTC_Night_01", () =>
		{
			Levels.LoadManager();
			m_Bucks = Make("Bucks", typeof(GUIText), typeof(BucksTotalScript));
			GameObject dialog = Host.MakePrefab("SkipDialog");
			dialog.tag = "SkipLevelDialog";
			Button("Confirm", new Vector3(0.3f, 0.5f, 0f), typeof(SkipLevelConfirmScript)).transform.parent = dialog.transform;
			Button("Cancel", new Vector3(0.7f, 0.5f, 0f), typeof(SkipLevelCancelScript)).transform.parent = dialog.transform;
			m_Skip = Button("Skip", new Vector3(0.5f, 0.2f, 0f), typeof(SkipLevelSelectButtonScript));
			m_Skip.GetComponent<SkipLevelSelectButtonScript>().m_SkipDialogPrefab = dialog.transform;
		});
		Frames(1);
	}

	[Fact]
	public void SkippingAFailedLevelCosts250AndLoadsTheNextLevelOnce()
	{
		SkipScene(300, 0);
		Assert.Equal("X 300", m_Bucks.guiText.text);
		// Deactivating and reactivating the counter before spending; it must still read X 50
		// afterwards.
		m_Bucks.SetActive(false);
		m_Bucks.SetActive(true);
		Click(m_Skip);
		Click(GameObject.Find("Cancel"));
		// Cancel leaves no object with the dialog tag, so the open dialog is removed.
		Assert.Null(GameObject.FindWithTag("SkipLevelDialog"));
		Click(m_Skip);
		GameObject confirm = GameObject.Find("Confirm");
		// Confirm gets OnButtonClick twice, yet the wallet drops once, 300 - 250 = 50, and the
		// level is marked done.
		confirm.SendMessage("OnButtonClick");
		confirm.SendMessage("OnButtonClick");
		Assert.Equal(50, EncryptedPlayerPrefs.GetInt("BTC_Wallet", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("BTC_Night_01"));
		Assert.Equal("X 50", m_Bucks.guiText.text);
		Seconds(0.3f);
		Assert.Equal("BTC_Night_02", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(249, 0)]
	[InlineData(300, 1)]
	public void SkipIsHiddenWithoutBucksOrAfterAWin(int wallet, int lastLevelDone)
	{
		SkipScene(wallet, lastLevelDone);
		Assert.False(m_Skip.guiTexture.enabled);
	}

	[Fact]
	public void BackToZillaIsBlockedWhileTheCreatureShowsAndAfterTheRound()
	{
		Listen("camreset");
		GameObject back = null;
		Scene("BTC_Night_01", () => back = Button("Back", Centre, typeof(BackToZillaScript)));
		Frames(1);
		// While the creature shows, a direct OnButtonClick hides the button; after zilla hide a
		// click resets the camera once.
		Messenger.Broadcast("zilla show");
		back.SendMessage("OnButtonClick");
		Assert.False(back.guiTexture.enabled);
		Messenger.Broadcast("zilla hide");
		Click(back);
		Assert.Equal(1, Heard["camreset"]);
		// After the round ends, zilla hide no longer frees the button: it stays hidden and the
		// camera is not reset again.
		Messenger<bool>.Broadcast("roundend", false);
		Messenger.Broadcast("zilla hide");
		back.SendMessage("OnButtonClick");
		Assert.False(back.guiTexture.enabled);
		Assert.Equal(1, Heard["camreset"]);
	}
}
