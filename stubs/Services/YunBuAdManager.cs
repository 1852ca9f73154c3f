// Stands in for the redeem-code service and the Android toast.
using System;
using UnityEngine;

/// <summary>
/// Every code is refused: onSuccess is never called.
/// </summary>
public class YunBuAdManager
{
    public static readonly YunBuAdManager Instance = new YunBuAdManager();

    public void Redeem(string code, Action<string> onSuccess)
    {
        Debug.Log("redeem refused: " + code);
    }

    public void ShowToast(string msg)
    {
        Debug.Log("toast: " + msg);
    }
}
