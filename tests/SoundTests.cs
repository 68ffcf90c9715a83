/*
 * Tests that build sound and music scenes in code, fire Messenger events and assert on AudioSource
 * play state, spawned sound objects and PlayerPrefs. Each test fills its scene inside the callback
 * given to Scene, then advances frames or seconds so the scripts update before it checks the
 * results. SoundPrefab registers named prefabs with the host. Playing gathers default-tagged
 * objects whose audio is playing, so assertions can see spawned sounds in the order the search
 * returns them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Sound and music.
public class SoundTests : GameTest
{
	[Fact]
	public void FreshInstallSoundOptionTurnsSoundsOff()
	{
		// The scene callback fills these locals so the test body can reach the objects once the
		// scene is built.
		GameObject sound = null, option = null;
		Scene("BTC_Menu_Options", () =>
		{
			sound = Make("SoundManager", typeof(AudioSource), typeof(SoundManagerScript));
			sound.GetComponent<SoundManagerScript>().m_ButtonClickSound = new AudioClip("Click", 0.5f);
			option = Button("Sounds", new Vector3(0.5f, 0.5f, 0f), typeof(OptionCycleScript));
			option.GetComponent<OptionCycleScript>().m_PlayerPref = "BTC_Pref_Sounds";
			option.GetComponent<OptionCycleScript>().m_BroadcastChange = true;
		});
		// One frame lets the scene's scripts start before the click.
		Frames(1);
		Click(option);
		// With no stored pref, the first click cycles the option to "Off".
		Assert.Equal("Off", PlayerPrefs.GetString("BTC_Pref_Sounds"));
		Messenger.Broadcast("buttonclicksound");
		// The option is set to broadcast its change, so the manager is expected to drop the click
		// sound.
		Assert.False(sound.audio.isPlaying);
	}

	/// <summary>
	/// The clip length decides how long the spawned sound keeps playing, and the later timing
	/// assertions rely on it.
	/// </summary>
	static Transform SoundPrefab(string name, float length)
	{
		GameObject prefab = Host.MakePrefab(name);
		prefab.AddComponent<AudioSource>().clip = new AudioClip(name, length);
		prefab.AddComponent<GameSoundScript>();
		return prefab.transform;
	}

	/// <summary>
	/// The ordered name assertion below depends on the order this tag search returns.
	/// </summary>
	static GameObject[] Playing() { return GameObject.FindGameObjectsWithTag("Untagged").Where(go => go.audio && go.audio.isPlaying).ToArray(); }

	[Fact]
	public void SoundMessagesPlayAtTheirSourceUnlessSoundsAreOff()
	{
		// These prefabs are registered before the scene so the launch and breathe messages can
		// find them by name.
		SoundPrefab("ZillaBurnyBreatheSoundPrefab", 1f);
		SoundPrefab("ZillaBurnyFireballLaunchSoundPrefab", 1f);
		SoundManagerScript sound = null;
		GameObject source = null;
		// The main menu is registered only so the later "loadlevel" broadcast has a scene to load.
		Host.AddScene("BTC_Menu_MainMenu", () => { });
		Scene("BTC_Night_01", () =>
		{
			sound = Make("SoundManager", typeof(AudioSource), typeof(SoundManagerScript)).GetComponent<SoundManagerScript>();
			sound.m_GameSoundPrefab = SoundPrefab("GameSound", 1f);
			sound.m_ImpactSoundList = new[] { new AudioClip("Thud", 0.5f) };
			sound.m_CloseEnemySound = new AudioClip("Growl", 0.1f);
			sound.m_WhineSound = new AudioClip("Whine", 0.1f);
			source = Make("Source", new Vector3(3f, 0f, 0f));
		});
		Frames(1);
		Messenger<GameObject>.Broadcast("impactsound", source);
		Messenger<GameObject>.Broadcast("launcher launch", source);
		Messenger<GameObject>.Broadcast("breathesound", source);
		Frames(1);
		// The impact sound comes from the generic GameSound prefab, and its name is suffixed with
		// the clip name "Thud". The other two sounds end in "(Clone)(Clone)", so each is a copy of
		// a copy of its prefab.
		Assert.Equal(new[] { "GameSound(Clone) Thud", "ZillaBurnyFireballLaunchSoundPrefab(Clone)(Clone)", "ZillaBurnyBreatheSoundPrefab(Clone)(Clone)" },
			Playing().Select(go => go.name));
		// The impact sound is placed at the source, at (3, 0, 0).
		Assert.Equal(source.transform.position, Playing()[0].transform.position);
		// After 0.6 s the 0.5 s Thud clip has ended, and its object is gone.
		Seconds(0.6f);
		Assert.False(GameObject.Find("GameSound(Clone) Thud"));
		// After another 1 s the 1 s launch and breathe clips have also ended.
		Seconds(1f);
		Assert.Empty(Playing());
		Assert.Null(GameObject.Find("ZillaBurnyBreatheSoundPrefab(Clone)(Clone)"));

		// The growl lasts 0.1 s. The test expects it to be playing right after the second
		// broadcast at 0.2 s, but not right after the third at 0.4 s.
		Messenger<float>.Broadcast("enemy close", 16f);
		Seconds(0.2f);
		Messenger<float>.Broadcast("enemy close", 16f);
		Assert.True(sound.audio.isPlaying);
		Seconds(0.2f);
		Messenger<float>.Broadcast("enemy close", 16f);
		Assert.False(sound.audio.isPlaying);

		// Sounds are turned off by the pref plus the option-cycle broadcast. After that, an impact
		// spawns nothing audible.
		PlayerPrefs.SetString("BTC_Pref_Sounds", "Off");
		Messenger.Broadcast("optioncycleBTC_Pref_Sounds");
		Messenger<GameObject>.Broadcast("impactsound", source);
		Frames(1);
		Assert.Empty(Playing());
		Messenger<string>.Broadcast("loadlevel", "BTC_Menu_MainMenu");
		Frames(1);
		Assert.Null(GameObject.Find("ZillaBurnyBreatheSoundPrefab(Clone)"));
	}

	/// <summary>
	/// The clips are 10 s long, so 8 s plus 2 s reaches the end of the menu clip.
	/// </summary>
	[Fact]
	public void MusicFollowsTheScenePrefixAndTheOption()
	{
		AudioClip menu = new AudioClip("Menu", 10f), night = new AudioClip("Night", 10f);
		GameObject music = null;
		foreach (string scene in new[] { "BTC_Menu_Options", "BTC_Night_01", "BTC_Credits" }) Host.AddScene(scene, () => { });
		Scene("BTC_Menu_MainMenu", () =>
		{
			music = Make("Music", typeof(AudioSource), typeof(MusicManagerScript));
			music.GetComponent<MusicManagerScript>().m_LevelMusicList = new[]
			{
				new MusicManagerScript.LevelMusicInfo { m_LoadedLevelPrefix = "BTC_Menu", m_MusicClip = menu },
				new MusicManagerScript.LevelMusicInfo { m_LoadedLevelPrefix = "BTC_Night", m_MusicClip = night },
			};
		});
		Seconds(8f);
		// Options shares the "BTC_Menu" prefix, so the menu clip keeps playing instead of
		// restarting. It then stops at its 10 s end.
		Application.LoadLevelAsync("BTC_Menu_Options");
		Frames(1);
		Assert.True(music.audio.isPlaying);
		Seconds(2f);
		Assert.False(music.audio.isPlaying);
		// A round end starts the current clip again.
		Messenger<bool>.Broadcast("roundend", true);
		Assert.True(music.audio.isPlaying);
		Application.LoadLevelAsync("BTC_Night_01");
		Frames(1);
		// The "BTC_Night" prefix switches to the night clip.
		Assert.Same(night, music.audio.clip);
		Assert.True(music.audio.isPlaying);
		Host.PauseApp(true);
		Assert.False(music.audio.isPlaying);
		Host.PauseApp(false);
		Assert.True(music.audio.isPlaying);
		PlayerPrefs.SetString("BTC_Pref_Music", "Off");
		Messenger.Broadcast("optioncycleBTC_Pref_Music");
		Assert.False(music.audio.isPlaying);
		// The pref is set back to "On" without a broadcast. Credits match no prefix, so nothing
		// plays.
		PlayerPrefs.SetString("BTC_Pref_Music", "On");
		Application.LoadLevelAsync("BTC_Credits");
		Frames(1);
		Assert.False(music.audio.isPlaying);
	}
}
