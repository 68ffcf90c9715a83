using UnityEngine;

/// <summary>
/// Steps a string pref through the list, wrapping to the first entry.
/// </summary>
public class OptionCycleScript : MonoBehaviour
{
	string m_CurrentOption;
	public
	string
		m_PlayerPref;
	public
	bool
		m_BroadcastChange;
	public
	string[]
		m_OptionsList =
		{
			"On",
			"Off"
		};
	
	// Use this for initialization
	void Start ()
	{
		gameObject.AddComponent(typeof(ButtonClickScript));
		m_CurrentOption = PlayerPrefs.GetString( m_PlayerPref, m_OptionsList[0] );
	}
	
	void OnButtonClick()
	{
		// An unset pref reads as the first entry; a value missing from the list leaves it unchanged.
		if( m_OptionsList.Length <= 0 || m_CurrentOption == string.Empty )
			return;
		for( int i=0; i<m_OptionsList.Length; ++i )
		{
			if( m_OptionsList[i] == m_CurrentOption )
			{
				if( i+1 >= m_OptionsList.Length )
				{
					m_CurrentOption = m_OptionsList[0];
				}
				else
				{
					m_CurrentOption = m_OptionsList[i+1];
				}
				
				PlayerPrefs.SetString( m_PlayerPref, m_CurrentOption );
				if( m_BroadcastChange )
				{
					Messenger.Broadcast("optioncycle" + m_PlayerPref);
				}
				break;
			}
		}
		Messenger.Broadcast("buttonclicksound");
	}
}
