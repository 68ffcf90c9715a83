/*
 * An invisible trigger that broadcasts "zilla killed" m_FailWaitTime after a collider tagged
 * m_FailTag enters, unless a successful round end cancels the pending call first.
 */
using UnityEngine;

public class FailTriggerScript : MonoBehaviour {
	bool m_Failed = false;
	
	public string m_FailTag;
	public float m_FailWaitTime;
	// Use this for initialization
	void Start () {
		renderer.enabled = false;
		
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener("roundend", OnRoundEnd);
	}
	
	void OnRoundEnd(bool success)
	{
		if(success)
			CancelInvoke("OnFailed");
	}
	
	void OnTriggerEnter(Collider coll)
	{
		// m_Failed and IsInvoking keep it to one pending failure at a time.
		if(!m_Failed && m_FailTag == coll.transform.tag && !IsInvoking("OnFailed"))
		{
			Invoke ("OnFailed", m_FailWaitTime);
		}
	}
	
	void OnFailed()
	{
		Messenger.Broadcast("zilla killed");
		m_Failed = true;
	}
}
