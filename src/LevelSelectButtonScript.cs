/*
 * A level select button that loads m_LevelName, or its intro scene when m_IntroLevelName is set.
 * Awake decides whether the level is locked and shows the lock child or the level number child to
 * match. The scroll messages from ArrowScrollListenScript restore that display on screen and hide
 * both children off screen.
 */
using UnityEngine;

public class LevelSelectButtonScript : MonoBehaviour
{
	public
	bool
		m_OnlyAllowPress,
		m_HardwareBackButton;
	public
	string
		m_LevelName,
		m_IntroLevelName;
	
	Transform
		m_LockRef;
	bool
		m_Locked;
	
	Transform
		m_LevelNumberRef;
	protected bool
		m_CanClick = true;
	
	// Use this for initialization
	protected virtual void Start ()
	{
		// Awake has already run by now. The click handler is added here and configured from the
		// inspector flags.
		gameObject.AddComponent(typeof(ButtonClickScript));
		if( m_HardwareBackButton )
			gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton(true);
		if( m_OnlyAllowPress )
			gameObject.GetComponent<ButtonClickScript>().OnlyAllowPress(true);
	}
	
	void Awake()
	{
		m_Locked = false;
		GameObject loadManObj = GameObject.FindWithTag("LoadManager");
		if( loadManObj )
		{
			LoadManagerScript loadManScript = loadManObj.GetComponent<LoadManagerScript>();
			string reqLevel = loadManScript.GetRequiredLevel( m_LevelName );
			if( reqLevel != string.Empty )
			{
				// Locked
				int levelReqComplete = PlayerPrefs.GetInt( reqLevel );
				// A required level counts as done only when its preference is exactly 1, so the
				// default of 0 keeps the level locked.
				m_Locked = levelReqComplete != 1;
				// Children are looked up only for levels that have a requirement, so a level with
				// no requirement has neither child managed by this script.
				foreach( Transform childTransform in transform )
				{
					if( childTransform.tag == "Lock" )
					{
						m_LockRef = childTransform;
					}
					if( childTransform.guiText )
					{
						m_LevelNumberRef = childTransform;
					}
				}
			}
		}
		if( m_LockRef )
		{
			m_LockRef.guiTexture.enabled = m_Locked;
		}
		if( m_LevelNumberRef )
		{
			m_LevelNumberRef.guiText.enabled = !m_Locked;
		}
		SetCanClick( !m_Locked );
	}
	
	void OnScrollOnScreen()
	{
		if( m_LockRef )
		{
			m_LockRef.guiTexture.enabled = m_Locked;
		}
		if( m_LevelNumberRef )
		{
			m_LevelNumberRef.guiText.enabled = !m_Locked;
		}
	}
	
	void OnScrollOffScreen()
	{
		if( m_LockRef )
		{
			m_LockRef.guiTexture.enabled = false;
		}
		if( m_LevelNumberRef )
		{
			m_LevelNumberRef.guiText.enabled = false;
		}
	}
	
	public void SetCanClick( bool canClick )
	{
		m_CanClick = canClick;
	}
	
	void OnButtonClick()
	{
		if( m_CanClick && guiTexture.enabled )
		{
			// Cleared before broadcasting so a second click cannot start another load.
			m_CanClick = false;
			Messenger.Broadcast("unpausegame");
			string levelToLoad = m_LevelName;
			if( m_IntroLevelName != string.Empty )
			{
				levelToLoad = m_IntroLevelName;
			}
			Messenger<string>.Broadcast("loadlevel", levelToLoad );
			Messenger.Broadcast("buttonclicksound");
		}
	}
}
