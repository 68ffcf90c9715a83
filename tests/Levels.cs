/*
 * Builds, in code, the scene objects the tests share: a load manager with one two-level stage and
 * a fade child, a main camera, a points pop-up prefab and a breakable building. It also builds a
 * round summary prefab whose counters chain into each other, and a round manager that holds that
 * summary. RoundTests looks up the load manager by the tag set here, so that tag must stay as it
 * is.
 */
using UnityEngine;

// The objects of a stage, built as the game's scenes hold them.
public static class Levels
{
	// A LoadManager with the stage "Night" of two levels (bronze, silver, gold at 100, 200, 300) and a fade texture.
	public static LoadManagerScript LoadManager()
	{
		GameObject go = new GameObject("LoadManager");
		go.tag = "LoadManager";
		LoadManagerScript load = go.AddComponent<LoadManagerScript>();
		// The fade is a child of the manager and the first entry of m_LoadTextureList, which
		// FadeCoversTheLoadAndClearsAfterIt reads at index 0.
		GameObject fade = new GameObject("Fade");
		fade.AddComponent<GUITexture>();
		fade.transform.parent = go.transform;
		load.m_LoadTextureList = new[] { fade };
		load.m_StageProgressionList = new[]
		{
			new LoadManagerScript.StageProgressionInfo
			{
				m_StageName = "Night",
				m_StageVisualsList = new LoadManagerScript.StageVisualsInfo[0],
				m_LevelProgressionList = new[]
				{
					Level("BTC_Night_01", "BTC_Night_02"),
					Level("BTC_Night_02", string.Empty),
				},
			},
		};
		return load;
	}

	public static LoadManagerScript.LevelProgressionInfo Level(string name, string next)
	{
		// Every level shares thresholds 100/200/300 and an empty stage override; tests overwrite
		// these fields where they need other values.
		return new LoadManagerScript.LevelProgressionInfo
		{
			m_LevelName = name, m_NextLevelName = next, m_StageNameOverride = string.Empty,
			m_BronzeScore = 100, m_SilverScore = 200, m_GoldScore = 300,
		};
	}

	public static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		// At z -20 the camera is 20 units from the origin, a distance
		// PopUpFollowsItsWorldPointInItsColour builds into its expected screen height.
		go.transform.position = new Vector3(0f, 0f, -20f);
		return go.AddComponent<Camera>();
	}

	// The score pop-up a BreakableScript spawns.
	public static Transform Points()
	{
		GameObject go = Host.MakePrefab("Points");
		go.tag = "Points";
		go.AddComponent<GUIText>();
		go.AddComponent<PointsScript>();
		go.AddComponent<GUITextToWorldScript>();
		go.AddComponent<TextColorScript>();
		go.AddComponent<GUITextAltFontScript>();
		return go.transform;
	}

	// A building worth its health in fire points when it dies.
	public static GameObject Building(string name, Vector3 position, Transform points)
	{
		GameObject go = new GameObject(name);
		go.tag = "Building";
		go.transform.position = position;
		go.AddComponent<Collider>();
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<HealthScript>().m_DieTime = 0.5f;
		BreakableScript breakable = go.AddComponent<BreakableScript>();
		breakable.m_PointsPrefab = points;
		// With m_DeathPoints set, the building's death spawns the points prefab. In RoundTests a
		// building of health 42 ends as a summary total of 420.
		breakable.m_DeathPoints = true;
		return go;
	}

	// The round summary: a title, and counters that count the fire damage into the total and the total
	// into "updatehighscore".
	public static Transform Summary()
	{
		GameObject summary = Host.MakePrefab("RoundSummary");
		// The Fire counter adds its pref, times 10, into BTC_Pref_TotalCountDamage and then raises
		// "firecounted". That message starts the Total counter, which ends by raising
		// "updatehighscore" and the plain "LastCountDone".
		Child(summary, "Title").AddComponent<RoundSummaryTitleScript>();
		GUITextFromPlayerPrefScript fire = Child(summary, "Fire").AddComponent<GUITextFromPlayerPrefScript>();
		fire.m_PlayerPref = "BTC_Pref_FireBallDamageValue";
		fire.m_StringPref = false;
		fire.m_AddToPref = "BTC_Pref_TotalCountDamage";
		fire.m_AddToScoreMult = 10;
		fire.m_CountDoneEvent = "firecounted";
		GUITextFromPlayerPrefScript total = Child(summary, "Total").AddComponent<GUITextFromPlayerPrefScript>();
		total.m_PlayerPref = "BTC_Pref_TotalCountDamage";
		total.m_StringPref = false;
		total.m_StartCountEvent = "firecounted";
		total.m_CountDoneEvent = "updatehighscore";
		total.m_CountDoneStandardEvent = "LastCountDone";
		return summary.transform;
	}

	/// <summary>
	/// Each child carries a GUIText, since the summary scripts and RoundTests' SummaryText read
	/// guiText.
	/// </summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<GUIText>();
		go.transform.parent = parent.transform;
		return go;
	}

	public static RoundManagerScript RoundManager(Transform summary)
	{
		GameObject go = new GameObject("RoundManager");
		go.tag = "RoundManager";
		RoundManagerScript round = go.AddComponent<RoundManagerScript>();
		// WaterfallLevelsNeverSucceed passes null here and still gets its round ends.
		round.m_RoundSummaryPrefab = summary;
		return round;
	}
}
