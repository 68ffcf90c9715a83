/*
 * Opens a skip-level dialog. The button is shown only when the last played level is not completed
 * and bank plus wallet reach 250.
 */
using UnityEngine;

public class SkipLevelSelectButtonScript : MonoBehaviour
{
	public
	Transform
		m_SkipDialogPrefab;
	
	// Use this for initialization
	void Start ()
	{
		gameObject.AddComponent(typeof(ButtonClickScript));
		
		int totalMoney = EncryptedPlayerPrefs.GetInt("BTC_Bank", 0) + EncryptedPlayerPrefs.GetInt("BTC_Wallet", 0);
		// For example, 200 in the bank and 40 in the wallet total 240, which is under 250, so the
		// button hides.
		if( PlayerPrefs.GetInt(PlayerPrefs.GetString("BTC_Pref_LastLevel")) == 1 || totalMoney < 250 )
		{
			guiTexture.enabled = false;
		}
	}
	
	void OnButtonClick()
	{
		GameObject skipMenuObj = GameObject.FindGameObjectWithTag("SkipLevelDialog");
		// Only one dialog exists at a time: nothing is created while a tagged dialog exists.
		if( !skipMenuObj )
		{
			if( m_SkipDialogPrefab )
				GameObject.Instantiate( m_SkipDialogPrefab );
			Messenger.Broadcast("buttonclicksound");
		}
	}
}
