using UnityEngine;

/// <summary>
/// Keeps the object at least m_Size pixels per world unit on screen by scaling it up as the camera
/// moves away.
/// </summary>
public class ScaleCamDistanceScript : MonoBehaviour {

	private Vector3[] childLocalScale;
	public float m_Size = 20f;
	public bool m_SkipChildren = true;
	
	Vector3 m_DefaultScale;
	
	// Use this for initialization
	void Start () {
		
		m_DefaultScale = transform.localScale;
		
		childLocalScale = new Vector3[transform.childCount];
		
		int i = 0;
		foreach(Transform child in transform)
		{
			if (i < childLocalScale.Length)
			{
				childLocalScale[i] = child.localScale;
			}
			++i;
		}
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		Vector3 screenPoint2 = Camera.main.WorldToScreenPoint(transform.position + Camera.main.transform.right);
		
		// ratio is m_Size divided by the screen pixels of one camera-right unit. For example, 20 /
		// 40px gives 0.5, and the default scale wins through Max.
		float ratio = m_Size / (screenPoint2.x - screenPoint.x);
		
		Vector3 newScale = m_DefaultScale;
		
		// Scale never drops below the default, so the object only grows.
		newScale.x = Mathf.Max(m_DefaultScale.x, ratio);
		newScale.y = Mathf.Max(m_DefaultScale.y, ratio);
		
		transform.localScale = newScale;
		
		// The children are shrunk by how much the parent grew, to cancel the parent's scale. This
		// relies on the child count staying the same as it was in Start.
		if (m_SkipChildren)
		{
			int i = 0;
			foreach(Transform child in transform)
			{
				if (i < childLocalScale.Length)
				{
					child.localScale = new Vector3(childLocalScale[i].x * m_DefaultScale.x / newScale.x, childLocalScale[i].y * m_DefaultScale.y / newScale.y, childLocalScale[i].z);
				}
				++i;
			}
		}
	}
}
