/*
 * Sends an in-app purchase request through AdsManager and, when a successful result comes back,
 * grants the matching reward by writing to PlayerPrefs. PurchaseProduct subscribes the callback
 * before buying, and the callback unsubscribes itself only after a success.
 */
using UnityEngine;

public class INappManager : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void PurchaseProduct(string key)
    {
        // Removing before adding keeps this instance subscribed at most once, so repeated purchase
        // calls don't grant a reward several times.
        AdsManager.Instance.OnItemPurchased -= OnItemPurchasedSuccess;
        AdsManager.Instance.OnItemPurchased += OnItemPurchasedSuccess;
        AdsManager.Instance.BuyProduct(key);
    }
    // inapp call back for success or faliure.
    void OnItemPurchasedSuccess(bool result, string _productID)
    {
        if (result)
        {
            if (_productID.Equals("cp_1"))
            {
                // Cash packs add to the stored total, which reads as 0 when unset; for example
                // 1500 becomes 5500 here, and ads are also switched off.
                PlayerPrefs.SetInt("CashEarned", PlayerPrefs.GetInt("CashEarned") + 4000);
                PlayerPrefs.SetString("RemoveAds", "true");
            }
            else if (_productID.Equals("cp_2"))
            {
                PlayerPrefs.SetInt("CashEarned", PlayerPrefs.GetInt("CashEarned") + 10000);
                PlayerPrefs.SetString("RemoveAds", "true");
            }
            else if (_productID.Equals("cp_3"))
            {
                PlayerPrefs.SetInt("CashEarned", PlayerPrefs.GetInt("CashEarned") + 20000);
                PlayerPrefs.SetString("RemoveAds", "true");
            }
            else if (_productID.Equals("remove_ads"))
            {
                PlayerPrefs.SetString("RemoveAds", "true");
            }
            else if (_productID.Equals("unlock_all"))
            {
                PlayerPrefs.SetInt("UnlockGun1", 1);
                PlayerPrefs.SetInt("UnlockGun2", 1);
                PlayerPrefs.SetInt("UnlockGun3", 1);
                PlayerPrefs.SetInt("UnlockGun4", 1);

                PlayerPrefs.SetInt("UnlockSoldier1", 1);
                PlayerPrefs.SetInt("UnlockSoldier2", 1);
                PlayerPrefs.SetInt("UnlockSoldier3", 1);
                PlayerPrefs.SetString("RemoveAds", "true");
            }
            // A failed purchase leaves the handler subscribed until the next PurchaseProduct call
            // re-registers it, while an unknown product ID grants nothing but still unsubscribes.
            AdsManager.Instance.OnItemPurchased -= OnItemPurchasedSuccess;
        }
    }
}
