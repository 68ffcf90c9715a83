/*
 * Opens a Heyzap leaderboard on click, picking the board from the stage name that
 * LoadManagerScript reports for the loaded scene.
 */
using UnityEngine;

public class LeaderboardButtonScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	void OnButtonClick()
	{
		Messenger.Broadcast("buttonclicksound");
		GameObject loadManObj = GameObject.FindWithTag("LoadManager");
		// Without a tagged load manager nothing opens, though the click sound still plays.
		if( loadManObj )
		{
			LoadManagerScript loadManScript = loadManObj.GetComponent<LoadManagerScript>();
			if( loadManScript )
			{
				string stageName;
				// Only the stageName output is used here; the returned score is not read.
				loadManScript.GetCombinedStageScore( Application.loadedLevelName, out stageName );
				string leaderboardId = string.Empty;
				if( stageName == "Night" )
				{
					leaderboardId = "WJN";
				}
				else if( stageName == "Dawn" )
				{
					leaderboardId = "WJS";
				}
				else if( stageName == "Space" )
				{
					leaderboardId = "WJp";
				}
				else if( stageName == "Battle1" )
				{
					leaderboardId = "WJK";
				}
				else if( stageName == "Battle2" )
				{
					leaderboardId = "WJo";
				}
				else if( stageName == "Battle3" )
				{
					leaderboardId = "WJG";
				}
				else if( stageName == "Battle4" )
				{
					leaderboardId = "WUf";
				}
				// Any stage name not listed leaves the ID empty, which falls back to the call
				// without an ID.
				if( leaderboardId != string.Empty )
				{
					HeyzapLib.showLeaderboards( leaderboardId );
				}
				else
				{
					HeyzapLib.showLeaderboards();
				}
			}
		}
	}
}
