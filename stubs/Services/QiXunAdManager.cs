// Stands in for the QiXun ad SDK (video, interstitial, banner); it forwards to AlneNorAdManager.
using System;
using UnityEngine;

public static class QiXunSdk
{
    public const string PAGE_MAIN = AlneNorSdk.PAGE_MAIN;
    public const string TOP = "top";
}

public class QiXunAdManager
{
    public static readonly QiXunAdManager Instance = new QiXunAdManager();

    public bool HaveVideo(string page) { return AlneNorAdManager.Instance.HaveVideo(page); }

    public void PlayVideo(int count, string page, Action<int> onFinish) { AlneNorAdManager.Instance.PlayVideo(count, page, onFinish); }

    public void ShowInterstitial(string page) { AlneNorAdManager.Instance.ShowInterstitial(page); }

    public void ShowBanner(string pos, string page)
    {
        Debug.Log("ads: banner " + pos + " " + page);
    }

    public void HideBanner()
    {
        Debug.Log("ads: banner hidden");
    }
}
