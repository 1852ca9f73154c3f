// Stands in for the ad and in-app purchase SDK (rewarded video, interstitial, store purchase).
using System;
using UnityEngine;

/// <summary>
/// Ad pages the game names when it asks for an ad.
/// </summary>
public static class AlneNorSdk
{
    public const string PAGE_MAIN = "main";
    public const string PAGE_GIFT = "gift";
    public const string PAGE_PAUSE = "pause";
    public const string PAGE_SUCCESS = "success";
    public const string PAGE_FAIL = "fail";
    public const string PAGE_DOUBLE = "double";
}

/// <summary>
/// A video is always ready and, when played, is watched at once; interstitials are only logged.
/// A purchase is never paid: it reports "fail_0" to InPurchaseManager.
/// </summary>
public class AlneNorAdManager
{
    public static readonly AlneNorAdManager Instance = new AlneNorAdManager();

    /// <summary>
    /// Set only by a test: the next purchase reports paid ("succ_&lt;id&gt;"), then this clears.
    /// </summary>
    public static bool PayNextPurchase;

    public void Build()
    {
        Debug.Log("ads: build");
    }

    public bool HaveVideo(string page)
    {
        return true;
    }

    public void PlayVideo(int count, string page, Action<int> onFinish)
    {
        Debug.Log("ads: video " + page);
        onFinish(1);
    }

    public void ShowInterstitial(string page)
    {
        Debug.Log("ads: interstitial " + page);
    }

    public void InPurchasing(int productId)
    {
        Debug.Log("purchase: " + productId);
        string result = PayNextPurchase ? "succ_" + productId : "fail_0";
        PayNextPurchase = false;
        InPurchaseManager.Instance.PurchaseResult(result);
    }
}
