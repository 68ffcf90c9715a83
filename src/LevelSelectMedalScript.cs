/*
 * Shows a medal on a level select button. It uses its parent's level name and the encrypted high
 * score for that level to ask LoadManagerScript for a medal index.
 */
using UnityEngine;

public class LevelSelectMedalScript : MonoBehaviour
{
	public Texture[]
		m_MedalTexture;
	
	bool
		m_MedalEnabled;
	
	// Use this for initialization
	void Start ()
	{
		m_MedalEnabled = false;
		guiTexture.enabled = false;
		LevelSelectButtonScript levelSelect = transform.parent.GetComponent<LevelSelectButtonScript>();
		GameObject loadManObj = GameObject.FindWithTag("LoadManager");
		if( loadManObj )
		{
			LoadManagerScript loadManScript = loadManObj.GetComponent<LoadManagerScript>();
			int medalIndex = loadManScript.GetMedalIndex( levelSelect.m_LevelName, EncryptedPlayerPrefs.GetInt("BTC_HighScore_Encrypt_" + levelSelect.m_LevelName, 0 ));
			// A negative index, or one past the end of m_MedalTexture, leaves the medal hidden.
			if( medalIndex >= 0 && m_MedalTexture.Length > medalIndex )
			{
				m_MedalEnabled = guiTexture.enabled = true;
				guiTexture.texture = m_MedalTexture[medalIndex];
			}
		}
	}
	
	void OnScrollOnScreen()
	{
		// Reached through the parent's BroadcastMessage, so the medal reappears only if Start
		// enabled it.
		guiTexture.enabled = m_MedalEnabled;
	}
	
	void OnScrollOffScreen()
	{
		guiTexture.enabled = false;
	}
}
