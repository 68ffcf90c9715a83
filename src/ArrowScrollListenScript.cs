/*
 * Moves an object horizontally in response to both arrow broadcasts. Each frame it eases toward a
 * clamped target position. It tells itself and its children when it leaves or re-enters the 0 to 1
 * horizontal range. The target is saved per level on disable and restored in Start with an
 * immediate snap.
 */
using UnityEngine;

public class ArrowScrollListenScript : MonoBehaviour
{
	float
		m_MaxOffset,
		m_DesiredOffset,
		m_CurrentScrollRate;
	ButtonClickScript
		m_ButtonClick;
	bool
		m_Hidden;
	
	public
	float
		m_MinOffset = -1.0f,
		m_ScrollRate = 5.0f;
	
	// Use this for initialization
	void Start () {
		Messenger<float>.AddListener( "arrowscrollleft", OnArrowScroll );
		Messenger<float>.AddListener( "arrowscrollright", OnArrowScroll );
		
		m_MaxOffset = transform.position.x;
		// The inspector value is relative: a start x of 0.5 with -1 gives a range of -0.5 to 0.5.
		m_MinOffset = m_MaxOffset + m_MinOffset;
		m_DesiredOffset = PlayerPrefs.GetFloat( "BTC_Pref_" + Application.loadedLevelName + this + "5", transform.position.x );
		Vector3 lerpPos = transform.position;
		lerpPos.x = m_DesiredOffset;
		// A lerp factor of 1 snaps straight to the restored position instead of easing.
		transform.position = Vector3.Lerp( transform.position, lerpPos, 1.0f );
	}
	
	void OnDisable()
	{
		Messenger<float>.RemoveListener( "arrowscrollleft", OnArrowScroll );
		Messenger<float>.RemoveListener( "arrowscrollright", OnArrowScroll );
		PlayerPrefs.SetFloat( "BTC_Pref_" + Application.loadedLevelName + this + "5", m_DesiredOffset );
	}
	
	void OnArrowScroll( float offset )
	{
		m_DesiredOffset = Mathf.Max( m_MinOffset, Mathf.Min( m_MaxOffset, m_DesiredOffset + offset ) );
		// Clicks on this object's button are blocked while it moves, and Update re-enables them
		// once it is within 0.01 of the target.
		m_ButtonClick = GetComponent<ButtonClickScript>();
		if( m_ButtonClick )
			m_ButtonClick.enabled = false;
	}
	
	void UpdateHidden( Transform checkToHide )
	{
		bool hide = ((checkToHide.position.x<0.0f) || (checkToHide.position.x>1.0f));
		// Messages go out only on a change. Because m_Hidden starts false, an object that starts
		// on screen sends nothing.
		if( m_Hidden != hide )
		{
			if( guiTexture )
				guiTexture.enabled = !hide;
			if( hide )
				BroadcastMessage( "OnScrollOffScreen", SendMessageOptions.DontRequireReceiver );
			else
				BroadcastMessage( "OnScrollOnScreen", SendMessageOptions.DontRequireReceiver );
			m_Hidden = hide;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 checkPos = transform.position;
		checkPos.x = m_DesiredOffset;
		if( m_ButtonClick )
		{
			m_ButtonClick.enabled = ((Mathf.Abs(transform.position.x-checkPos.x)<0.01f) );
		}
		// The factor m_ScrollRate * deltaTime closes a fixed share of the remaining gap each
		// frame, so the movement slows as it nears the target.
		transform.position = Vector3.Lerp( transform.position, checkPos, m_ScrollRate * Time.deltaTime );
		UpdateHidden( transform );
	}
}
