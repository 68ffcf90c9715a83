/*
 * Confirm button for the skip-level dialog. The first click closes the dialog, takes 250 from the
 * encrypted wallet, marks the level as passed, unpauses, flags an award and requests the next
 * level.
 */
using UnityEngine;

public class SkipLevelConfirmScript : MonoBehaviour
{
	bool m_CanClick = true;

	void Start()
	{
		gameObject.AddComponent( "ButtonClickScript" );
	}
	
	void OnButtonClick()
	{
		if( m_CanClick )
		{
			GameObject skipLevelDialog = GameObject.FindGameObjectWithTag( "SkipLevelDialog" );
			if( skipLevelDialog )
			{
				Destroy( skipLevelDialog );
			}
		
			// Deduct cost.
			EncryptedPlayerPrefs.SetInt( "BTC_Wallet", (EncryptedPlayerPrefs.GetInt( "BTC_Wallet", 0 ) - 250) );
			
			// Set as success.
			PlayerPrefs.SetInt( Application.loadedLevelName, 1 );
			
			// Unpause game.
			Messenger.Broadcast( "unpausegame" );
			
			// Flag for award.
			Messenger.Broadcast( "bucksawarded" );
			
			// Blocks any further clicks, so the 250 is deducted only once for this button.
			m_CanClick = false;
			Messenger<string>.Broadcast( "loadlevel", "NextLevel" );
			Messenger.Broadcast( "buttonclicksound" );
		}
	}

}
