/*
 * Toggles game pause through 'pausegame' and 'unpausegame' broadcasts, also pauses when the app is
 * suspended, and hides itself at round end.
 */
using UnityEngine;

public class PauseButtonScript : MonoBehaviour
{
	bool
		m_IsPaused;
	
	// Use this for initialization
	void Start ()
	{
		gameObject.AddComponent(typeof(ButtonClickScript));
		gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton(true);
		// Press-only input means a press must begin on the button.
		gameObject.GetComponent<ButtonClickScript>().OnlyAllowPress(true);
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener("roundend", OnRoundEnd);
	}
	
	void OnRoundEnd( bool success )
	{
		guiTexture.enabled = false;
		gameObject.GetComponent<ButtonClickScript>().enabled = false;
	}
	
	void OnApplicationPause( bool pause )
	{
		// Suspending pauses only a visible, unpaused game, so the resume call, with pause false,
		// changes nothing.
		if( guiTexture.enabled && pause && !m_IsPaused )
		{
			m_IsPaused = true;
			Messenger.Broadcast("pausegame");
			gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton(false);
		}
	}
	
	void OnButtonClick()
	{
		Messenger.Broadcast("buttonclicksound");
		if( m_IsPaused )
		{
			m_IsPaused = false;
			Messenger.Broadcast("unpausegame");
			gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton(true);
		}
		else
		{
			m_IsPaused = true;
			Messenger.Broadcast("pausegame");
			// While the game is paused, the back button no longer reaches this button.
			gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton(false);
		}
	}
}
