using UnityEngine;
using Xunit;

// Sound and music (job 10).
public class SoundTests : GameTest
{
	[Fact]
	public void FreshInstallSoundOptionTurnsSoundsOff()
	{
		GameObject sound = null, option = null;
		Scene("BTC_Menu_Options", () =>
		{
			sound = Make("SoundManager", typeof(AudioSource), typeof(SoundManagerScript));
			sound.GetComponent<SoundManagerScript>().m_ButtonClickSound = new AudioClip("Click", 0.5f);
			option = Button("Sounds", new Vector3(0.5f, 0.5f, 0f), typeof(OptionCycleScript));
			option.GetComponent<OptionCycleScript>().m_PlayerPref = "BTC_Pref_Sounds";
			option.GetComponent<OptionCycleScript>().m_BroadcastChange = true;
		});
		Frames(1);
		Click(option);
		Assert.Equal("Off", PlayerPrefs.GetString("BTC_Pref_Sounds"));
		Messenger.Broadcast("buttonclicksound");
		Assert.False(sound.audio.isPlaying);
	}
}
