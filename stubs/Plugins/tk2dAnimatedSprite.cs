// Stand-in for the 2D toolkit's animated sprite (it can't be had here): plays a clip by name; a played clip
// ends after clipLength seconds and then calls animationCompleteDelegate.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public AnimationCompleteDelegate animationCompleteDelegate;
	public float clipLength = 1f;
	float m_ClipEnd = -1f;

	public string CurrentClip { get; private set; }

	public void Play(string name)
	{
		CurrentClip = name;
		m_ClipEnd = Time.time + clipLength;
	}

	void Update()
	{
		if (m_ClipEnd < 0f || Time.time < m_ClipEnd) return;
		m_ClipEnd = -1f;
		if (animationCompleteDelegate != null) animationCompleteDelegate(this, 0);
	}
}
