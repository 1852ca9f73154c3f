// Stands in for the redeem-code service and the Android toast.
using System;
using UnityEngine;

/// <summary>
/// Every code is refused (onSuccess is never called) unless a test set AcceptNextRedeem.
/// </summary>
public class YunBuAdManager
{
    public static readonly YunBuAdManager Instance = new YunBuAdManager();

    /// <summary>
    /// Set only by a test: the next redeem succeeds with this product id, then this clears.
    /// </summary>
    public static string AcceptNextRedeem;

    public void Redeem(string code, Action<string> onSuccess)
    {
        string productId = AcceptNextRedeem;
        AcceptNextRedeem = null;
        if (productId == null)
        {
            Debug.Log("redeem refused: " + code);
            return;
        }
        onSuccess(productId);
    }

    public void ShowToast(string msg)
    {
        Debug.Log("toast: " + msg);
    }
}
