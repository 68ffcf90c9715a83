using UnityEngine;

public class DestroyOnTouchScript : MonoBehaviour
{
	private bool m_WasTouched;
	public float m_MinLifeSpan = 1f;

    // Use this for initialization
    void Start()
    {
	
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            m_WasTouched = true;
        }

        // The countdown starts only after the first press, so the object lives m_MinLifeSpan
        // seconds beyond it.
        if (m_WasTouched)
        {
            m_MinLifeSpan -= Time.deltaTime;
            if (m_MinLifeSpan <= 0f)
                Destroy(gameObject);
        }
    }
}
