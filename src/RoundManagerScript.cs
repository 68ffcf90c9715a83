/*
 * Runs one level's round. It broadcasts "roundstart" on the first Update and times the round from
 * the first "launchable pull" while not paused. The round ends in success once no Building,
 * CargoPlane or Enemy tagged object remains, or in failure on "zilla killed". After the end it
 * waits until the Yum objects settle, then broadcasts "roundend", records the result in
 * PlayerPrefs, shows the summary prefab and stops updating.
 */
using UnityEngine;

public class RoundManagerScript : MonoBehaviour
{

    private bool m_RoundStarted;
    private bool m_RoundOver;
    private bool m_RoundSuccess;
    /// <summary>
    /// Seconds of stillness required after the round ends; reset to 2.5 whenever a yum moves.
    /// </summary>
    public float m_RoundOverTime = 2.5f;
    public Transform m_RoundSummaryPrefab;
    private bool m_RoundTimeStarted;
    private float m_RoundStartTime;
    private bool m_TimeRound;
    private float m_RoundTime;
    private bool m_RoundActive = true;
    private bool m_CanSucceed = true;

    void Awake()
    {
        // The round's statistics start at zero, before any Start adds to them.
        CachedPlayerPrefs.SetInt("BTC_Pref_FireBallDamageValue", 0);
        CachedPlayerPrefs.SetInt("BTC_Pref_CollDamageValue", 0);
        CachedPlayerPrefs.SetInt("BTC_Pref_ExplosiveDamageValue", 0);
        CachedPlayerPrefs.SetInt("BTC_Pref_RoundBuildingsDestroyed", 0);
        CachedPlayerPrefs.SetInt("BTC_Pref_RoundEnemiesDestroyed", 0);
        PlayerPrefs.SetInt("BTC_Pref_YumsMaxValue", 0);
    }

    // Use this for initialization
    void Start()
    {
        Messenger.AddListener("pausegame", OnPauseGame);
        Messenger.AddListener("unpausegame", OnUnPauseGame);
        Messenger.AddListener("zilla killed", OnRoundEndEvent);
        Messenger<GameObject>.AddListener("launchable pull", OnRoundTimeStart);

        // Scenes with "BTC_WX" in their name can never be won by clearing targets.
        if (Application.loadedLevelName.IndexOf("BTC_WX") != -1)
        {
            m_CanSucceed = false;
        }
    }

    void OnDisable()
    {
        // Each listener added in Start is removed here, so the Messenger no longer calls this
        // instance once it is disabled.
        Messenger.RemoveListener("pausegame", OnPauseGame);
        Messenger.RemoveListener("unpausegame", OnUnPauseGame);
        Messenger.RemoveListener("zilla killed", OnRoundEndEvent);
        Messenger<GameObject>.RemoveListener("launchable pull", OnRoundTimeStart);
    }

    bool CheckForSuccess()
    {
        if (!m_CanSucceed) return false;
        if (GameObject.FindWithTag("Building"))
        {
            return false;
        }
        if (GameObject.FindWithTag("CargoPlane"))
        {
            return false;
        }
        if (GameObject.FindWithTag("Enemy"))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A yum under gravity counts as moving only above 2 units per second; a yum without gravity
    /// counts as moving at any speed.
    /// </summary>
    bool MovingYums()
    {
        // get all the yums
        GameObject[] yums = GameObject.FindGameObjectsWithTag("Yum");
        foreach (GameObject yum in yums)
        {
            // skipping if we have gravity and aren't moving
            if (yum.rigidbody.useGravity)
            {
                if (yum.rigidbody.velocity.magnitude <= 2.0f) continue;
            }
                // are any of them moving?
                return true;
        }
        return false;
    }

    void SetRoundOver(bool success)
    {
        // The elapsed time is stored at the moment the round ends, before the settling wait.
        CachedPlayerPrefs.SetFloat("BTC_Pref_RoundTimeElapsed", m_RoundTime);
        m_RoundOver = true;
        m_RoundSuccess = success;
    }

    void OnUnPauseGame()
    {
        if (m_RoundTimeStarted)
        {
            m_TimeRound = true;
        }
    }
    
    void OnPauseGame()
    {
        m_TimeRound = false;
    }

    void OnRoundEndEvent()
    {
        if (!m_RoundOver)
        {
            SetRoundOver(false);
        }
    }

    void OnRoundTimeStart(GameObject gob)
    {
        // Only the first pull starts the clock; later pulls do not reset it.
        if (!m_RoundTimeStarted)
        {
            m_RoundTimeStarted = true;
            m_TimeRound = true;
            m_RoundTime = 0;
        }
    }

    public float GetSeconds()
    {
        return m_RoundTime;
    }

    /// <summary>
    /// Formats minutes, seconds and hundredths. For example, 83.456 s gives allSeconds 8345, which
    /// is 1 minute, 23 seconds and 45 hundredths, shown as "1:23.45".
    /// </summary>
    public string GetSecondsString()
    {
        float seconds = m_RoundTime;
        int allSeconds = (int)(seconds * 100);
        int minutes = allSeconds / 6000;
        int secs = (allSeconds % 6000) / 100;
        int mils = allSeconds % 100;

        return string.Format("{0:0}:{1:00}.{2:00}", minutes, secs, mils);
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_RoundActive) return;

        if (!m_RoundStarted)
        {
            Messenger.Broadcast("roundstart");
            m_RoundStarted = true;
        }

        // Success is checked every frame until the round is over, and it stops the clock; a
        // failure leaves the clock running.
        if (!m_RoundOver && CheckForSuccess())
        {
            SetRoundOver(true);
            m_TimeRound = false;
        }

        if (m_TimeRound)
        {
            m_RoundTime += Time.deltaTime;
        }

        if (m_RoundOver && m_RoundOverTime > 0)
        {
            m_RoundOverTime -= Time.deltaTime;

            if (MovingYums())
            {
                m_RoundOverTime = 2.5f;
            }

            if (m_RoundOverTime <= 0)
            {
                Messenger<bool>.Broadcast("roundend", m_RoundSuccess);
                // The result, the last level and its completion flag, read by the summary and the level buttons.
                PlayerPrefs.SetInt("BTC_Pref_RoundResult", m_RoundSuccess ? 1 : 0);
                PlayerPrefs.SetString("BTC_Pref_LastLevel", Application.loadedLevelName);
                if (m_RoundSuccess)
                {
                    PlayerPrefs.SetInt(Application.loadedLevelName, 1);
                }
                if (m_RoundSummaryPrefab)
                {
                    Instantiate(m_RoundSummaryPrefab);
                }
                // Stops all further Update work for this round.
                m_RoundActive = false;
             }
        }
    }
}
