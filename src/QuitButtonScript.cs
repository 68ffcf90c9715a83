/*
 * Quits the application on click or on the hardware back button.
 */
using UnityEngine;

public class QuitButtonScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		gameObject.AddComponent(typeof(ButtonClickScript));
		gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton(true);
		
		if( Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			// These platforms hide the button, and the hidden texture fails the hit test, so
			// pointer and touch clicks no longer register.
			guiTexture.enabled = false;
		}
	}
	
	void OnButtonClick()
	{
		// Quit: exit the app.
		Application.Quit();
	}
}
