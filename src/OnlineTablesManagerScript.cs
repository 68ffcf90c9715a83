/*
 * Persistent on-screen texture and score reporter. It shows its GUITexture only in scenes listed
 * in m_ShowInLevelNameList and swaps textures on log-in and log-out. At a successful round end, it
 * adds the round's building and enemy counts to lifetime totals. High scores arrive in two steps:
 * OnHighScoreUpdate stores the score and stage name, then OnDelayedHighScoreUpdate submits the
 * stage's combined score to a Heyzap leaderboard one second later.
 */
using UnityEngine;

public class OnlineTablesManagerScript : MonoBehaviour
{
    public Texture m_LoggedInTexture;
    public Texture m_LoggedOutTexture;
    private bool m_LoggedIn = false;
    public string[] m_ShowInLevelNameList;
    
    /// <summary>
    /// Found by tag in Start; stays null if no object carries the "LoadManager" tag.
    /// </summary>
    private LoadManagerScript m_LoadManager;
    private int m_DelayedHighScore;
    private string m_DelayedHighScoreStageName;

    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(transform.gameObject);
        gameObject.AddComponent("ButtonClickScript");
        // get the load manager
        GameObject loadObj = GameObject.FindWithTag("LoadManager");
        if (loadObj)
        {
            m_LoadManager = loadObj.GetComponent<LoadManagerScript>();
        }
        HeyzapLib.load(0);
		
        if (m_LoggedOutTexture)
        {
            guiTexture.texture = m_LoggedOutTexture;
        }
        UpdateTextureState();

        Messenger.AddListener("roundstart", OnRoundStart);
        Messenger<bool>.AddListener("roundend", OnRoundEnd);
    }
	
	void OnDisable ()
	{	
	}

    void OnApplicationPause(bool pause)
    {
        //we wanted to resume the game
        if (!pause)
        {
        }
    }

    /// <summary>
    /// Hidden by default; shown only when the loaded scene's name exactly matches a listed name.
    /// </summary>
    void UpdateTextureState()
    {
        guiTexture.enabled = false;
        foreach (string levelName in m_ShowInLevelNameList)
        {
            if (Application.loadedLevelName == levelName)
            {
                guiTexture.enabled = true;
                break;
            }
        }
    }

    string PrefixTable()
    {
        string prefix = "BTC_";
        prefix += "FR_";
        return prefix;
    }

    void OnPlayerAuthenticated()
    {
    }

    void OnRoundStart()
    {
    }

    void OnRoundEnd(bool success)
    {
        // hack for waterfall, always let you award bucks
        if (Application.loadedLevelName.IndexOf("BTC_WX") != -1)
        {
            success = true;
        }

        // Round counters come from CachedPlayerPrefs, which RoundManagerScript.Awake zeroes for
        // each level, and are added to the encrypted lifetime totals.
        if (success)
        {
            // update our lifetime stats
            EncryptedPlayerPrefs.SetInt("BTC_Pref_BuildingsDestroyed",
                EncryptedPlayerPrefs.GetInt("BTC_Pref_BuildingsDestroyed") + CachedPlayerPrefs.GetInt("BTC_Pref_RoundBuildingsDestroyed", 0));
            EncryptedPlayerPrefs.SetInt("BTC_Pref_EnemiesDestroyed",
                EncryptedPlayerPrefs.GetInt("BTC_Pref_EnemiesDestroyed") + CachedPlayerPrefs.GetInt("BTC_Pref_RoundEnemiesDestroyed", 0));
        }
    }

    void DelayedHighScoreUpdate()
    {
        // Runs only on Android, with Heyzap supported and a stored positive score. Stages without
        // a leaderboard id below submit nothing.
        if (m_DelayedHighScore > 0 && Application.platform == RuntimePlatform.Android && HeyzapLib.isSupported())
        {
            string leaderboard = string.Empty;
            if (m_DelayedHighScoreStageName == "Night")
            {
                leaderboard = "WJN";
            }
            else if (m_DelayedHighScoreStageName == "Dawn")
            {
                leaderboard = "WJS";
            }
            else if (m_DelayedHighScoreStageName == "Space")
            {
                leaderboard = "WJp";
            }
            else if (m_DelayedHighScoreStageName == "Battle1")
            {
                leaderboard = "WJK";
            }
            else if (m_DelayedHighScoreStageName == "Battle2")
            {
                leaderboard = "WJo";
            }
            else if (m_DelayedHighScoreStageName == "Battle3")
            {
                leaderboard = "WJG";
            }
            else if (m_DelayedHighScoreStageName == "Battle4")
            {
                leaderboard = "WUf";
            }
            if (leaderboard != string.Empty)
            {
                // The raw score is saved first. m_DelayedHighScore is then replaced by the
                // combined stage score, which is what gets submitted, e.g. 350 as "350" with the
                // label "350 points".
                EncryptedPlayerPrefs.SetInt("BTC_DelayedHighScore", m_DelayedHighScore);
                string stageName = string.Empty;
                // Uses the scene loaded at the time of this call, one second after the request.
                m_DelayedHighScore = m_LoadManager.GetCombinedStageScore(Application.loadedLevelName, out stageName);
                HeyzapLib.submitScore(string.Empty + m_DelayedHighScore, m_DelayedHighScore + " points", leaderboard);
            }
        }
    }

    public void OnDelayedHighScoreUpdate()
    {
        // to prevent penalty if a level doesn't load above the highscore of the previous level
        Invoke("DelayedHighScoreUpdate", 1.0f);
    }

    /// <summary>
    /// Stores the score and the stage name reported by GetCombinedStageScore; without a
    /// LoadManagerScript nothing is stored.
    /// </summary>
    public void OnHighScoreUpdate(int score)
    {
        if (m_LoadManager)
        {
            string stageName = string.Empty;
            int combinedScore =  m_LoadManager.GetCombinedStageScore(Application.loadedLevelName, out stageName);
            // though combinedScore is always 0 at this point, since the high scorehasn't updated yet, put this here
            // in case we ever need it.
            m_DelayedHighScore = score;
            m_DelayedHighScoreStageName = stageName;
        }
    }

    void OnLevelWasLoaded(int levelIndex)
    {
        UpdateTextureState();
    }

    void OnLoggedIn()
    {
        if (m_LoggedInTexture)
        {
            guiTexture.texture = m_LoggedInTexture;
        }
    }
    void OnLoggedOut()
    {
        if (m_LoggedOutTexture)
        {
            guiTexture.texture = m_LoggedOutTexture;
        }
    }

    void OnButtonClick()
    {
        // let everyone know its the button, not an event, so we can filter out the ones we don't
        // want to use
        Messenger.Broadcast("buttonclicksound");
    }
}
