/*
 * Tests the store's buy buttons against the billing calls and the stored credits. The constructor
 * builds the unlocks scene before each test: two products, a waiting overlay with a spinner, and
 * two buy buttons. It then runs one frame and hides the spinner. Tests click, advance time, count
 * logged billing calls and read the results from EncryptedPlayerPrefs.
 */
using UnityEngine;
using Xunit;

// The store: buy buttons through StoreManagerScript to the billing stand-in.
public class StoreTests : GameTest
{
	/// <summary>
	/// These objects are shared with each test by the constructor.
	/// </summary>
	GameObject m_Bucks, m_Unlock, m_Waiting;

	public StoreTests()
	{
		Scene("BTC_Menu_Unlocks", () =>
		{
			Make("StoreManager", typeof(StoreManagerScript)).GetComponent<StoreManagerScript>().m_StoreProductList = new[]
			{
				new StoreManagerScript.StoreProductInfo { m_ProductID = "bucks_100", m_Consumable = true, m_Amount = 100, m_PrefName = "BTC_Bank" },
				new StoreManagerScript.StoreProductInfo { m_ProductID = "unlock_all", m_PrefName = "BTC_Pref_UnlockAll" },
			};
			m_Waiting = Make("Scene_Waiting");
			Make("Spinner", typeof(GUITexture)).transform.parent = m_Waiting.transform;
			m_Bucks = Button("Bucks", new Vector3(0.3f, 0.5f, 0f), typeof(ButtonClickScript), typeof(BuyBucksScript));
			m_Bucks.GetComponent<BuyBucksScript>().m_PurchaseId = "bucks_100";
			m_Unlock = Button("Unlock", new Vector3(0.7f, 0.5f, 0f), typeof(ButtonClickScript), typeof(BuyBucksScript));
			m_Unlock.GetComponent<BuyBucksScript>().m_PurchaseId = "unlock_all";
		});
		Frames(1);
		// Hiding the spinner after setup means its enabled state after a click shows that a
		// purchase is pending.
		m_Waiting.GetComponentInChildren<GUITexture>().enabled = false;
	}

	[Fact]
	public void UnpaidPurchaseBlocksTheButtonsUntilItFailsAndCreditsNothing()
	{
		Click(m_Bucks);
		// This click lands while the first purchase is pending, so no request for "unlock_all"
		// goes out.
		Click(m_Unlock);
		Assert.True(m_Waiting.GetComponentInChildren<GUITexture>().enabled);
		// Three seconds let the unpaid purchase fail and clear the overlay.
		Seconds(3f);
		Assert.Equal(1, Count("IABAndroid.purchaseProduct bucks_100"));
		Assert.Equal(0, Count("IABAndroid.purchaseProduct unlock_all"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("BTC_Bank", 0));
		Assert.False(m_Waiting.GetComponentInChildren<GUITexture>().enabled);
		Click(m_Unlock);
		Seconds(3f);
		Assert.Equal(1, Count("IABAndroid.purchaseProduct unlock_all"));
		Assert.Equal(1, Count("IABAndroid.restoreTransactions"));
	}

	[Fact]
	public void PaidPurchasesCreditTheirProducts()
	{
		// The bank starts at 20, so the 100-buck consumable should leave 20 + 100 = 120.
		EncryptedPlayerPrefs.SetInt("BTC_Bank", 20);
		IABAndroid.SucceedNextPurchase();
		Click(m_Bucks);
		Seconds(3f);
		IABAndroid.SucceedNextPurchase();
		Click(m_Unlock);
		Seconds(3f);
		Assert.Equal(120, EncryptedPlayerPrefs.GetInt("BTC_Bank", 0));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("BTC_Pref_UnlockAll", 0));
		// A paid purchase also sets the store-used flag.
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("BTC_Pref_StoreUsed", 0));
	}
}
