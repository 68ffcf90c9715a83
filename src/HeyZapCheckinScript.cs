/*
 * Builds check-in text from the loaded scene name, stored scores and the stage name reported by
 * LoadManagerScript, and sends it through HeyzapLib on click.
 */
using UnityEngine;
using System;

public class HeyZapCheckinScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Posts a Heyzap check-in with the score outside menus and a generic message inside them or
	/// without a load manager.
	/// </summary>
	void OnButtonClick()
	{
		Messenger.Broadcast("buttonclicksound");
		bool levelSelect = false;
		if( Application.loadedLevelName.IndexOf("Menu") == -1 )
		{
			string checkinText = "Check out Burn The City! I scored ";
			GameObject loadManObj = GameObject.FindWithTag("LoadManager");
			if( loadManObj )
			{
				LoadManagerScript loadManScript = loadManObj.GetComponent<LoadManagerScript>();
				if( loadManScript )
				{
					string stageName;
					// This call supplies stageName. The scores that are posted come from stored
					// preferences.
					int result = loadManScript.GetCombinedStageScore( Application.loadedLevelName, out stageName );
					result = EncryptedPlayerPrefs.GetInt("BTC_DelayedHighScore", 0);
					if( Application.loadedLevelName.IndexOf("BTC_WX") != -1 )
					{
						checkinText += result + " points in ";
						// Battle scenes use the last character of the scene name as the battle
						// number; for example, a name ending in 2 gives "Battle 2!".
						string subStage = Application.loadedLevelName.Substring(Mathf.Max(0, Application.loadedLevelName.Length-1));
						checkinText += "Battle " + subStage + "!";
					}
					else
					{
						checkinText += CachedPlayerPrefs.GetInt("BTC_Pref_TotalCountDamage", 0) + " points in ";
						checkinText += "Level ";
						// Other scenes parse the last two characters, so a name ending in 07 gives
						// "Level 7". int.Parse throws if those characters are not digits.
						string subStage = Application.loadedLevelName.Substring(Mathf.Max(0, Application.loadedLevelName.Length-2));
						checkinText += int.Parse(subStage);
						// Any other stage name adds no suffix to the text.
						if( stageName == "Night" )
						{
							checkinText += " Night Stage!";
						}
						else if( stageName == "Dawn" )
						{
							checkinText += " Dawn Stage!";
						}
						else if( stageName == "Space" )
						{
							checkinText += " Space Stage!";
						}
					}
					HeyzapLib.checkin( checkinText );
					// Marks the message as sent so the generic fallback is skipped.
					levelSelect = true;
				}
			}
		}
		if( !levelSelect )
			HeyzapLib.checkin( "I just checked into Burn The City! Come check it out!" );
	}
}
