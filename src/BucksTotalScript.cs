/*
 * Shows the player's total bucks as "X n", the sum of two encrypted stored ints. The text is
 * refreshed on enable and whenever a "bucksawarded" or "purchasefinished" message arrives.
 */
using UnityEngine;

public class BucksTotalScript : MonoBehaviour
{
    void OnEnable()
    {
        UpdateText();
		transform.localScale = Vector3.one;

        Messenger.AddListener("bucksawarded", OnAwardBucks);
        Messenger.AddListener("purchasefinished", OnAwardBucks);
    }

    void UpdateText()
    {
        int cash = EncryptedPlayerPrefs.GetInt("BTC_Bank", 0) + EncryptedPlayerPrefs.GetInt("BTC_Wallet", 0);

        guiText.text = "X " + cash;
    }

    void OnDisable()
    {
        Messenger.RemoveListener("bucksawarded", OnAwardBucks);
        Messenger.RemoveListener("purchasefinished", OnAwardBucks);
    }

    void OnAwardBucks()
    {
        UpdateText();
    }
}
