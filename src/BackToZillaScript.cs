/*
 * Drives a button that broadcasts a camera reset. The button is hidden and unclickable between the
 * 'zilla show' and 'zilla hide' events.
 */
using UnityEngine;

public class BackToZillaScript : MonoBehaviour
{
	bool
		m_CanClick = true;
	
	// Use this for initialization
	void Start ()
	{
		gameObject.AddComponent(typeof(ButtonClickScript));
		Messenger.AddListener( "zilla show", OnZillaShow );
		Messenger.AddListener( "zilla hide", OnZillaHide );
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener( "zilla show", OnZillaShow );
		Messenger.RemoveListener( "zilla hide", OnZillaHide );
		Messenger<bool>.RemoveListener("roundend", OnRoundEnd);
	}
	
	void OnZillaShow()
	{
		guiTexture.enabled = false;
		m_CanClick = false;
	}
	
	void OnZillaHide()
	{
		guiTexture.enabled = true;
		m_CanClick = true;
	}
	
	void OnRoundEnd( bool success )
	{
		guiTexture.enabled = false;
		m_CanClick = false;
		// Disabling the component also runs OnDisable, which removes all three listeners, so a
		// later 'zilla hide' cannot bring the button back.
		enabled = false;
	}
	
	void OnButtonClick()
	{
		if( m_CanClick )
		{
			Messenger.Broadcast("camreset");
			Messenger.Broadcast("buttonclicksound");
		}
	}
}
