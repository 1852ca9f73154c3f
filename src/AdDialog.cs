/*
 * An ad overlay driven by three clips of one Animation. Init binds an event at time 1.0 of each
 * clip to its matching Invoke method. RewardAD and HideAD store a caller's callback before they
 * play their clip, so the callback runs when that clip reaches the event. Each Invoke method
 * checks its stored callback for null, so a call without a callback only plays the clip.
 */
using UnityEngine;

public class AdDialog : BaseDialog<AdDialog>
{
    Animation _anim;
    const string UI_AD_SHOW = "UI_AD_In";
    const string UI_AD_REWARD = "UI_AD_Back1";
    const string UI_AD_HIDE = "UI_AD_Out";

    OnAnimEventHandle _showADHandle;
    OnAnimEventHandle _rewardADHandle;
    OnAnimEventHandle _hideADHandle;

    public delegate void OnAnimEventHandle();

    public AdDialog()
        : base()
    {

    }

    public override void Init()
    {
        base.Init();

        Debug.Log(PanelTran.name);
        _anim = PanelTran.GetComponent<Animation>();
        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        loader.AddAnimationEvent(_anim.GetClip(UI_AD_SHOW), 1f, InvokeShowAD);
        loader.AddAnimationEvent(_anim.GetClip(UI_AD_REWARD), 1f, InvokeRewardAD);
        loader.AddAnimationEvent(_anim.GetClip(UI_AD_HIDE), 1f, InvokeHideAD);
    }


    public void ShowAD(OnAnimEventHandle showADHandle = null)
    {
      
    }

    public void InvokeShowAD()
    {
        if (_showADHandle != null)
        {
            _showADHandle();
        }
    }

    /// <summary>
    /// 播放动画显示广告完成
    /// </summary>
    /// <param name="rewardADHandle"></param>
    public void RewardAD(OnAnimEventHandle rewardADHandle = null)
    {
        // The callback is stored before the clip plays; a second call before the event fires
        // replaces the first callback.
        _rewardADHandle = rewardADHandle;
        _anim.Play(UI_AD_REWARD);
    }

    public void InvokeRewardAD()
    {
        if (_rewardADHandle != null)
        {
            _rewardADHandle();
        }
    }

    /// <summary>
    /// 广告关闭成功，可以触发广告后续的动作
    /// </summary>
    /// <param name="hideADHandle"></param>
    public void HideAD(OnAnimEventHandle hideADHandle = null)
    {
        _hideADHandle = hideADHandle;
        _anim.Play(UI_AD_HIDE);
    }

    public void InvokeHideAD()
    {
        if (_hideADHandle != null)
        {
            _hideADHandle();
        }
    }
}
