// Stand-in for Unity 4's UnityEngine.AudioSource (the engine can't be had here): nothing is heard; a
// source is playing until its clip's length has passed, unless it loops.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		bool m_Playing;
		double m_End, m_OneShotEnd = -1;

		public bool isPlaying { get { return (m_Playing && (loop || Time.s_Time < m_End)) || Time.s_Time < m_OneShotEnd; } }

		public void Play()
		{
			m_Playing = clip;
			m_End = Time.s_Time + (clip ? clip.length : 0f);
		}

		public void Stop() { m_Playing = false; m_OneShotEnd = -1; }

		public void PlayOneShot(AudioClip clip)
		{
			if (clip) m_OneShotEnd = System.Math.Max(m_OneShotEnd, Time.s_Time + clip.length);
		}

		internal override void OnCloned() { Stop(); }
	}
}
