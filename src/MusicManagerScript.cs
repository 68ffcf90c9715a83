/*
 * Persistent music player. CheckToPlay runs after each scene load, on resume from pause and when
 * the music option changes. It picks the first entry whose prefix appears in the scene name and
 * plays that clip on this object's AudioSource. It stops the audio when music is off or no entry
 * matches.
 */
using UnityEngine;

public class MusicManagerScript : MonoBehaviour
{
    [System.Serializable]
    public class LevelMusicInfo
    {
        public string m_LoadedLevelPrefix;
        public AudioClip m_MusicClip;
    }

    public LevelMusicInfo[] m_LevelMusicList;
    
    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(transform.gameObject);

        Messenger.AddListener("optioncycleBTC_Pref_Music", OnOptionChanged);
        Messenger<bool>.AddListener("roundend", OnRoundEnd);
        CheckToPlay();
    }
    
    void OnOptionChanged()
    {
        CheckToPlay();
    }

    /// <summary>
    /// At round end, Play is called on the current clip if music is on.
    /// </summary>
    void OnRoundEnd(bool success)
    {
        // The option counts as "On" when it has never been set.
        if (PlayerPrefs.GetString("BTC_Pref_Music", "On") == "On")
        {
            audio.Play();
        }
    }

    void CheckToPlay()
    {
        bool audioPlaying = false;
        if (PlayerPrefs.GetString("BTC_Pref_Music", "On") == "On")
        {
            foreach (LevelMusicInfo lvlMusic in m_LevelMusicList)
            {
                if (Application.loadedLevelName.IndexOf(lvlMusic.m_LoadedLevelPrefix) != -1)
                {
                    // Same clip already playing: leave it running so it continues across scenes.
                    if (lvlMusic.m_MusicClip == audio.clip && audio.isPlaying)
                    {
                        audioPlaying = true;
                        break;
                    }
                    else if (lvlMusic.m_MusicClip != audio.clip || !audio.isPlaying)
                    {
                        audio.clip = lvlMusic.m_MusicClip;
                        audio.Play();
                        audioPlaying = true;
                        break;
                    }
                }
            }
        }
        if (!audioPlaying)
        {
            audio.Stop();
        }
    }

    /// <summary>
    /// Stop while paused; on resume, CheckToPlay starts whatever suits the current scene.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        if (!isPaused)
        {
            CheckToPlay();
        }
        else
        {
            audio.Stop();
        }
    }

    void OnApplicationQuit()
    {
        audio.Stop();
    }

    void OnLevelWasLoaded(int levelIndex)
    {
        CheckToPlay();
    }
}
