using UnityEngine;

public class BuyBucksFreeScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetTapPoints();
	}
	
	/// <summary>
	/// Reschedules itself every 5 seconds for as long as the object lives.
	/// </summary>
	void GetTapPoints()
	{
		Invoke("GetTapPoints", 5.0f);
	}
	
	void OnButtonClick()
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
