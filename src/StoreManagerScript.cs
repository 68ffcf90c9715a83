/*
 * Runs in-app purchases through an Android billing plugin and records what was bought in encrypted
 * preferences. Start initialises billing and asks whether it is supported, and the answer arrives
 * through an event. A "purchaseconsumable" message then shows a waiting overlay, restores past
 * transactions while the restore flag is unset, and starts the purchase after three seconds.
 * Success credits the matching product, while failure or cancellation credits nothing; both hide
 * the overlay, clear the pending product and broadcast "purchasefinished".
 */
using UnityEngine;

public class StoreManagerScript : MonoBehaviour 
{
	public string m_WaitingSceneName = "Scene_Waiting";
	
	private GameObject m_WaitingSceneGob;
	
	[System.Serializable]public class StoreProductInfo
	{
		public string m_ProductID;
		public bool m_Consumable;
		public int m_Amount;
		public string m_PrefName;
	}
	/// <summary>
	/// A purchased ID is matched against this list by substring, and the first entry wins, so order
	/// matters when one ID contains another.
	/// </summary>
	public StoreProductInfo[] m_StoreProductList;
	
	public string m_PublicKey;
	
	private bool m_BillingSupported;
	
	private string m_CurrentProductPref;
	
	private string m_ProductIdList;
	
	// Use this for initialization
	void Start () 
	{
		//dont destroy on load
		DontDestroyOnLoad(gameObject);
		m_BillingSupported = false;
		//subscribe to enter store menu
		Messenger<string>.AddListener("purchaseconsumable", OnStoreEnter);
		IABAndroidManager.billingSupportedEvent += OnStoreActive;
		IABAndroidManager.purchaseSucceededEvent += OnPurchaseSuccess;
		IABAndroidManager.purchaseCancelledEvent += OnPurchaseFailed;
		IABAndroidManager.purchaseFailedEvent += OnPurchaseFailed;
		//init billing
		IABAndroid.init (m_PublicKey);
		IABAndroid.startCheckBillingAvailableRequest();
 	}
	
	/// <summary>
	/// Unsubscribing keeps the static plugin events from calling this destroyed object.
	/// </summary>
	void OnDestroy()
	{
		IABAndroidManager.billingSupportedEvent -= OnStoreActive;
		IABAndroidManager.purchaseSucceededEvent -= OnPurchaseSuccess;
		IABAndroidManager.purchaseCancelledEvent -= OnPurchaseFailed;
		IABAndroidManager.purchaseFailedEvent -= OnPurchaseFailed;
	}
	
	void OnStoreEnter (string prefValue)
	{
		// Without billing the request is not kept; only the support check is restarted, so the
		// message must be sent again.
		if(!m_BillingSupported)
		{ 
			IABAndroid.init(m_PublicKey);
			IABAndroid.startCheckBillingAvailableRequest(); 
		}
		else 
		if(m_BillingSupported)
		{
			m_CurrentProductPref = prefValue;
			ChangeScene();
		}
	}
	
	void OnStoreActive (bool isSupported)
	{
		m_BillingSupported = isSupported;
	}
	
	void ChangeScene ()
	{
		float delay = 3.0f;
		//find waiting scene and show it
		m_WaitingSceneGob = GameObject.Find(m_WaitingSceneName);
		if(m_WaitingSceneGob)
		{ foreach(Transform child in m_WaitingSceneGob.transform) { if(child.guiTexture) { child.guiTexture.enabled = true; }} }
		
		//load transactions
		if(PlayerPrefs.GetInt("TK_Store_Restore", 0) != 1)
		{
			// The flag is set right after the first restore, so later purchases skip it.
			IABAndroid.restoreTransactions();
			PlayerPrefs.SetInt("TK_Store_Restore", 1);
		}	
		//begin transaction
		Invoke("BeginTransaction", delay);
	}
	
	void BeginTransaction ()
	{
		string productID = m_CurrentProductPref;
		//begin transaction
		IABAndroid.purchaseProduct (productID);
	}
	
	void FinishedPurchase ()
	{
		//find waiting scene and hide it
		m_WaitingSceneGob = GameObject.Find(m_WaitingSceneName);
		if(m_WaitingSceneGob)
		{ foreach(Transform child in m_WaitingSceneGob.transform) { if(child.guiTexture) { child.guiTexture.enabled = false; }} 			
		}
		
		m_CurrentProductPref = string.Empty;
		Messenger.Broadcast("purchasefinished");
	}
	
	//succeeded
	void OnPurchaseSuccess(string productID)
	{
		EncryptedPlayerPrefs.SetInt("BTC_Pref_StoreUsed", 1);
		// Stops a delayed purchase start that has not fired yet.
		CancelInvoke("BeginTransaction");
		
		//check product id list
		foreach(StoreProductInfo p in m_StoreProductList)
		{
			if(productID.IndexOf(p.m_ProductID) != -1)
			{ 
				// Consumables add to the stored count, so a stored 10 plus an amount of 5 gives
				// 15; other products just set the pref to 1.
				if(p.m_Consumable)
				{ 
					EncryptedPlayerPrefs.SetInt(p.m_PrefName, 
						EncryptedPlayerPrefs.GetInt(p.m_PrefName, 0) + p.m_Amount); 
				}
				else
				{ EncryptedPlayerPrefs.SetInt(p.m_PrefName, 1);}
				break;
			}
		}
		
		FinishedPurchase();
	}

	//failed
	void OnPurchaseFailed(string productID)
	{
		FinishedPurchase();
	}
	
	//on level was loaded, restart billing service
	void OnLevelWasLoaded(int levelIndex)
	{
		// Re-checks billing when a scene whose name contains "_Bucks" loads and support has not
		// yet been confirmed.
		if(Application.loadedLevelName.IndexOf("_Bucks") != -1 && !m_BillingSupported)
		{
			IABAndroid.init(m_PublicKey);
			IABAndroid.startCheckBillingAvailableRequest(); 
		}
	}
}
