/*
 * A level select button that is hidden unless the level saved as last played has its completion
 * preference set to 1.
 */
using UnityEngine;

public class NextLevelSelectButtonScript : LevelSelectButtonScript
{
	// Use this for initialization
	protected virtual void Start ()
	{
		base.Start();
		if( PlayerPrefs.GetInt(PlayerPrefs.GetString("BTC_Pref_LastLevel")) != 1 )
		{
			guiTexture.enabled = false;
		}
	}
}
