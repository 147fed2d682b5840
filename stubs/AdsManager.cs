// Stand-in for the ad and billing service: it prints each ad it is asked to show, plays a rewarded
// video at once when one is ready, and answers every purchase unpaid. Only a test's own call
// (AnswerPurchase, internal) can answer paid.
using System;
using UnityEngine;

public enum RewardType { Cash, LootBox }
public enum RewardVideoResults { Success }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    public bool isRewardedVideoReady = true;

    public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;
    public event Action<bool, string> OnItemPurchased;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void ShowAd(string place) { Debug.Log("Ad: " + place); }
    public void OnGameComplete() { ShowAd("OnGameComplete"); }
    public void OnGameFail() { ShowAd("OnGameFail"); }
    public void OnGamePause() { ShowAd("OnGamePause"); }
    public void OnSettingsScreen() { ShowAd("OnSettingsScreen"); }
    public void ShowConsentPopup() { ShowAd("ShowConsentPopup"); }
    public void OnExitScreen() { ShowAd("OnExitScreen"); }
    public void OnLoading() { ShowAd("OnLoading"); }

    public bool hasUnityAds_RewardedVideo() { return isRewardedVideoReady; }

    public void ShowUnityAds_RewardedVideo(RewardType type, int value)
    {
        ShowAd("rewarded video " + type + " " + value);
        if (OnRewardedVideoCallBack != null) OnRewardedVideoCallBack(RewardVideoResults.Success, type, value);
    }

    public void BuyProduct(string productId)
    {
        Debug.Log("Purchase " + productId + ": unpaid");
        AnswerPurchase(false, productId);
    }

    internal void AnswerPurchase(bool paid, string productId)
    {
        if (OnItemPurchased != null) OnItemPurchased(paid, productId);
    }
}
