/*
 * Sends a purchase request for m_PurchaseId on click and blocks further clicks until the purchase
 * finishes.
 */
using UnityEngine;

public class BuyBucksScript : MonoBehaviour {
	
	// The purchase Id.
	public
	string
		m_PurchaseId;
	
	/// <summary>
	/// Clicks are ignored until Start has registered the listeners.
	/// </summary>
	bool
		m_CanClick = false;
	
	// Use this for initialization
	void Start () {
		Messenger<string>.AddListener(
            "purchaseconsumable", OnPurchaseBegin
        );
		Messenger.AddListener(
            "purchasefinished", OnPurchaseFinished
        );
		m_CanClick = true;
	}
	
	void OnDisable()
	{
		Messenger<string>.RemoveListener(
            "purchaseconsumable", OnPurchaseBegin
        );
		Messenger.RemoveListener(
            "purchasefinished", OnPurchaseFinished
        );
	}
	
	void SetCanClick( bool canClick )
	{
		m_CanClick = canClick;
	}
	
	void OnButtonClick()
	{
		if( m_CanClick )
		{
			// Every BuyBucksScript listens for this broadcast, including this one, so all buy
			// buttons lock until 'purchasefinished' arrives.
			Messenger<string>.Broadcast( "purchaseconsumable", m_PurchaseId );
			Messenger.Broadcast("buttonclicksound");
		}
	}
	
	void OnPurchaseBegin( string purchaseId )
	{
		SetCanClick( false );
	}
	
	void OnPurchaseFinished()
	{
		SetCanClick( true );
	}
}
