/*
 * Tutorial prompt driven by the "yum eaten" and "launcher launch" messages. Flags decide whether
 * each event shows the prompt, marks it for removal, or reparents it to the launched object. With
 * a show flag set, the prompt starts out counted as not visible; showing enables the renderers of
 * its children and grandchildren. Once marked, Update destroys it after m_MinLifeSpan seconds.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
	bool m_Destroyed;
	public bool m_ShowOnEat;
	public bool m_DestroyOnEat;
	public bool m_ShowOnLaunch;
	public bool m_AttachToLaunchable;
	public float m_MinLifeSpan = 1f;
	bool m_Visible = true;
	public bool m_DestroyOnLaunch = true;
	
	// Use this for initialization
	void Start ()
	{
		if( m_ShowOnEat || m_DestroyOnEat )
		{
			Messenger.AddListener( "yum eaten", OnEat );
			if( m_ShowOnEat )
				m_Visible = false;
		}
			
		if( m_ShowOnLaunch || m_DestroyOnLaunch )
		{
			Messenger<GameObject>.AddListener( "launcher launch", OnLaunch );
			
			if( m_ShowOnLaunch )
				m_Visible = false;
		}
	}
	
	void OnDisable()
	{
		// Uses the same conditions as Start, so each listener is removed only if it was added.
		if( m_ShowOnEat || m_DestroyOnEat )
		{
			Messenger.RemoveListener( "yum eaten", OnEat );
		}
			
		if( m_ShowOnLaunch || m_DestroyOnLaunch )
		{
			Messenger<GameObject>.RemoveListener( "launcher launch", OnLaunch );
		}
	}
	
	void ShowEvent()
	{
		m_Visible = true;
		foreach( Transform child in this.transform )
		{	
			if( child.renderer )
				child.renderer.enabled = true;
			
			foreach( Transform child2 in child)
			{
				if( child2.renderer )
					child2.renderer.enabled = true;
			}
		}
	
	}
	
	/// <summary>
	/// Ignored while not visible. For example, with both eat flags set, the first eat skips the
	/// destroy and then shows the prompt, and the second eat marks it.
	/// </summary>
	void DestroyEvent()
	{
		if( m_Visible )
			m_Destroyed = true;
	}
	
	void OnEat()
	{
		if( m_DestroyOnEat )
			DestroyEvent();
		if( m_ShowOnEat )
			ShowEvent();
	}
	
	void OnLaunch( GameObject launchable )
	{
		if( m_DestroyOnLaunch )
			DestroyEvent();
			
		if( m_AttachToLaunchable )
		{
			// Only launchables whose type is not NIL take the prompt. For a NIL one, a
			// show-on-launch prompt stays unshown.
			if( launchable.GetComponent<LaunchableScript>().m_LaunchableType != LaunchableScript.LAUNCHABLE_TYPE.NIL )
			{
				transform.parent = launchable.transform;
				if( m_ShowOnLaunch )
					ShowEvent();
			}
		}
		else if( m_ShowOnLaunch )
			ShowEvent();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_Destroyed )
		{
			// The countdown starts at the mark, so by default the prompt goes 1 s after the
			// destroy event.
			m_MinLifeSpan -= Time.deltaTime;
			if( m_MinLifeSpan <= 0 )
				Destroy( gameObject );
		}
	}
}
