/*
 * A selectable icon under a LauncherScript that stands for one special launchable type. It starts
 * hidden; the launcher shows it with OnAddSpecial when a special of its type is queued and hides
 * it with OnRemoveSpecial. OnActivate toggles selection: selecting swaps the sprite, starts the
 * child particles, tells the parent launcher to load this type and deselects the sibling bubbles,
 * while selecting again sets the launcher back to Fireball.
 */
using UnityEngine;

public class ThoughtBubbleScript : MonoBehaviour {
	
	public LaunchableScript.LAUNCHABLE_TYPE m_LaunchableType;
	
	private bool m_IsActive;
	
	private tk2dSprite m_Sprite;
	
	private int m_DefaultId;
	public int m_ActiveId;
	
	void Start () {
		// Every child needs a renderer, since each one is switched off here.
		renderer.enabled = false;
		
		foreach (Transform child in transform)
		{
			child.renderer.enabled = false;
			if (child.particleEmitter)
			{
				child.particleEmitter.maxEmission = 0f;
				child.particleEmitter.minEmission = 0f;
			}
		}
		
		m_Sprite = GetComponent<tk2dSprite>();
		m_DefaultId = m_Sprite.spriteId;
		
		// The active sprite is always the next id after the default, replacing any value set in
		// the inspector.
		m_ActiveId = m_DefaultId + 1;
	}
	
	public void OnAddSpecial()
	{
		// Showing an already visible bubble does nothing and leaves its selection as it was.
		if (!renderer.enabled)
		{
			renderer.enabled = true;
			
			foreach (Transform child in transform)
			{
				child.renderer.enabled = true;
			}
		}
	}
	
	public void OnRemoveSpecial()
	{
		// Hiding also clears any selection, so a bubble shown again starts unselected.
		m_Sprite.spriteId = m_DefaultId;
		m_IsActive = false;
		renderer.enabled = false;
		
		foreach (Transform child in transform)
		{
			child.renderer.enabled = false;
			
			if (child.particleEmitter)
			{
				child.particleEmitter.maxEmission = 0f;
				child.particleEmitter.minEmission = 0f;
			}
		}
	}
	
	public void OnActivate()
	{
		// Hidden bubbles ignore activation.
		if (!renderer.enabled)
			return;
		
		if (m_IsActive)
		{
			OnDeactivate();
			// The parent must carry a LauncherScript.
			transform.parent.GetComponent<LauncherScript>().LoadSpecialLaunchable(LaunchableScript.LAUNCHABLE_TYPE.ELT_Fireball);
			Messenger.Broadcast("power deselect");
		}
		else
		{
			m_IsActive = true;
			m_Sprite.spriteId = m_ActiveId;
			
			transform.parent.GetComponent<LauncherScript>().LoadSpecialLaunchable(m_LaunchableType);
			Messenger.Broadcast("power select");
			
			foreach (Transform child in transform)
			{
				if (child.particleEmitter)
				{
					child.particleEmitter.maxEmission = 5f;
					child.particleEmitter.minEmission = 5f;
				}
			}
			
			// Keeps at most one bubble selected among the children of the parent.
			foreach (Transform sibling in transform.parent)
			{
				if (sibling == transform)
					continue;
				
				ThoughtBubbleScript thoughtBubbleScript = sibling.GetComponent<ThoughtBubbleScript>();
				if (thoughtBubbleScript)
				{
					thoughtBubbleScript.OnDeactivate();
				}
			}
		}
	}
	
	private void OnDeactivate()
	{
		m_Sprite.spriteId = m_DefaultId;
		m_IsActive = false;
		
		foreach (Transform child in transform)
		{
			if (child.particleEmitter)
			{
				child.particleEmitter.maxEmission = 0f;
				child.particleEmitter.minEmission = 0f;
			}
		}
	}
}
