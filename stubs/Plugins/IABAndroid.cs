// Stand-in for the Android in-app billing plug-in (it can't be had here). It answers unpaid: every
// purchase fails, unless a test's own call to SucceedNextPurchase says otherwise.
using System;

public static class IABAndroid
{
	static bool s_NextPurchaseSucceeds;

	internal static void Reset() { s_NextPurchaseSucceeds = false; IABAndroidManager.Reset(); }

	// For tests only: the next purchase is paid.
	public static void SucceedNextPurchase() { s_NextPurchaseSucceeds = true; }

	public static void init(string publicKey) { Console.WriteLine("IABAndroid.init"); }

	public static void startCheckBillingAvailableRequest()
	{
		Console.WriteLine("IABAndroid.startCheckBillingAvailableRequest");
		IABAndroidManager.RaiseBillingSupported(true);
	}

	public static void restoreTransactions() { Console.WriteLine("IABAndroid.restoreTransactions"); }

	public static void purchaseProduct(string productId)
	{
		Console.WriteLine("IABAndroid.purchaseProduct " + productId);
		bool paid = s_NextPurchaseSucceeds;
		s_NextPurchaseSucceeds = false;
		IABAndroidManager.RaisePurchase(paid, productId);
	}
}
