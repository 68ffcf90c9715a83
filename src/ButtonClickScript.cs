/*
 * Turns pointer or touch input over this object's GUITexture, or a child's, into an OnButtonClick
 * message sent to every component on the object; the other button scripts receive their clicks
 * this way. Update runs a press state machine: a press over the button shrinks it, letting go
 * sends the click, and losing the hit cancels the press. Owners configure it after AddComponent
 * through SetHardwareBackButton and OnlyAllowPress.
 */
using UnityEngine;

public class ButtonClickScript : MonoBehaviour
{
	enum ButtonClickState
	{
		EBCS_None,
		EBCS_Pressed,
		EBCS_Released
	}
	
	bool m_HardwareBackButton;
	bool m_OnlyAllowPress;
	
	ButtonClickState m_ButtonClickState;
	
	Vector3 m_DesiredScale;
	Vector3 m_DefaultScale;
	Vector3 m_PressedScale;
	
	// Use this for initialization
	void Start()
	{
		m_ButtonClickState = ButtonClickState.EBCS_None;
		m_DesiredScale = m_DefaultScale = transform.localScale;
		// The pressed scale is absolute, not relative to the default scale.
		m_PressedScale = new Vector3(0.05f, 0.05f, 1.0f);
	}
	
	public void SetHardwareBackButton( bool isHardware=true )
	{
		m_HardwareBackButton = isHardware;
	}
	
	public void OnlyAllowPress( bool onlypress=true )
	{
		m_OnlyAllowPress = onlypress;
	}
	
	bool CheckGUIHit( Vector3 clickPos )
	{
		bool guiHitClick = false;
		// A disabled texture never counts as hit, so hiding a texture also blocks pointer clicks.
		if( guiTexture )
			guiHitClick = guiTexture.enabled && guiTexture.HitTest( clickPos );
		if( !guiHitClick )
		{
			foreach( Transform childTransform in transform )
			{
				if( childTransform.guiTexture )
					guiHitClick = childTransform.guiTexture.enabled && childTransform.guiTexture.HitTest( clickPos );
				if( guiHitClick )
					break;
			}
		}
		
		return guiHitClick;
	}
	
	// Update is called once per frame
	void Update()
	{
		// The back button sends the click directly, skipping the press state and the on-screen
		// check.
		if( m_HardwareBackButton && Input.GetButtonDown("Back") )
		{
			gameObject.SendMessage( "OnButtonClick", SendMessageOptions.DontRequireReceiver );
		}
		// Only objects inside the 0 to 1 horizontal range, with a small margin, take pointer
		// input, so buttons scrolled off screen ignore it.
		if( transform.position.x >= -0.01f && transform.position.x <= (1.01f) )
		{
			if( Application.platform == RuntimePlatform.Android  || 
				Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Each touch runs the state machine in turn, so a later touch in the same frame
				// can override the state set by an earlier one.
				for( int i=0; i<Input.touchCount; ++i )
				{
					bool guiHitClick = CheckGUIHit( Input.GetTouch(i).position );
					bool clickButton = false;
					// With press-only set, a press must begin on the button. After that it holds
					// while the touch is moved or stationary.
					if( m_OnlyAllowPress )
					{
						if( m_ButtonClickState == ButtonClickState.EBCS_Pressed )
						{
							clickButton = Input.GetTouch(i).phase == TouchPhase.Moved || 
								Input.GetTouch(i).phase == TouchPhase.Stationary;
						}
						else
						{
							clickButton = Input.GetTouch(i).phase == TouchPhase.Began;
						}
					}
					else
					{
						clickButton = Input.GetTouch(i).phase == TouchPhase.Began || 
							Input.GetTouch(i).phase == TouchPhase.Moved || 
							Input.GetTouch(i).phase == TouchPhase.Stationary;
					}
					
					if( m_ButtonClickState != ButtonClickState.EBCS_Pressed && 
						clickButton && 
						 guiHitClick )
					{
						m_ButtonClickState = ButtonClickState.EBCS_Pressed;
						m_DesiredScale = m_PressedScale;
					}
					else if( m_ButtonClickState == ButtonClickState.EBCS_Pressed && 
						    !clickButton )
					{
						m_ButtonClickState = ButtonClickState.EBCS_Released;
						m_DesiredScale = m_DefaultScale;
					}
					else if( m_ButtonClickState != ButtonClickState.EBCS_None && 
						    !guiHitClick )
					{
						m_ButtonClickState = ButtonClickState.EBCS_None;
						m_DesiredScale = m_DefaultScale;
					}
				}
			}
			else
			{
				bool guiHitClick = CheckGUIHit( Input.mousePosition );
	            bool clickButton = Input.GetButton("Fire1");
				if( m_OnlyAllowPress && m_ButtonClickState != ButtonClickState.EBCS_Pressed )
					clickButton = Input.GetButtonDown("Fire1");
				
				if( m_ButtonClickState != ButtonClickState.EBCS_Pressed && 
					clickButton && guiHitClick )
				{
					m_ButtonClickState = ButtonClickState.EBCS_Pressed;
					m_DesiredScale = m_PressedScale;
				}
				else if( m_ButtonClickState == ButtonClickState.EBCS_Pressed && 
						!clickButton )
				{
					m_ButtonClickState = ButtonClickState.EBCS_Released;
					m_DesiredScale = m_DefaultScale;
				}
				else if( m_ButtonClickState != ButtonClickState.EBCS_None && 
						!guiHitClick )
				{
					// Reached when the pointer is still held but no longer over the button.
					// Dragging off cancels the press, so releasing elsewhere sends no click.
					m_ButtonClickState = ButtonClickState.EBCS_None;
					m_DesiredScale = m_DefaultScale;
				}
			}
			
			// While paused, deltaTime is zero and the lerp would never move, so the scale is set
			// directly.
			if( Time.timeScale <= 0.0f )
				transform.localScale = m_DesiredScale;
			else
				transform.localScale = Vector3.Lerp( transform.localScale, m_DesiredScale, 25.0f * Time.deltaTime );
			
			if( m_ButtonClickState == ButtonClickState.EBCS_Released )
			{
				// The click is sent in the same Update that detected the release, and the state
				// then returns to None.
				gameObject.SendMessage( "OnButtonClick", SendMessageOptions.DontRequireReceiver );
				m_ButtonClickState = ButtonClickState.EBCS_None;
			}
		}
	}
}
