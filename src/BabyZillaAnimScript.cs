/*
 * Drives the character's sprite animation from game-wide messages and picks which character sprite
 * is shown. Start subscribes to launch, eat, kill, power and round-end messages, swaps the
 * placeholder for the chosen character's animated prefab, then finds its sprite. Each handler
 * cancels any pending timed return to idle before playing its clip, and most also clear the
 * sprite's completion callback so one left by an earlier eat clip cannot fire later.
 * BabyZillaLoadScript is shared with the sound manager, which uses the same stored name to pick
 * matching sound prefabs.
 */
using UnityEngine;

public class BabyZillaAnimScript : MonoBehaviour 
{
	/// <summary>
	/// Found after the mesh swap; every handler does nothing while it is null, for example when the
	/// loaded prefab has no animated sprite.
	/// </summary>
	private tk2dAnimatedSprite m_AnimSprite;
	
	//animated sprite loader
	public GameObject m_PlaceHolder;
	
	/// <summary>
	/// Set on kill and never cleared here, so a later round end leaves the cower clip playing
	/// instead of switching to breathe.
	/// </summary>
	private bool m_Cowering;

	// Use this for initialization
	void Start () 
	{
		Messenger<GameObject>.AddListener("launchable pull", OnAnimateBreathe);
		Messenger<GameObject>.AddListener("launcher launch", OnAnimateBlow);
		Messenger.AddListener("yum eaten", OnAnimateEat);
		Messenger.AddListener("zilla killed", OnAnimateCower);
		
		Messenger.AddListener("launchable loaded", OnAnimateIdle);
		//for when power is touched
		Messenger.AddListener("power select", OnAnimateGrin);
		Messenger.AddListener("power deselect", OnAnimateIdle);
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
		// Must run before the lookup below, since the sprite lives on the instantiated child
		// prefab and not on this object.
		BabyZillaLoadScript.SwapMesh(transform, m_PlaceHolder);
		m_AnimSprite = transform.GetComponentInChildren<tk2dAnimatedSprite>();
		if(m_AnimSprite) { m_AnimSprite.animationCompleteDelegate = null; m_AnimSprite.Play("ZillaIdle"); }
	}
	
	void OnDisable()
	{
		Messenger<GameObject>.RemoveListener("launchable pull", OnAnimateBreathe);
		Messenger<GameObject>.RemoveListener("launcher launch", OnAnimateBlow);
		Messenger.RemoveListener("yum eaten", OnAnimateEat);
		Messenger.RemoveListener("zilla killed", OnAnimateCower);
		
		Messenger.RemoveListener("launchable loaded", OnAnimateIdle);
		Messenger.RemoveListener("power select", OnAnimateGrin);
		Messenger.RemoveListener("power deselect", OnAnimateIdle);
		Messenger<bool>.RemoveListener("roundend", OnRoundEnd);
	}
	
	/// <summary>
	/// Matches the sprite's completion callback signature; only the eat handler installs it, so the
	/// eat clip returns to idle when it finishes.
	/// </summary>
	void ToIdleDelegate (tk2dAnimatedSprite sprite, int clipId)
	{
		OnAnimateIdle();
	}

	//power select
	void OnAnimateGrin ()
	{
		if(m_AnimSprite) 
		{ 
			CancelInvoke("OnAnimateIdle");
			m_AnimSprite.Play("ZillaGrin"); 
		}
	}
	
	//launcher pull
	void OnAnimateBreathe (GameObject launchable)
	{
		if(m_AnimSprite) 
		{ 
			CancelInvoke("OnAnimateIdle");
			Messenger<GameObject>.Broadcast("breathesound", gameObject);
			m_AnimSprite.Play("ZillaBreathe"); 
 			m_AnimSprite.animationCompleteDelegate = null;
		}
	}
	
	//launcher launch
	void OnAnimateBlow (GameObject launchable)
	{
		if(m_AnimSprite && launchable != null) 
		{
			CancelInvoke("OnAnimateIdle");
			m_AnimSprite.Play("ZillaBlow"); 
			// The blow clip returns to idle on a timer rather than through the completion
			// callback: idle plays after 1.5 s unless another handler cancels it first.
			Invoke("OnAnimateIdle", 1.5f);
 			m_AnimSprite.animationCompleteDelegate = null;
		}
	}
	
	//eat
	void OnAnimateEat ()
	{
		if(m_AnimSprite) 
		{ 
			CancelInvoke("OnAnimateIdle");
			Messenger<GameObject>.Broadcast("eatsound", gameObject);
			m_AnimSprite.Play("ZillaEat");
			m_AnimSprite.animationCompleteDelegate = ToIdleDelegate;
		}
	}

	//cower
	void OnAnimateCower ()
	{
		if(m_AnimSprite) 
		{ 
			CancelInvoke("OnAnimateIdle");
			m_AnimSprite.Play("ZillaCower");
			m_AnimSprite.animationCompleteDelegate = null;
			m_Cowering = true;
		}
	}
	
	//idle
	void OnAnimateIdle ()
	{
		if(m_AnimSprite) 
		{ 
			CancelInvoke("OnAnimateIdle");
			m_AnimSprite.Play("ZillaIdle"); 
 			m_AnimSprite.animationCompleteDelegate = null;
		}
	}
	
	//on round end
	void OnRoundEnd (bool success)
	{
		if(m_AnimSprite && !m_Cowering) 
		{ 
			CancelInvoke("OnAnimateIdle");
			Messenger<GameObject>.Broadcast("breathesound", gameObject);
			m_AnimSprite.Play("ZillaBreathe"); 
 			m_AnimSprite.animationCompleteDelegate = null;
		}
	}
}

//swap mesh
public static class BabyZillaLoadScript 
{
	public static string GetName ()
	{
		return EncryptedPlayerPrefs.GetString("BTC_Pref_CharUnlock", "Burny");
	}
	
	//swap mesh component
	public static void SwapMesh (Transform newParent, GameObject placeholder, string nameOverride = "")
	{
		// -1 means there is no placeholder, so the spawned prefab keeps its own layer.
		int layer = -1;
		//get rid of place holder's sprite
		if(placeholder)
		{ placeholder.renderer.enabled = false; layer = placeholder.layer; }
		
		//get name
		string name = GetName();
		// An empty override keeps the stored name, so the stored name "Burny" loads the resource
		// "ZillaBurnyAnimatedSpritePrefab".
		if(nameOverride != string.Empty) { name = nameOverride; }
		
		//instantiate mesh sprite and assign to parent
		GameObject charMeshGob = (GameObject)GameObject.Instantiate(Resources.Load("Zilla" + name + "AnimatedSpritePrefab", typeof(GameObject)));
		if(charMeshGob) 
		{ 
			if(layer >= 0) { charMeshGob.layer = layer; }
			// Parenting and then zeroing local position and rotation puts the sprite exactly on
			// the new parent.
			charMeshGob.transform.parent = newParent;
			charMeshGob.transform.localPosition = Vector3.zero; 
			charMeshGob.transform.localRotation = Quaternion.identity;
		}
	}
}
