// Stand-in for the Android in-app billing plug-in's event manager (it can't be had here).
using System;

public class IABAndroidManager : UnityEngine.MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void Reset() { billingSupportedEvent = null; purchaseSucceededEvent = purchaseCancelledEvent = purchaseFailedEvent = null; }

	internal static void RaiseBillingSupported(bool supported) { if (billingSupportedEvent != null) billingSupportedEvent(supported); }

	internal static void RaisePurchase(bool paid, string productId)
	{
		Action<string> handler = paid ? purchaseSucceededEvent : purchaseFailedEvent;
		if (handler != null) handler(productId);
	}
}
