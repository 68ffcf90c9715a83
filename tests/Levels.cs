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
		return new LoadManagerScript.LevelProgressionInfo
		{
			m_LevelName = name, m_NextLevelName = next, m_StageNameOverride = string.Empty,
			m_BronzeScore = 100, m_SilverScore = 200, m_GoldScore = 300,
		};
	}
}
