/*
 * Persistent scene-loading manager. Other scripts broadcast "loadlevel" with a scene name or a
 * pseudo-name. OnLoadLevel turns that into a real scene name, and Update starts the asynchronous
 * load 0.15 seconds later. While the load waits, the GUITexture overlays in m_LoadTextureList fade
 * in. OnLevelWasLoaded sets the fade target back to zero once the requested scene arrives, and
 * Update hides each overlay when it is fully transparent. The stage and level tables answer
 * progression queries: next or required level, medal thresholds, combined stage scores and
 * per-stage material swaps. AwardBucks turns stored high scores into medal bucks; it runs on every
 * load request and shortly after each high score update.
 */
using UnityEngine;

public class LoadManagerScript : MonoBehaviour
{

    /// <summary>
    /// One level's row: its successor, its three medal thresholds, and whether its high score is
    /// added into its stage's combined score. When m_ApplyToCombined is false, m_StageNameOverride
    /// is reported as the name for that level's score instead of the stage's name.
    /// </summary>
    [System.Serializable]
    public class LevelProgressionInfo
    {
        public string m_LevelName;
        public string m_NextLevelName;
        public int m_BronzeScore;
        public int m_SilverScore;
        public int m_GoldScore;
        public string m_StageNameOverride;
        public bool m_ApplyToCombined = true;
    }

    /// <summary>
    /// Matches a mesh whose materials correspond one-to-one with m_MatList. It then replaces them
    /// with m_SwapMatList and sets the color property named m_ColorName; see UpdateStageVisuals.
    /// </summary>
    [System.Serializable]
    public class StageVisualsInfo
    {
        public Material[] m_MatList;
        public Material[] m_SwapMatList;
        public string m_ColorName;
        public Color m_Color;
    }

    /// <summary>
    /// A named stage, with its level rows and the visual swaps applied to objects in its levels.
    /// </summary>
    [System.Serializable]
    public class StageProgressionInfo
    {
        public string m_StageName;
        public LevelProgressionInfo[] m_LevelProgressionList;
        public StageVisualsInfo[] m_StageVisualsList;
    }

    /// <summary>
    /// Pairs a scene-name prefix with a texture.
    /// </summary>
    [System.Serializable]
    public class LoadTextureInfo
    {
        public string m_LoadedLevelPrefix;
        public Texture m_LoadTexture;
    }

    /// <summary>
    /// Seconds left before Update starts the pending load. Each request sets it to 0.15, and Update
    /// keeps decrementing it past zero.
    /// </summary>
    private float m_LoadLevelTimer;
    /// <summary>
    /// Scene most recently passed to LoadLevelAsync. OnLevelWasLoaded compares the loaded scene
    /// against it to know when to fade the overlay out, then clears it.
    /// </summary>
    private string m_LastLoadLevelName = string.Empty;
    /// <summary>
    /// Pending scene to load; empty means nothing is pending.
    /// </summary>
    private string m_LoadLevelName = string.Empty;
    /// <summary>
    /// Scene to return to from the store or bucks screens. It is captured on "ToStore" and
    /// "ToBucks" and cleared on "LeaveStore" or "LeaveBucks".
    /// </summary>
    private string m_PrevMenuName = string.Empty;
    public StageProgressionInfo[] m_StageProgressionList;
    public float m_FadeRate = 15;
    /// <summary>
    /// Overlay alpha now and its target: the target is 1 while a load is pending and 0 after the
    /// requested scene has loaded.
    /// </summary>
    private float m_CurrentFadeAlpha;
    private float m_DesiredFadeAlpha;
    /// <summary>
    /// Overlay objects; each must carry a GUITexture, which this script enables, fades and
    /// disables.
    /// </summary>
    public GameObject[] m_LoadTextureList;

    // Use this for initialization
    void Start()
    {
        // Survives scene loads so the pending load, the fade and the listeners carry across
        // scenes.
        DontDestroyOnLoad(transform.gameObject);
        Messenger<string>.AddListener("loadlevel", OnLoadLevel);
        Messenger<int>.AddListener("updatehighscore", OnHighScoreUpdate);
    }

