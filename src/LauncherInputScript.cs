using UnityEngine;

/// <summary>
/// The player's input at the creature: keeps a launchable loaded, pulls and launches it, and hands
/// presses on thought bubbles, yums and (in throw mode) throwables to their scripts.
/// </summary>
public class LauncherInputScript : MonoBehaviour
{
	private LauncherScript m_Launcher;
	private BabyZillaScript m_BabyZilla;

	private LaunchableScript m_Launchable;
	private bool m_Pulling;

	private ThrowableScript m_Throwable;
	private bool m_WasInThrowMode;

	private bool m_RoundEnded;

	void Start()
	{
		m_Launcher = GetComponent<LauncherScript>();
		m_BabyZilla = GetComponent<BabyZillaScript>();
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
	}

	void OnDisable()
	{ Messenger<bool>.RemoveListener("roundend", OnRoundEnd); }

	// Play is over: no more loads, pulls, launches or throws.
	void OnRoundEnd(bool success)
	{
		m_RoundEnded = true;
	}

	// Where the pointer's ray crosses the plane at the given z.
	private Vector3 GetPointerAtDepth(float depth)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		return ray.origin + ray.direction * ((depth - ray.origin.z) / ray.direction.z);
	}

	void Update()
	{
		if (m_RoundEnded)
		{
			return;
		}

		if (!m_Launchable && m_Launcher.CanLaunch())
		{
			// None comes back while the launcher is paused.
			m_Launcher.LoadLaunchable(out m_Launchable);
			if (m_Launchable)
			{
				Messenger.Broadcast("launchable loaded");
			}
		}

		// Leaving throw mode drops the held launchable, so a queued special can load next.
		bool inThrowMode = m_BabyZilla.InThrowMode();
		if (m_WasInThrowMode && !inThrowMode)
		{
			SendMessage("OnThrowModeEnd");
		}
		m_WasInThrowMode = inThrowMode;

		if (Input.GetButtonDown("Fire1"))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			Collider pressed = Physics.Raycast(ray.origin, ray.direction, out hit, 1000f) ? hit.collider : null;

			if (pressed && pressed.GetComponent<ThoughtBubbleScript>())
			{
				pressed.GetComponent<ThoughtBubbleScript>().OnActivate();
			}
			else if (pressed && pressed.GetComponent<YumScript>())
			{
				pressed.GetComponent<YumScript>().OnInput();
			}
			else if (pressed && pressed.GetComponent<ThrowableScript>() && inThrowMode)
			{
				m_Throwable = pressed.GetComponent<ThrowableScript>();
			}
			else if (m_Launchable)
			{
				m_Pulling = true;
				Messenger<GameObject>.Broadcast("launchable pull", m_Launchable.gameObject);
			}
		}

		if (Input.GetButton("Fire1"))
		{
			if (m_Pulling && m_Launchable)
			{
				m_Launchable.UpdateLaunchParameters();
			}

			if (m_Throwable && !m_Throwable.UpdateThrowableDrag(GetPointerAtDepth(m_Throwable.transform.position.z)))
			{
				m_Throwable.EndThrowableDrag();
				m_Throwable = null;
			}
		}
		else
		{
			if (m_Pulling && m_Launchable)
			{
				// Launch resets the launcher itself.
				m_Launchable.Launch();
				m_Launchable = null;
			}
			m_Pulling = false;

			if (m_Throwable)
			{
				m_Throwable.Throw(m_Throwable.transform.position, GetPointerAtDepth(m_Throwable.transform.position.z));
				m_Throwable = null;
			}
		}
	}
}
