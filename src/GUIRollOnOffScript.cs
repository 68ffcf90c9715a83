/*
 * Slides a GUI element between m_StartPosition and its placed position plus m_EndOffset, driven by
 * configurable roll-on and roll-off messages and by "loadlevel", which also rolls it off. An
 * attached LevelSelectButtonScript is made unclickable while the element waits or rolls off, and
 * clickable once it arrives after a roll-on.
 */
using UnityEngine;

public class GUIRollOnOffScript : MonoBehaviour
{
	private Vector3 m_DestPosition;
	private Vector3 m_DefaultPosition;
	public Vector3 m_StartPosition;
	public Vector3 m_EndOffset;
	public float m_MoveRate = 1f;
	public bool m_LerpMovement = true;
	public string m_RollOnMessage = string.Empty;
	public string m_RollOffMessage = string.Empty;
	
	private bool m_RollingOn = false;
	private LevelSelectButtonScript m_LevelButton;

	void Start()
	{
		m_LevelButton = GetComponent<LevelSelectButtonScript>();
		m_DefaultPosition = transform.position;
		
		// The element jumps to m_StartPosition; without a roll-on message it heads straight for
		// its placed position and its button is left clickable.
		transform.position = m_DestPosition = m_StartPosition;
		
        if (m_RollOnMessage != string.Empty)
		{
			Messenger.AddListener(m_RollOnMessage, OnRollOn);
			
			if(m_LevelButton)
			{
				m_LevelButton.SetCanClick(false);		
			}
		}
		else
		{
			m_DestPosition = m_DefaultPosition;
		}
		
		if(m_RollOffMessage != string.Empty)
        {
            Messenger.AddListener(m_RollOffMessage, OnRollOff);
        }
		
		Messenger<string>.AddListener("loadlevel", OnLevelRollOff);
	}
	
	void OnDisable()
	{
		if(m_RollOnMessage != string.Empty)
		{
			Messenger.RemoveListener(m_RollOnMessage, OnRollOn);
		}
		
		if(m_RollOffMessage != string.Empty)
        {
            Messenger.RemoveListener(m_RollOffMessage, OnRollOff);
        }
		
		Messenger<string>.RemoveListener("loadlevel", OnLevelRollOff);
	}
	
	void OnRollOn()
	{
		m_DestPosition = m_DefaultPosition + m_EndOffset;
		m_RollingOn = true;
	}
	
	void OnRollOff()
	{
		m_DestPosition = m_StartPosition;
		m_RollingOn = false;
		if(m_LevelButton)
		{
			m_LevelButton.SetCanClick(false);		
		}
	}
	
	void OnLevelRollOff(string levelName)
	{
		OnRollOff();
	}
	
    void Update()
    {		
		Vector3 pos = transform.position;
		
		if(m_LerpMovement)
		{
			// Lerp eases in by a fixed share of the gap per frame; MoveTowards moves at a constant
			// m_MoveRate units per second.
			pos = Vector3.Lerp(pos, m_DestPosition, m_MoveRate * Time.deltaTime);
		}
		else
		{
			pos = Vector3.MoveTowards(pos, m_DestPosition, m_MoveRate * Time.deltaTime);
		}
		
		// Depth stays at the placed z whatever the start or offset vectors hold.
		pos.z = m_DefaultPosition.z;
		transform.position = pos;
		
		// Within 0.1 units of the target after a roll-on, the button is enabled again on every
		// frame it stays there.
		if(m_RollingOn && m_LevelButton && Vector3.Distance(transform.position, m_DestPosition)<0.1f)
		{
			m_LevelButton.SetCanClick(true);
		}
		
    }
}
