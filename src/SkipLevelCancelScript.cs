/*
 * Cancel button for the skip-level dialog. The first click destroys the tagged dialog and plays a
 * click sound; later clicks do nothing.
 */
using UnityEngine;

public class SkipLevelCancelScript : MonoBehaviour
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
		
			m_CanClick = false;
			Messenger.Broadcast( "buttonclicksound" );
		}
	}
	
	void Update()
	{
	}

}
