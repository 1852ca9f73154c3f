/*
 * Shows a full-screen curtain during transitions and reports animation milestones through stored
 * callbacks. Init registers animation events: the complete-interlude clip fires
 * OnCompleteInterludeMid at 0.5 and OnCompleteInterludeLast at 1, and the hide clip fires
 * OnAnimHideEnd at 1. Each Play method stores its callbacks before starting its clip, and the
 * matching event runs them.
 */
using UnityEngine;


/// <summary>
/// 幕帘面板，用于过场等加载资源的时候一直显示幕帘。不用于剧情的淡出
/// </summary>
public class CurtainDialog : BaseDialog<CurtainDialog>
{
    public delegate void OnAnimEventHandle();

    #region 动画状态名称
    private const string ANIM_NAME_SHOW = "CurtainShow";
    private const string ANIM_NAME_HIDE = "CurtainHide";
    private const string ANIM_NAME_COMPLETE = "CurtainCompleteInterlude";
    #endregion

    #region 动画状态事件
    private OnAnimEventHandle _onCurtainBlackHandle;
    private OnAnimEventHandle _onCurtainEndHandle;
    private OnAnimEventHandle _onCurtainAnimHideEndHandle;
    #endregion

    private Animation _anim;


    #region 重写
    public override void Init()
    {
        base.Init();
        _anim = PanelTran.GetComponent<Animation>();
        InitAnimEvent();
    }

    public override void CanvasShowLogic()
    {
        // Replaces the base show logic: input is blocked and the curtain starts fully transparent,
        // so a clip or ShowBlackCurtain decides when it becomes visible.
        _canvasGroup.blocksRaycasts = true;
        _canvasGroup.alpha = 0;
    }
    #endregion

    #region 播放动画
    public void ShowBlackCurtain()
    {
        Show();
        // Alpha is set after Show, which makes the curtain opaque at once with no clip.
        _canvasGroup.alpha = 1;
    }

    public void PlayShowCurtain()
    {
        Show();
        _anim.Play(ANIM_NAME_SHOW);
    }

    public void PlayHideCurtain( OnAnimEventHandle onAnimEndHandle)
    {
        _onCurtainAnimHideEndHandle = onAnimEndHandle;
        _anim.Play(ANIM_NAME_HIDE);
    }

    public void PlayCompleteInterlude( OnAnimEventHandle onShowBlackHandle, OnAnimEventHandle onEndShowCurtainHandle = null)
    {
        _onCurtainBlackHandle = onShowBlackHandle;
        _onCurtainEndHandle = onEndShowCurtainHandle;
        Show();
        _anim.Play(ANIM_NAME_COMPLETE);
    }

    #endregion

    #region 动画回调
    private void OnCompleteInterludeMid()
    {
        if( _onCurtainBlackHandle != null)
        {
            _onCurtainBlackHandle();
        }
    }

    /// <summary>
    /// The end callback runs before Hide here, whereas OnAnimHideEnd hides first and then calls its
    /// callback.
    /// </summary>
    private void OnCompleteInterludeLast()
    {
        if (_onCurtainEndHandle != null)
        {
            _onCurtainEndHandle();
        }
        Hide();
    }

    private void OnAnimHideEnd()
    {
        Hide();
        if( _onCurtainAnimHideEndHandle != null)
        {
            _onCurtainAnimHideEndHandle();
        }
    }
    #endregion


    public override void SetHierarchy(bool isLast, int index = 0)
    {
        base.SetHierarchy(isLast, index);
    }

    private void InitAnimEvent()
    {
        var completeClip = _anim.GetClip(ANIM_NAME_COMPLETE);
        AnimationEventLoader event_loader = AnimationEventLoader.BuildBind(_anim);
        event_loader.AddAnimationEvent(completeClip, 0.5f, OnCompleteInterludeMid);
        event_loader.AddAnimationEvent(completeClip, 1, OnCompleteInterludeLast);

        event_loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_HIDE), 1, OnAnimHideEnd);
    }
}
