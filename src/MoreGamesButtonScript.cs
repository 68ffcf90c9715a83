using UnityEngine;

/// <summary>
/// Opens the Android more-games page.
/// </summary>
public class MoreGamesButtonScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnButtonClick()
	{
		Messenger.Broadcast("buttonclicksound");
		ToyStudioAndroid.showMoreGamesPage();
	}
}
