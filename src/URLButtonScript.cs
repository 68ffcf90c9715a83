/*
 * Opens the URL set for the running platform on click: the web URL in web players, the Android URL
 * on Android and the iOS URL on iPhone.
 */
using UnityEngine;

public class URLButtonScript : MonoBehaviour {
	public string
		m_WebURL = string.Empty,
		m_AndroidURL = "market://details?id=com.TalbeZa.BurnTheCity", 
		m_iOSURL = string.Empty;
	// Use this for initialization
	void Start () {
		gameObject.AddComponent(typeof(ButtonClickScript));
	}
	
	void OnButtonClick()
	{
		Messenger.Broadcast("buttonclicksound");
		if( Application.platform == RuntimePlatform.OSXWebPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer )
		{
			// An empty URL for the platform, or any other platform, opens nothing, though the
			// click sound still plays.
			if( m_WebURL != string.Empty )
				Application.OpenURL( m_WebURL );
		}
		if( Application.platform == RuntimePlatform.Android )
		{
			if( m_AndroidURL != string.Empty )
				Application.OpenURL( m_AndroidURL );
		}
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			if( m_iOSURL != string.Empty )
				Application.OpenURL( m_iOSURL );
		}
	}
}
