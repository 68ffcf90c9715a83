/*
 * Hands out one launchable at a time, placed at m_LaunchableOffset in the launcher's local space.
 * LoadLaunchable returns the launchable already held or spawns a new one, taking a queued special
 * prefab when a special type has been selected, and keeps the child thought bubbles in step with
 * the specials still queued. ResetForLaunch releases the held launchable and starts the cooldown
 * that Update counts down and CanLaunch checks. A "zilla killed" message resets and then pauses
 * the launcher, so LoadLaunchable yields null until ResetForLaunch runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class LauncherScript : MonoBehaviour
{
	private enum LauncherState
	{
        ELFS_Empty,
        ELFS_Loading,
        ELFS_Loaded,
        ELFS_Paused
	};

    /// <summary>
    /// Paused makes LoadLaunchable return null; ResetForLaunch sets Empty.
    /// </summary>
    private LauncherState m_State = LauncherState.ELFS_Empty;
    private Transform m_Launchable;
    public Vector3 m_LaunchableOffset = Vector3.zero;

    /// <summary>
    /// Seconds of cooldown left; for example, with m_LaunchWaitTime 1 at 50 fps, CanLaunch turns
    /// true after about 50 frames.
    /// </summary>
    private float m_LaunchWaitTimer = 0f;
    public float m_LaunchWaitTime = 1f;

    public float m_LoadSpeed = 2f;

    public Transform m_SpawnLaunchable;

    // Weapon System
	private LaunchableScript.LAUNCHABLE_TYPE m_SpecialLaunchableType = LaunchableScript.LAUNCHABLE_TYPE.ELT_Fireball;
	/// <summary>
	/// Special prefabs queued by AddSpecialLaunchable, duplicates allowed; each is removed when
	/// spawned. Start creates the list, so adding before Start fails.
	/// </summary>
	private List<Transform> m_SpecialLaunchableList;

	private void Start()
	{
        if (m_SpawnLaunchable)
        {
            // One default instance is spawned far below the origin and given PreInit; it is not
            // kept.
            Transform launchable = (Transform)Transform.Instantiate(m_SpawnLaunchable, Vector3.zero - Vector3.up * 1000f, Quaternion.identity);
            
            if (launchable && launchable.GetComponent<LaunchableScript>())
            {
                launchable.GetComponent<LaunchableScript>().PreInit();
            }
        }

        m_State = LauncherState.ELFS_Empty;
		
		m_SpecialLaunchableList = new List<Transform>();

        Messenger.AddListener("zilla killed", OnPauseLancher);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("zilla killed", OnPauseLancher);
	}

	void OnPauseLancher()
	{
		ResetForLaunch();
        m_State = LauncherState.ELFS_Paused;
    }
	
	void OnThrowModeEnd()
	{
		ResetForLaunch();
	}
	
	public bool CanLaunch()
	{
		return (m_LaunchWaitTimer <= 0f);
	}

	public void AddSpecialLaunchable(Transform specialLaunchable)
	{
		// The prefab must carry a LaunchableScript, since its type is read to pick which bubbles
		// to show.
		m_SpecialLaunchableList.Add(specialLaunchable);

		foreach(Transform child in transform)
		{
			ThoughtBubbleScript bubbleScript = child.GetComponent<ThoughtBubbleScript>();

			if (bubbleScript && bubbleScript.m_LaunchableType == specialLaunchable.GetComponent<LaunchableScript>().m_LaunchableType)
			{
				bubbleScript.OnAddSpecial();
			}
		}
	}
	
	public void LoadSpecialLaunchable(LaunchableScript.LAUNCHABLE_TYPE launchableType)
	{
		m_SpecialLaunchableType = launchableType;
	}
	
	// Returns where we should put the next launchable.
	public Vector3 GetLaunchableOffset()
	{
		return transform.TransformPoint(m_LaunchableOffset);
	}
	
	// Gets a new/existing launchable that's ready for launching.
	public void LoadLaunchable(out LaunchableScript launchable)
	{
		launchable = null;
        
        if (m_State == LauncherState.ELFS_Paused)
        {
            return;
        }
		
		// A held launchable is handed back again, so repeated calls never spawn a second one.
		if (m_Launchable)
		{
			launchable = m_Launchable.GetComponent<LaunchableScript>();
		}
		else
		{
			Transform launchablePrefab = m_SpawnLaunchable;
			
			// If no queued entry matches the selected type, the default prefab is used, but the
			// matching bubble is still hidden and the selection still cleared.
			if (m_SpecialLaunchableList.Count > 0 && m_SpecialLaunchableType != LaunchableScript.LAUNCHABLE_TYPE.ELT_Fireball)
			{
				foreach(Transform specialLaunchable in m_SpecialLaunchableList)
				{
					if (specialLaunchable.GetComponent<LaunchableScript>().m_LaunchableType == m_SpecialLaunchableType)
					{
						launchablePrefab = specialLaunchable;
						m_SpecialLaunchableList.Remove(specialLaunchable);
						break;
					}
				}
				
				// Only the first bubble of the spent type is hidden here.
				foreach(Transform child in transform)
				{
					ThoughtBubbleScript thoughtBubble = child.GetComponent<ThoughtBubbleScript>();
					
					if (thoughtBubble && thoughtBubble.m_LaunchableType == m_SpecialLaunchableType)
					{
						thoughtBubble.OnRemoveSpecial();
						break;
					}
				}
				
				m_SpecialLaunchableType = LaunchableScript.LAUNCHABLE_TYPE.ELT_Fireball;
				
				// Bubbles for every special still queued are shown again, so a type with a second
				// queued copy stays visible.
				foreach(Transform specialLaunchable in m_SpecialLaunchableList)
				{
					LaunchableScript.LAUNCHABLE_TYPE launchableType = specialLaunchable.GetComponent<LaunchableScript>().m_LaunchableType;
					foreach(Transform child in transform)
					{
						ThoughtBubbleScript thoughtBubble = child.GetComponent<ThoughtBubbleScript>();
						
						if (thoughtBubble && thoughtBubble.m_LaunchableType == launchableType)
						{
							thoughtBubble.OnAddSpecial();
						}
					}
				}
			}
			
			// Spawned at the offset with the launcher's rotation; PrepareForLaunch receives the
			// launcher's GameObject.
			m_Launchable = (Transform)Transform.Instantiate(launchablePrefab, GetLaunchableOffset(), transform.rotation);
			
			if (m_Launchable)
			{
				launchable = m_Launchable.GetComponent<LaunchableScript>();
				launchable.PrepareForLaunch(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Moves the launchable toward the offset at m_LoadSpeed units per second, returning true while
	/// it is more than 0.25 away; at speed 2 and a 0.02 s step it moves 0.04 per call.
	/// </summary>
	private bool UpdateLaunchableLoading()
	{
		Vector3 dir = GetLaunchableOffset() - m_Launchable.position;
		
		if (dir.magnitude > 0.25f)
		{
			dir.Normalize();
			m_Launchable.rigidbody.MovePosition(m_Launchable.position + dir * m_LoadSpeed * Time.deltaTime);
			return true;
		}
		
		return false;
	}
	
	// Tells us that we are done with the current launchable.
	public void ResetForLaunch()
	{
		// Interrupt is only sent while the launchable's rigidbody is still kinematic.
		if (m_Launchable && m_Launchable.rigidbody.isKinematic)
		{
			m_Launchable.GetComponent<LaunchableScript>().Interrupt();
		}

		// Clearing the reference makes the next LoadLaunchable spawn a fresh launchable.
		m_Launchable = null;
		m_State = LauncherState.ELFS_Empty;
		m_LaunchWaitTimer = m_LaunchWaitTime;
	}
	
	private void Update()
	{
		if (m_LaunchWaitTimer > 0f)
			m_LaunchWaitTimer -= Time.deltaTime;
	}
}