    /// <summary>
    /// Shown at most once. On its first call it redirects the pending load to the bucks award menu
    /// for the given source, e.g. "BTC_Menu_AwardBucks_NextLevel", if the player holds any bucks.
    /// It sets the flag either way, so if the first call finds zero bucks, the screen is never
    /// shown.
    /// </summary>
    void ShowAwardsScreen(string levelName)
    {
        if (PlayerPrefs.GetInt("BTC_Pref_AwardBucksShown4") == 0)
        {
            int bucksTotal = EncryptedPlayerPrefs.GetInt("BTC_Bank", 0) + EncryptedPlayerPrefs.GetInt("BTC_Wallet", 0);
            if (bucksTotal > 0)
            {
                m_LoadLevelName = "BTC_Menu_AwardBucks_" + levelName;
            }
            PlayerPrefs.SetInt("BTC_Pref_AwardBucksShown4", 1);
        }
    }

    /// <summary>
    /// Handler for "loadlevel". Bucks are awarded first, so the wallet total read by
    /// ShowAwardsScreen already includes them. Pseudo-names are then translated; any other string
    /// is used as the scene name itself.
    /// </summary>
    void OnLoadLevel(string levelName)
    {
        m_LoadLevelTimer = 0.15f;
        m_LoadLevelName = levelName;

        AwardBucks();

        if (m_LoadLevelName == "ToBucks")
        {
            m_LoadLevelName = "BTC_Menu_AwardBucks_Button";
            // Remember where to return on "LeaveBucks".
            m_PrevMenuName = Application.loadedLevelName;
        }
        else if (m_LoadLevelName == "FromChars")
        {
            m_LoadLevelName = "BTC_Menu_Unlocks";
        }
        else if (m_LoadLevelName == "ToStore")
        {
            m_LoadLevelName = "BTC_Menu_Unlocks";
            m_PrevMenuName = Application.loadedLevelName;
        }
        else if (m_LoadLevelName == "LeaveStore" || m_LoadLevelName == "LeaveBucks")
        {
            // With no remembered menu, fall back to the main menu.
            m_LoadLevelName = (m_PrevMenuName == string.Empty) ? "BTC_Menu_MainMenu" : m_PrevMenuName;
            m_PrevMenuName = string.Empty;
        }
        else if (m_LoadLevelName == "LevelSelect")
        {
            // Set by OnLevelWasLoaded whenever a level select scene is shown.
            m_LoadLevelName = PlayerPrefs.GetString("BTC_Pref_LastLevelSelect");
            ShowAwardsScreen("LevelSelect");
        }
        else if (m_LoadLevelName == "Replay" || m_LoadLevelName == "Retry")
        {
            // Replay and Retry both reload the current scene.
            m_LoadLevelName = Application.loadedLevelName;
        }
        else if (m_LoadLevelName == "ReplayLast")
        {
            m_LoadLevelName = PlayerPrefs.GetString("BTC_Pref_LastLevel");
        }
        else if (m_LoadLevelName == "NextLevel")
        {
            // Level after the one the last round was played in, as recorded by RoundManagerScript.
            // If that level has no row, the result is empty and nothing is left pending, though
            // the overlay still fades in.
            m_LoadLevelName = GetNextLevel(PlayerPrefs.GetString("BTC_Pref_LastLevel"));
            ShowAwardsScreen("NextLevel");
        }

        // Fade the overlays in; the current alpha is reset to 0 only when the list has at least
        // one entry.
        m_DesiredFadeAlpha = 1;

        // set all the guitextures alpha to 0
        foreach (GameObject loadTexture in m_LoadTextureList)
        {
            m_CurrentFadeAlpha = 0;
            UpdateAlpha(loadTexture.transform, m_CurrentFadeAlpha);
            // Enabled here because Update fades only enabled overlays.
            loadTexture.guiTexture.enabled = true;
        }
    }

    void OnHighScoreUpdate(int highScore)
    {
        // Runs AwardBucks 0.1 seconds later rather than inside the broadcast; the score argument
        // itself is not used.
        Invoke("AwardBucks", 0.1f);
    }

