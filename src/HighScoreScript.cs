/*
 * Shows the saved best score for the current level and keeps it current. Start hides the text and
 * its children, reads the best from encrypted prefs under a key built from the level name, and
 * subscribes to three messenger events, which OnDisable removes. Every reported score hides the
 * display. A higher score is saved and shown again, and each report is passed on to a tagged
 * online tables manager. The last-count event calls the online and ad managers.
 */
using UnityEngine;

public class HighScoreScript : MonoBehaviour
{
	private int m_Score = 0;		// The player's score.
	/// <summary>
	/// -1 until Start reads the stored value. A stored 0, which is also the default when no value
	/// is saved, keeps the display hidden.
	/// </summary>
	private int m_HighScore = -1;
	
	public string m_AppendText = "Best: ";

	void Start()
	{
		guiText.enabled = false;
		foreach( Transform child in this.transform )
		{
			if( child.guiText )
				child.guiText.enabled = false;
			if( child.guiTexture )
				child.guiTexture.enabled = false;
		}
		
		// Check if there is a high score for this level.
		m_HighScore = EncryptedPlayerPrefs.GetInt( "BTC_HighScore_Encrypt_" + Application.loadedLevelName, 0 );
		
		UpdateHighScoreText();
		
		Messenger<int>.AddListener( "updatehighscore", SetHighScore);
		Messenger.AddListener( "LastCountDone", FinalHighScore );
		Messenger<bool>.AddListener( "roundend", OnRoundEnd );
	}
	
	void OnDisable()
	{
		Messenger<int>.RemoveListener( "updatehighscore", SetHighScore);
		Messenger.RemoveListener( "LastCountDone", FinalHighScore );
		Messenger<bool>.RemoveListener( "roundend", OnRoundEnd );
	}
	
	void UpdateHighScoreText()
	{
		// Only a positive best is shown, so a level with no saved score stays hidden. This method
		// only enables things; it never hides them.
		if( m_HighScore > 0 )
		{
			guiText.text = m_AppendText + m_HighScore;
			
			guiText.enabled = true;
			foreach( Transform child in this.transform )
			{
				if( child.guiText )
					child.guiText.enabled = true;
				if( child.guiTexture )
					child.guiTexture.enabled = true;
			}
		}
	}
	
	void FinalHighScore()
	{
		GameObject onlineMan = GameObject.FindWithTag( "OnlineTablesManager" );
		if( onlineMan )
		{
			onlineMan.GetComponent<OnlineTablesManagerScript>().OnDelayedHighScoreUpdate();
		}
		
		GameObject admanager = GameObject.FindWithTag( "AdManager" );
		if( admanager )
		{
			AdMobAndroidAddAdapter script = admanager.GetComponent<AdMobAndroidAddAdapter>();
			script.OnFinalScore();
		}
	}
	
	void SetHighScore( int score )
	{
		// Hidden on every report; a new best below shows it again.
		guiText.enabled = false;
		foreach( Transform child in this.transform )
		{
			if( child.guiText )
				child.guiText.enabled = false;
			if( child.guiTexture )
				child.guiTexture.enabled = false;
		}
		
		// The test is strictly greater, so a score equal to the best neither saves nor reshows.
		// For example, with a best of 1200, a report of 1200 leaves the display hidden after the
		// step above.
		if( score > m_HighScore )
		{
			m_HighScore = score;
			EncryptedPlayerPrefs.SetInt( "BTC_HighScore_Encrypt_" + Application.loadedLevelName, m_HighScore );
			UpdateHighScoreText();
		}
		
		GameObject onlineMan = GameObject.FindWithTag( "OnlineTablesManager" );
		if( onlineMan )
		{
			onlineMan.GetComponent<OnlineTablesManagerScript>().OnHighScoreUpdate( score );
		}
	}
	
	void OnRoundEnd( bool success )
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
