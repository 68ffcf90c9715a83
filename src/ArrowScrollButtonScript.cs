/*
 * Shows or hides one arrow of a scroll pair and keeps a running scroll total, with the sign of
 * m_ScrollOffset picking the direction. A click broadcasts the offset for listeners and for the
 * opposite arrow, then applies it here. Broadcasts from the opposite arrow are applied through
 * OnScroll, so both arrows track the same total. The total is saved per level in OnDisable and
 * restored in Start.
 */
using UnityEngine;

public class ArrowScrollButtonScript : MonoBehaviour
{
	float m_CurrentScrollOffset;
	public
float
	m_ScrollOffset,
	m_MaxScrollOffset;
	
	// Use this for initialization
	void Start ()
	{
		gameObject.AddComponent(typeof(ButtonClickScript));
		m_CurrentScrollOffset = PlayerPrefs.GetFloat( "BTC_Pref_" + Application.loadedLevelName + this + "5", 0.0f );
		
		if( m_ScrollOffset < 0.0f )
			Messenger<float>.AddListener( "arrowscrollright", OnScroll );
		else
			Messenger<float>.AddListener( "arrowscrollleft", OnScroll );
		
		// Applying zero sets the starting visibility from the restored total.
		OnScroll( 0.0f );
	}
	
	void OnDisable()
	{
		if( m_ScrollOffset < 0.0f )
			Messenger<float>.RemoveListener( "arrowscrollright", OnScroll );
		else
			Messenger<float>.RemoveListener( "arrowscrollleft", OnScroll );
		PlayerPrefs.SetFloat( "BTC_Pref_" + Application.loadedLevelName + this + "5", m_CurrentScrollOffset );
	}
	
	void OnScroll( float offset )
	{
		if( m_ScrollOffset < 0.0f )
		{
			// A negative arrow treats m_MaxScrollOffset as a floor. With offset -1 and max -3, the
			// total goes 0, -1, -2, -3, and the arrow hides at -3.
			m_CurrentScrollOffset = Mathf.Max( m_CurrentScrollOffset + offset, m_MaxScrollOffset );
			if( m_CurrentScrollOffset <= m_MaxScrollOffset )
				guiTexture.enabled = false;
			else
				guiTexture.enabled = true;
		}
		else
		{
			m_CurrentScrollOffset = Mathf.Min( m_CurrentScrollOffset + offset, m_MaxScrollOffset );
			if( m_CurrentScrollOffset < m_MaxScrollOffset )
				guiTexture.enabled = true;
			else
				guiTexture.enabled = false;
		}
	}
	
	void OnButtonClick()
	{
		if( guiTexture.enabled )
		{
			if( m_ScrollOffset < 0.0f )
				Messenger<float>.Broadcast( "arrowscrollleft", m_ScrollOffset );
			else
				Messenger<float>.Broadcast( "arrowscrollright", m_ScrollOffset );
			Messenger.Broadcast("buttonclicksound");
			OnScroll( m_ScrollOffset );
		}
	}
}
