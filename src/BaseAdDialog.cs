/*
 * Generic layer between BaseDialog and the concrete windows, adding an ad type enum and video
 * method signatures; its AfterHide override only calls the base.
 */
using UnityEngine;

public class BaseAdDialog<T> : BaseDialog<T> where T : new()
{
    public BaseAdDialog()
        : base()
    {

    }

    public void AfterShow(AdType adType, string page)
    {
    }

    public void ShowVideo(string pageType,BounsTipsType bounsTipsType ,int rewardCount,System.Action<int> action)
    {
        BaseDialog<AdDialog>.Instance.ShowAD(()=>{
        });
    }

    public void ShowVideo(string pageType, BounsTipsType bounsTipsType, int rewardCount, System.Action action)
    {
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    public enum AdType
    {
        Interstitial,
        Banner,
        Video
    }
}
