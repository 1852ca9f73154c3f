/*
 * Shows the result panel after a failed pick-up mission and lets the player quit to free driving
 * or retry. AfterShow counts the failure, may show an interstitial ad, then fills the texts from
 * the current task in PlayerData, including its best record. Close and give-up both start the out
 * clip and return to free driving straight away; the out clip's event later calls Hide. Retry only
 * asks MissionManager to restart the current mission and does not hide the panel here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 载人模式失败界面
/// </summary>
public class NormalPickPatientFailedDialog : BaseDialog<NormalPickPatientFailedDialog> {
    //动画名
    private const string ANIM_NAME_IN = "UI_Window_In";

    private const string ANIM_NAME_OUT = "UI_Window_Out";

    //标题文字
    private Text _txtTitle;
    //模式文字  
    private Text _txtLevel;
    // 记录文字的标题
    private Text _txtRecordTitle;
    //记录文字  
    private Text _txtRecord;
    //中间提示文字  
    private Text _txtCenterTips;
    //说明文字  
    private Text _txtDes;
    //放弃按钮  
    private MultiImageButton _btnGiveUp;
    // 放弃按钮的文字
    private Text _txtBtnGiveUp;
    //重试按钮  
    private MultiImageButton _btnTryAgain;
    //重试按钮的文字
    private Text _txtBtnTryAgain;
    //关闭按钮  
    private Button _btnClose;
    //动画控制
    private Animation _anim;
    //当前任务信息  
    private TaskInfo _taskInfo;
    //  当前任务内容
    private TaskContent _taskContent;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtLevel = PanelTran.Find("Window/TxtLevelInfo").GetComponent<Text>();
        _txtRecordTitle = PanelTran.Find("Window/TxtLevelInfo/TxtRecord").GetComponent<Text>();
        _txtRecord = PanelTran.Find("Window/TxtLevelInfo/TxtRecord/TxtValue").GetComponent<Text>();
        _txtCenterTips = PanelTran.Find("Window/TxtContent").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/TxtInfo").GetComponent<Text>();
        _btnGiveUp = PanelTran.Find("Window/BtnRecharge").GetComponent<MultiImageButton>();
        _txtBtnGiveUp = PanelTran.Find("Window/BtnRecharge/TxtBtn").GetComponent<Text>();
        _btnTryAgain = PanelTran.Find("Window/BtnRestart").GetComponent<MultiImageButton>();
        _txtBtnTryAgain = PanelTran.Find("Window/BtnRestart/TxtBtn").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnGiveUp.onClick.AddListener(() => { OnBtnClick(_btnGiveUp); });
        _btnTryAgain.onClick.AddListener(() => { OnBtnClick(_btnTryAgain); });
    

        AnimationEventLoader animationEvtLoader = AnimationEventLoader.BuildBind(_anim);
        // The out clip calls OnAnimOutEnd at its 1-second mark, which is what finally hides the
        // panel after HideByAnim.
        animationEvtLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f,
            OnAnimOutEnd);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        PlayAnimIn();
    }

    public override void CanvasHideLogic()
    {
        // Stops any running clip first so it does not carry on behind a hidden canvas.
        if (_anim != null)
        {
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }
    /// <summary>
    /// 显示执行后的逻辑，在这里和显示有关逻辑执行
    /// </summary>
    public override void AfterShow()
    {
        base.AfterShow();


        // The count grows on every show, and an interstitial runs when it is even: the 1st failure
        // shows none, the 2nd shows one, the 3rd none, and so on.
        PlayerData.Instance.AddFailedCount();
        if (PlayerData.Instance.GetFailedCount() % 2 == 0)
        {
            AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_FAIL);
        }

        _txtTitle.text = LanguageManager.Instance.GetValue(1005001);
        _txtRecordTitle.text = LanguageManager.Instance.GetValue(1005007);
        _txtCenterTips.text = LanguageManager.Instance.GetValue(1005003);
        _txtDes.text = LanguageManager.Instance.GetValue(1005004);
        _txtBtnGiveUp.text = LanguageManager.Instance.GetValue(1005005);
        _txtBtnTryAgain.text = LanguageManager.Instance.GetValue(1005006);
        // The task is read again on every show, so the panel describes the mission PlayerData
        // holds at that moment.
        _taskInfo = PlayerData.Instance.CurTaskInfo;
        _taskContent = _taskInfo.Content;
        _txtLevel.text = LanguageManager.Instance.GetValue(_taskContent.NameId);
        _txtRecord.text = FormatRecordTme(_taskInfo);

    }

    /// <summary>
    /// 隐藏执行后的逻辑，在这里执行资源回收等逻辑
    /// </summary>
    public override void AfterHide()
    {
        base.AfterHide();
    }

    private void OnBtnClick(Button btn)
    {
        // Close and give-up do the same thing: the return to free driving starts at once while the
        // out clip is still playing.
        if (btn == _btnClose)//点击关闭按钮 
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HideByAnim();
            BackFreeDriver();
        }
        else if (btn == _btnGiveUp)//点击放弃按钮
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HideByAnim();
            BackFreeDriver();
        }
        else if (btn == _btnTryAgain)//点击重来按钮
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // Retry neither plays the out clip nor hides this panel.
            BaseSinglton<MissionManager>.Instance.ReStartCurMission();
        }

    }



  
    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayAnimIn()
    {
        _anim.Play(ANIM_NAME_IN);
    }

   

    /// <summary>
    /// 通过动画隐藏
    /// </summary>
    private void HideByAnim()
    {
        // Only a visible panel plays the out clip, so a late click cannot start it, and its Hide
        // event, on a panel already hidden.
        if (_isVisible)
        {
            _anim.Play(ANIM_NAME_OUT);
        }
    }
    //消失动画结束时调用
    private void OnAnimOutEnd()
    {
        Hide();
    }

    private string FormatRecordTme(TaskInfo taskInfo)
    {
        // A task never finished has no record, so a localised placeholder is shown instead.
        if (!taskInfo.HaveFinish)
        {
            return LanguageManager.Instance.GetValue(1005008);
        }
        // Record is whole seconds split into minutes and seconds: 135 gives 2 and 15, which fill
        // the format text.
        int min = taskInfo.Record / 60;
        int sec = taskInfo.Record % 60;
        return LanguageManager.Instance.GetValueToFormat(1005002, min.ToString(), sec.ToString());
    }

    //返回到自由行驶
    private void BackFreeDriver()
    {
        UtilsTools.MissionBackFreeDrive();
    }
}
