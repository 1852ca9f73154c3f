/*
 * Shows a prompt when the player lacks money, offering a rewarded video, a jump to the recharge
 * dialog, or closing. Init looks up the UI parts once and wires the buttons into OnBtnClick. Each
 * show refills the localised texts and decides whether the video button appears. Showing the
 * canvas plays the in clip. The close path only starts the out clip and ends when that clip's
 * event calls Hide, while the recharge and video paths call Hide at once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 没钱提示对话框
/// </summary>
public class NoMoneyTipsDialog : BaseAdDialog<NoMoneyTipsDialog> {
    //动画名 
    private const string ANIM_NAME_IN = "UI_Window_In";
    private const string ANIM_NAME_OUT = "UI_Window_Out";

    //标题 
    private Text _txtTitle;
    //提示信息
    private Text _txtMainTips;
    //提示信息
    private Text _txtInfo;
    //  视频按钮
    private MultiImageButton _btnVideo;
    //  购买按钮
    private MultiImageButton _btnRecharge;
    //  购买中心按钮
    private MultiImageButton _btnRechargeCenter;
    //  关闭按钮
    private Button _btnClose;
    //文字信息
    private Text _txtBtnVideo;
    private Text _txtBtnRecharge;
    //文字信息
    private Text _txtBtnRechargeCenter;
    //  动画控制组件
    private Animation _anim;

    /// <summary>
    /// 初始化操作
    /// </summary>
    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtMainTips = PanelTran.Find("Window/TxtContent").GetComponent<Text>();
        _txtInfo = PanelTran.Find("Window/TxtInfo").GetComponent<Text>();
        _btnVideo = PanelTran.Find("Window/BtnVideo").GetComponent<MultiImageButton>();
        _btnRecharge = PanelTran.Find("Window/BtnRecharge").GetComponent<MultiImageButton>();
        _btnRechargeCenter = PanelTran.Find("Window/BtnRechargeCenter").GetComponent<MultiImageButton>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        _txtBtnVideo = PanelTran.Find("Window/BtnVideo/TxtBtn").GetComponent<Text>();
        _txtBtnRecharge = PanelTran.Find("Window/BtnRecharge/TxtBtn").GetComponent<Text>();
        _txtBtnRechargeCenter = PanelTran.Find("Window/BtnRechargeCenter/TxtBtn").GetComponent<Text>();
        _anim = PanelTran.GetComponent<Animation>();

        // The lambdas pass button fields so OnBtnClick can pick a branch by comparing references.
        _btnVideo.onClick.AddListener(() => { OnBtnClick(_btnVideo); });
        _btnRecharge.onClick.AddListener(() => { OnBtnClick(_btnRecharge); });
        _btnRechargeCenter.onClick.AddListener(() => { OnBtnClick(_btnRecharge); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });

        AnimationEventLoader animationEvtLoader = AnimationEventLoader.BuildBind(_anim);
        // Hooks Hide onto the out clip at its 1-second mark; HIdeByAnim relies on this, since it
        // only starts the clip and never hides the panel itself.
        animationEvtLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f,
            Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            // Stops whatever clip is running before the base hides the canvas, so a dialog hidden
            // directly does not keep an in or out clip going.
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1018001);
        _txtMainTips.text = LanguageManager.Instance.GetValue(1018002);
        _txtInfo.text = LanguageManager.Instance.GetValue(1018003);
        _txtBtnRecharge.text = LanguageManager.Instance.GetValue(1018004);
        // Both recharge buttons use the same text entry.
        _txtBtnRechargeCenter.text = LanguageManager.Instance.GetValue(1018004);
        _txtBtnVideo.text = LanguageManager.Instance.GetValue(1018005);
        // The video button appears only when the ad manager reports a gift-page video and the
        // stored free-money check passes; otherwise it is hidden, so a button left active by an
        // earlier show cannot stay visible.
        if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_GIFT) && PlayerPrefsTools.IsHaveForFreeMoneyCount())
        {
            _btnVideo.gameObject.SetActive(true);
        }
        else
        {
            _btnVideo.gameObject.SetActive(false);
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnClose)//点击关闭按钮
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HIdeByAnim();
        }
        else if (btn == _btnRecharge)//点击购买按钮
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // Hides immediately rather than through the out clip, so the recharge dialog opens
            // without waiting for an animation.
            Hide();
            BaseDialog<RechargeDialog>.Instance.ShowByAnim();
        }
        else if (btn == _btnVideo)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            Hide();
            // Availability is checked again at click time, since the video seen at show time may
            // no longer be ready; if none is ready the dialog has already closed and nothing else
            // happens.
            if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_GIFT))
            {
                AlneNorAdManager.Instance.PlayVideo(1, AlneNorSdk.PAGE_GIFT, (int onFinish) =>
                {
                    SaveDataManager.Instance.AddMoney(GameConfig.WATCH_VIDEO_AWARD_MONEY);
                    PlayerPrefsTools.AddForFreeMoneyCount();
                    BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValueToFormat(8002001, GameConfig.WATCH_VIDEO_AWARD_MONEY.ToString()));
                });
            }
        }
    }

    private void HIdeByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }


}