    /// <summary>
    /// Stage containing the loaded scene, matched by exact name. The first match wins; the result
    /// is empty when the scene is in no stage.
    /// </summary>
    public string GetCurrentStageName()
    {
        foreach (StageProgressionInfo stageProg in m_StageProgressionList)
        {
            foreach (LevelProgressionInfo lvlProg in stageProg.m_LevelProgressionList)
            {
                if (lvlProg.m_LevelName == Application.loadedLevelName)
                {
                    return stageProg.m_StageName;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Recolors obj for the current stage. A visuals entry matches when it has as many materials as
    /// obj and each obj material name contains the entry's material name at the same index. Runtime
    /// material instances carry an " (Instance)" suffix, hence the substring test. Only the first
    /// matching entry is applied.
    /// </summary>
    public void UpdateStageVisuals(GameObject obj)
    {
        string stageName = GetCurrentStageName();
        // find our stage info from the name
        foreach (StageProgressionInfo stageInfo in m_StageProgressionList)
        {
            if (stageInfo.m_StageName == stageName)
            {
                MeshRenderer objMR = obj.GetComponent<MeshRenderer>();
                // Without a MeshRenderer there is nothing to match, so move on to the next stage
                // row.
                if (!objMR) continue;

                foreach (StageVisualsInfo stageVis in stageInfo.m_StageVisualsList)
                {
                    if (stageVis.m_MatList.Length != objMR.materials.Length)
                        continue;

                    // top have a material match, same amount of materials and their "IndexOf()" checks out
                    bool fullMatMatch = true;
                    for (int matIndex = 0; matIndex < stageVis.m_MatList.Length; matIndex++ )
                    {
                        if (objMR.materials[matIndex].name.IndexOf(stageVis.m_MatList[matIndex].name) == -1)
                        {
                            fullMatMatch = false;
                            break;
                        }
                    }

                    if (fullMatMatch)
                    {
                        // ok we found our mesh, replace SwapMaterials if there are any
                        if (stageVis.m_SwapMatList.Length > 0)
                        {
                            // Replaces the whole array; its length need not equal the pattern
                            // list's.
                            objMR.materials = stageVis.m_SwapMatList;
                        }
                        // set the color, unless this bit is empty
                        if (stageVis.m_ColorName != string.Empty)
                        {
                            // .material is the first material, so only that one gets the color.
                            objMR.material.SetColor(stageVis.m_ColorName, stageVis.m_Color);
                        }
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reverse of GetNextLevel: returns the level whose successor is levelName, i.e. the one that
    /// comes before it. Scenes with "BTC_Menu" in their name and unlisted levels require nothing
    /// and return empty.
    /// </summary>
    public string GetRequiredLevel(string levelName)
    {
        // if we're a menu, don't worry about it
        if (levelName.IndexOf("BTC_Menu") != -1)
            {
            return string.Empty;
            }

        // if we don't have any progression info, don't worry about it
        if (m_StageProgressionList.Length <= 0)
        {
            return string.Empty;
        }

        foreach (StageProgressionInfo stageProg in m_StageProgressionList)
        {
            foreach (LevelProgressionInfo lvlProg in stageProg.m_LevelProgressionList)
            {
                if (lvlProg.m_NextLevelName == levelName)
                {
                    return lvlProg.m_LevelName;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Successor of levelName from the first row with that name; empty when the level is not listed
    /// or no stages are configured.
    /// </summary>
    public string GetNextLevel(string levelName)
    {
        if (m_StageProgressionList.Length <= 0)
        {

            return string.Empty;
        }

        foreach (StageProgressionInfo stageProg in m_StageProgressionList)
        {
            foreach (LevelProgressionInfo lvlProg in stageProg.m_LevelProgressionList)
            {
                if (lvlProg.m_LevelName == levelName)
                {
                    return lvlProg.m_NextLevelName;
                }
            }
        }
        return string.Empty;
    }

    // returns the next medal, including your current medal if you haven't reached it yet
    public int GetNextMedalScore(string levelName, int highScore)
    {
        // With bronze 100, silver 200 and gold 300: a score of 50 gives 100 and 150 gives 200. A
        // score of 300 or more gives -1, as does an unlisted level.
        int result = -1;
        // sort of lame, but whatever
        foreach (StageProgressionInfo stageProg in m_StageProgressionList)
        {
            foreach (LevelProgressionInfo lvlProg in stageProg.m_LevelProgressionList)
            {
                if (lvlProg.m_LevelName == levelName)
                {
                    if (highScore < lvlProg.m_BronzeScore)
                        {
                            return lvlProg.m_BronzeScore;
                        }
                    if (highScore < lvlProg.m_SilverScore)
                    {
                        return lvlProg.m_SilverScore;
                    }
                    if (highScore < lvlProg.m_GoldScore)
                    {
                        return lvlProg.m_GoldScore;
                    }
                    break;
                }
            }
        }
        return result;
    }

    // returns the highest medal reached
    public int GetMedalIndex(string levelName, int highScore)
    {
        // 0 is bronze, 1 silver, 2 gold. With thresholds of 100/200/300, a score of 250 gives 1,
        // while 99 gives -1, as does an unlisted level.
        int result = -1;
        // sort of lame, but whatever
        foreach (StageProgressionInfo stageProg in m_StageProgressionList)
        {
            foreach (LevelProgressionInfo lvlProg in stageProg.m_LevelProgressionList)
            {
                if (lvlProg.m_LevelName == levelName)
                {
                    if (highScore >= lvlProg.m_GoldScore)
                    {
                        return 2;
                    }
                    if (highScore >= lvlProg.m_SilverScore)
                    {
                        return 1;
                    }
                    if (highScore >= lvlProg.m_BronzeScore)
                    {
                        return 0;
                    }
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Score reported for levelName's stage. Example: stage "S" has A and B counting toward the
    /// combined score at 100 and 250, and C not counting at 400. A or B yields 350 with stageName
    /// "S"; C yields 400 with C's m_StageNameOverride. An unlisted level yields 0 and an empty
    /// name. High scores are read from plain PlayerPrefs under the "BTC_HighScore_Encrypt_" keys.
    /// </summary>
    public int GetCombinedStageScore(string levelName, out string stageName)
    {
        stageName = string.Empty;
        int combinedScore = 0;
        bool isCombined = false;
        // sort of lame, but whatever
        if (m_StageProgressionList.Length > 0)
        {
            foreach (StageProgressionInfo stageProg in m_StageProgressionList)
            {
                if (stageProg.m_LevelProgressionList.Length <= 0) continue;

                foreach (LevelProgressionInfo lvlProg in stageProg.m_LevelProgressionList)
                {
                    if (lvlProg.m_LevelName == levelName)
                    {
                        if (lvlProg.m_ApplyToCombined)
                        {
                            isCombined = true;
                        }
                        else
                        {
                            stageName = lvlProg.m_StageNameOverride;
                            // Not combined: report this level's own high score alone.
                            return PlayerPrefs.GetInt("BTC_HighScore_Encrypt_" + lvlProg.m_LevelName, 0);
                        }
                        break;
                    }
                }
                // add in the rest of our levels
                if (isCombined)
                {
                    stageName = stageProg.m_StageName;
                    foreach (LevelProgressionInfo lvlProg in stageProg.m_LevelProgressionList)
                    {
                        if (lvlProg.m_ApplyToCombined)
                        {
                            combinedScore += PlayerPrefs.GetInt("BTC_HighScore_Encrypt_" + lvlProg.m_LevelName, 0);
                        }
                    }
                    // Only the first stage containing the level is summed.
                    break;
                }
            }
        }
        return combinedScore;
    }

    /// <summary>
    /// Pays bucks for medals: each level is worth 2, 5 or 15 for bronze, silver or gold. The last
    /// award per level is stored, so only an upgrade pays, and it pays the difference. Example: a
    /// level stored at 5 that now reaches gold stores 15 and adds 10; running again adds nothing.
    /// Every configured level is checked, not only the one just played.
    /// </summary>
    void AwardBucks()
    {
        int wallet = 0;
        // sort of lame, but whatever
        if (m_StageProgressionList.Length > 0)
        {
            foreach (StageProgressionInfo stageProg in m_StageProgressionList)
            {
                if (stageProg.m_LevelProgressionList.Length <= 0) continue;

                foreach (LevelProgressionInfo lvlProg in stageProg.m_LevelProgressionList)
                {
                    int highScore = PlayerPrefs.GetInt("BTC_HighScore_Encrypt_" + lvlProg.m_LevelName, 0);
                    int score = 0;
                    if (highScore >= lvlProg.m_GoldScore)
                    {
                        score = 15;
                    }
                    else if (highScore >= lvlProg.m_SilverScore)
                    {
                        score = 5;
                    }
                    else if (highScore >= lvlProg.m_BronzeScore)
                    {
                        score = 2;
                    }
                    // since we're not updating PlayerPrefs store front and back in EncryptedPlayerPrefs,
                    // if we send it when we load the level, it'll overwrite EncryptedPlayerPrefs, which
                    // is the main data we want sent online
                    int prevAward = EncryptedPlayerPrefs.GetInt("BTC_Award_" + lvlProg.m_LevelName, 0);
                    if (prevAward < score)
                    {
                        EncryptedPlayerPrefs.SetInt("BTC_Award_" + lvlProg.m_LevelName, score);
                        wallet += (score - prevAward);
                    }
                }
            }
        }
        // "bucksawarded" is broadcast even when nothing was added. ShowAwardsScreen counts this
        // wallet together with the bank.
        EncryptedPlayerPrefs.SetInt("BTC_Wallet", EncryptedPlayerPrefs.GetInt("BTC_Wallet") + wallet);
        Messenger.Broadcast("bucksawarded");
    }

    void OnLevelWasLoaded(int levelIndex)
    {
        // Remember level select scenes, but not award screens, as the target of the "LevelSelect"
        // pseudo-name.
        if (Application.loadedLevelName.IndexOf("_LevelSelect") != -1 && Application.loadedLevelName.IndexOf("Award") == -1)
        {
            PlayerPrefs.SetString("BTC_Pref_LastLevelSelect", Application.loadedLevelName);
        }

        // A loaded scene other than the one last requested leaves the fade target unchanged.
        if (Application.loadedLevelName == m_LastLoadLevelName)
        {
            m_LastLoadLevelName = string.Empty;
            m_DesiredFadeAlpha = 0;
        }
    }

    /// <summary>
    /// GUITexture.color returns a struct copy, so the color is read, edited and written back.
    /// </summary>
    void UpdateAlpha(Transform guiTrans, float alpha)
    {
        Color color = guiTrans.guiTexture.color;
        color.a = alpha;
        guiTrans.guiTexture.color = color;
    }

    // Update is called once per frame
    void Update()
    {
        // The delay gives the fade time to start before the load begins. Clearing m_LoadLevelName
        // afterwards keeps the load from being started again on every frame.
        m_LoadLevelTimer -= Time.deltaTime;
        if (m_LoadLevelTimer < 0 && m_LoadLevelName != string.Empty)
        {
            Application.LoadLevelAsync(m_LoadLevelName);
            m_LastLoadLevelName = m_LoadLevelName;
            m_LoadLevelName = string.Empty;
        }

        // m_FadeRate is per second: at 15 a full fade takes a fifteenth of a second.
        m_CurrentFadeAlpha = Mathf.MoveTowards(m_CurrentFadeAlpha, m_DesiredFadeAlpha, m_FadeRate * Time.deltaTime);
        foreach (GameObject loadTexture in m_LoadTextureList)
        {
            if (loadTexture.guiTexture.enabled)
            {
                UpdateAlpha(loadTexture.transform, m_CurrentFadeAlpha);
                // Once fully transparent, the overlay is disabled so it stops drawing and drops
                // out of this loop until the next request.
                if (m_CurrentFadeAlpha <= 0)
                {
                    loadTexture.guiTexture.enabled = false;
                }
            }
        }
    }
}
