/*
 * Shows the ChartBoost more-apps page on click, caching it first if needed.
 */
using UnityEngine;

public class MoreGamesChartBoostButtonScript : MonoBehaviour
{
	public
	string
		m_AndroidURL = "market://details?id=BulletLike";
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void OnButtonClick()
	{
		Messenger.Broadcast("buttonclicksound");
		// Cancelling first keeps repeated clicks from stacking retry chains.
		CancelInvoke("ShowMoreApps");
		ShowMoreApps();
	}
	
	void ShowMoreApps()
	{
		if( ChartBoostAndroid.hasCachedMoreApps() )
		{
			ChartBoostAndroid.showMoreApps();
		}
		else
		{
			ChartBoostAndroid.cacheMoreApps();
			// Retries every 0.25 seconds until the page is cached.
			Invoke("ShowMoreApps", 0.25f);
		}
	}
}
