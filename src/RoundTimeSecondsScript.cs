/*
 * Shows the round manager's elapsed seconds as separate digit texts for minutes, tens of seconds,
 * seconds, tenths and hundredths. Each digit updates every frame if its reference is set. The
 * object destroys itself when the timer preference is "Off", and its child texts are hidden at
 * round end.
 */
using UnityEngine;

public class RoundTimeSecondsScript : MonoBehaviour
{
	RoundManagerScript m_RoundManager;
	
	public GameObject m_MinutesRef;
	public GameObject m_TensRef;
	public GameObject m_SecondsRef;
	public GameObject m_TenthsRef;
	public GameObject m_HundredthsRef;

	void Start()
	{
		GameObject roundMan = GameObject.FindWithTag( "RoundManager" );
		if( roundMan )
		{
			m_RoundManager = roundMan.GetComponent<RoundManagerScript>();
		}
		
		Messenger<bool>.AddListener( "roundend", OnRoundEnd );
		
		if( PlayerPrefs.GetString( "BTC_Pref_Timer" ) == "Off" )
		{
			// OnDisable still runs as the object is destroyed, so the listener added above is
			// removed.
			Destroy( gameObject );
		} 
	}

	void OnDisable()
	{
		Messenger<bool>.RemoveListener( "roundend", OnRoundEnd );
	}

	void OnRoundEnd( bool success )
	{
		foreach( Transform child in this.transform )
			child.guiText.enabled = false;
	}

	void Update()
	{
		if( m_RoundManager )
		{
			float roundTime = m_RoundManager.GetSeconds();
			// Works in whole hundredths of a second, truncated, so 83.456 s gives 8345.
			int gameTime = (int)(roundTime*100f);
			
			if( m_MinutesRef )
			{
				// There are 6000 hundredths in a minute, so 8345 / 6000 gives 1.
				m_MinutesRef.guiText.text = "" + (int)(gameTime / 6000f);
			}
			if( m_TensRef )
			{
				// The remainder 2345 is 23.45 s, so tens shows 2 and seconds shows 3. Tenths and
				// hundredths come from 8345 % 100 = 45, giving 4 and 5.
				m_TensRef.guiText.text = "" + ((int)(gameTime % 6000f / 100f / 10f) % 10);
			}
			if( m_SecondsRef )
			{
				m_SecondsRef.guiText.text = "" + ((int)(gameTime % 6000f / 100f) % 10);
			}
			if( m_TenthsRef )
			{
				m_TenthsRef.guiText.text = "" + ((int)(gameTime % 100f / 10f) % 10);
			}
			if( m_HundredthsRef )
			{
				m_HundredthsRef.guiText.text = "" + ((int)(gameTime % 100) % 10);
			}
		}
	}
}
