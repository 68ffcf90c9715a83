/*
 * Pops up a record badge on the round summary once this level's stored best rises above the value
 * read at Start. It then broadcasts a sound message and shrinks the badge every frame.
 */
using UnityEngine;

public class RoundSummaryRecordScript : MonoBehaviour
{
	public float m_ScaleRate = 5f;
	
	int m_CurrentHighScore;
	
	void Start()
	{
		guiTexture.enabled = false;
		transform.localScale = new Vector3( 0.15f, 0.15f, 0 );
		// This baseline is taken only once, so any later save above it triggers the badge.
		m_CurrentHighScore = EncryptedPlayerPrefs.GetInt( "BTC_HighScore_Encrypt_" + Application.loadedLevelName, 0 );
	}
	
	void Update()
	{
		// The check runs only while the badge is hidden, so the sound plays once.
		if( !guiTexture.enabled &&
			EncryptedPlayerPrefs.GetInt( "BTC_HighScore_Encrypt_" + Application.loadedLevelName, 0 ) > m_CurrentHighScore )
		{
			// Display record.
			Messenger<GameObject>.Broadcast( "fireballimpactsound", null );
			guiTexture.enabled = true;
		}
		
		if( guiTexture.enabled )
		{
			transform.localScale = Vector3.Lerp ( transform.localScale, new Vector3(0,0,1), m_ScaleRate * Time.deltaTime );
		}
	}
}
