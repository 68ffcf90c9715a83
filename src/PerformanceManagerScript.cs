using UnityEngine;

/// <summary>
/// Persistent frame-rate sampler. It smooths each interval's average into m_FPS, starting from 60.
/// </summary>
public class PerformanceManagerScript : MonoBehaviour
{
    public float m_UpdateInterval = 0.5f;
    float m_Accum;   // FPS accumulated over the interval
    int m_Frames;    // Frames drawn over the interval
    private float m_FPS = 60;

    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(transform.gameObject);

        InvokeRepeating("UpdatePerformance", m_UpdateInterval, m_UpdateInterval);
    }

    public float GetFPS()
    {
        return m_FPS;
    }

    void UpdatePerformance()
    {
        // m_Accum holds the sum of per-frame rates. If no frame ran in the interval, m_Frames is 0
        // and this divides by zero.
        float FPS = m_Accum / m_Frames;
        // Halves old and new each interval. For example, 60 and a new 40 give 50.
        m_FPS = (m_FPS + FPS) * 0.5f;
        m_Accum = 0;
        m_Frames = 0;
    }

    // Update is called once per frame
    void Update ()
    {
        m_Frames++;
        // Scaling by timeScale makes this frames per real second while game time is slowed.
        m_Accum += Time.timeScale / Time.deltaTime;
    }
}
