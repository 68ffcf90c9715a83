/*
 * Every frame, asks the load manager for the score the next medal on this level needs and shows it
 * after m_AppendText. When the answer is 0 or less, it hides the text and its children.
 */
using UnityEngine;

public class RoundSummaryNextMedalScript : MonoBehaviour
{
	LoadManagerScript m_LoadManager;
	public string m_AppendText = "Next Medal: ";
	
	void Start()
	{
		guiText.enabled = false;
		
		GameObject loadMan = GameObject.FindWithTag( "LoadManager" );
		if( loadMan )
		{
			m_LoadManager = loadMan.GetComponent<LoadManagerScript>();
		}
	}
	
	void OnDisable()
	{
		
	}
	
	void Update()
	{
		if( m_LoadManager )
		{
			// Passes the saved total damage, or 0 if none is saved. The query runs every frame, so
			// a change in prefs shows on the next frame.
			int nextMedalScore = m_LoadManager.GetNextMedalScore( Application.loadedLevelName, CachedPlayerPrefs.GetInt( "BTC_Pref_TotalCountDamage", 0 ) );
			if( nextMedalScore > 0 )
			{
				guiText.enabled = true;
				guiText.text = m_AppendText + nextMedalScore;
			}
			else
			{
				guiText.enabled = false;
				foreach( Transform child in this.transform )
				{
					if( child.guiText )
						child.guiText.enabled = false;
					if( child.guiTexture )
						child.guiTexture.enabled = false;
				}
			}
		}
	}
}
