/*
 * Pauses the pick-up mission behind a panel that shows the current task, its record and reward,
 * and offers a sound switch, restart, give-up and close. The in clip's event pauses the game once
 * the panel has animated in, and the out clip's event hides it. Restart and give-up resume the
 * game and hand the choice to the shared confirm dialog. Confirming restarts or abandons the
 * mission through MissionManager, while declining re-pauses once the confirm dialog next shows or
 * hides. Close resumes the game and plays the out clip.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 暂停窗口
/// </summary>
public class NormalPickPatientPauseDialog : BaseAdDialog<NormalPickPatientPauseDialog> {
    //动画名 
    private const string ANIM_NAME_IN = "UI_Window_In";
    private const string ANIM_NAME_OUT = "UI_Window_Out";

    //颜色初始化  
    private static Color ColorActive = new Color(1, 1, 1, 1);//激活颜色  
    /// <summary>
    /// Full white marks the selected sound state, and about 39% alpha (100/255) marks the other
    /// one.
    /// </summary>
    private static Color ColorUnActive = new Color(1, 1, 1, 100 / 255f);//非激活颜色  

    //控件名
    //标题 
    private Text _txtTitle;
    //任务名称  
    private Text _txtTaskName;
    //记录标题  
    private Text _txtRecordTitle;
    //记录  
    private Text _txtRecord;
    //说明文字  
    private Text _txtDes;
    //奖励名字  
    private Text _txtRewardName;
    //奖励数量  
    private Text _txtRewardCount;
    //声音开关按钮  
    private MultiImageButton _btnSound;
    //  声音按钮文字
    private Text _txtBtnSound;
    //声音开文字  
    private Text _txtSoundOn;
    //声音关文字  
    private Text _txtSoundOff;
    //重开按钮  
    private MultiImageButton _btnReStart;
    private Text _txtBtnReStart;
    //放弃按钮  
    private MultiImageButton _btnGiveUp;
    private Text _txtBtnGiveUp;
    //关闭按钮  
    private MultiImageButton _btnClose;
    //动画控制
    private Animation _anim;
    //任务信息
    private TaskInfo _taskInfo;
    //  任务
    private TaskContent _content;
    //  提示信息
    private Text _txtNoBounsTips;
    //  奖励
    private GameObject _InfoBouns;

    /// <summary>
    /// 初始化 
    /// </summary>
    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtTaskName = PanelTran.Find("Window/TxtLevelInfo").GetComponent<Text>();
        _txtRecordTitle = PanelTran.Find("Window/TxtLevelInfo/TxtRecord").GetComponent<Text>();
        _txtRecord = PanelTran.Find("Window/TxtLevelInfo/TxtRecord/TxtValue").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/TxtContent").GetComponent<Text>();
        _txtRewardName = PanelTran.Find("Window/InfoBonus/TxtTitle").GetComponent<Text>();
        _txtRewardCount = PanelTran.Find("Window/InfoBonus/TxtValue").GetComponent<Text>();
        _btnSound = PanelTran.Find("Window/BtnMusic").GetComponent<MultiImageButton>();
        _txtBtnSound = PanelTran.Find("Window/BtnMusic/TxtBtn").GetComponent<Text>();
        _txtSoundOn = PanelTran.Find("Window/BtnMusic/Switch/TxtON").GetComponent<Text>();
        _txtSoundOff = PanelTran.Find("Window/BtnMusic/Switch/TxtOFF").GetComponent<Text>();
        _btnReStart = PanelTran.Find("Window/BtnRestart").GetComponent<MultiImageButton>();
        _txtBtnReStart = PanelTran.Find("Window/BtnRestart/TxtBtn").GetComponent<Text>();
        _btnGiveUp = PanelTran.Find("Window/BtnRenounce").GetComponent<MultiImageButton>();
        _txtBtnGiveUp = PanelTran.Find("Window/BtnRenounce/TxtBtn").GetComponent<Text>();
        _txtNoBounsTips = PanelTran.Find("Window/TxtNoBouns").GetComponent<Text>();
        _InfoBouns = PanelTran.Find("Window/InfoBonus").gameObject;
        _anim = PanelTran.GetComponent<Animation>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<MultiImageButton>();
        _btnSound.onClick.AddListener(() => { OnBtnClick(_btnSound); });
        _btnReStart.onClick.AddListener(() => { OnBtnClick(_btnReStart); });
        _btnGiveUp.onClick.AddListener(() => { OnBtnClick(_btnGiveUp); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });

        AnimationEventLoader animationEvtLoader = AnimationEventLoader.BuildBind(_anim);
        animationEvtLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f,
            OnHideAnimEnd);
        // Pausing is tied to the in clip's 1-second mark rather than to Show, so the game is not
        // stopped before that point of the animation.
        animationEvtLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_IN), 1f,
            OnPlayAnimInEnd);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        PlayAnimIn();
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            // Stopping here means a clip cut off by a direct hide does not run on toward its
            // 1-second event.
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();

        AfterShow(AdType.Interstitial, "pause");

        // The pause count grows on every show and an interstitial runs on every third: the 3rd,
        // 6th and 9th pauses show one.
        PlayerData.Instance.AddPauseCount();

        if (PlayerData.Instance.GetPauseCount() % 3 == 0)
        {
            AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_PAUSE);
        }

        _txtTitle.text = LanguageManager.Instance.GetValue(1020001);
        _txtBtnGiveUp.text = LanguageManager.Instance.GetValue(1020005);
        _txtBtnReStart.text = LanguageManager.Instance.GetValue(1020004);
        _txtBtnSound.text = LanguageManager.Instance.GetValue(1020003);
        _txtRecordTitle.text = LanguageManager.Instance.GetValue(1020002);
        _txtSoundOn.text = LanguageManager.Instance.GetValue(1020006);
        _txtSoundOff.text = LanguageManager.Instance.GetValue(1020007);
        _txtNoBounsTips.text = LanguageManager.Instance.GetValue(1020010);
        _taskInfo = PlayerData.Instance.CurTaskInfo;
        _content = _taskInfo.Content;
        // The bonus block is made visible and the no-bonus tip hidden on each show, resetting
        // whatever the previous show left before the check below.
        _InfoBouns.SetActive(true);
        _txtNoBounsTips.gameObject.SetActive(false);
        _txtDes.text = LanguageManager.Instance.GetValue(_content.DesId);
        _txtTaskName.text = LanguageManager.Instance.GetValue(_content.NameId);
        _txtRecord.text = FormatRecord(_taskInfo);
        // Only fixed-money rewards set the reward texts; any other reward type leaves whatever the
        // texts held before.
        switch (_content.TaskRewardType)
        {
            case TaskRewardType.FixedMoney:
                _txtRewardName.text = UtilsTools.MoneyName;
                _txtRewardCount.text = _content.RewardParam.ToString();
                break;
        }

        // When the task limits award tries and this task info has no award, the no-bonus tip
        // replaces the reward block.
        if (_taskInfo.Content.HaveAwardTriesLimit
            && !_taskInfo.HaveAward)
        {
            _txtNoBounsTips.gameObject.SetActive(true);
            _InfoBouns.SetActive(false);
        }


        RefreshSoundInfoShow();
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    /// <summary>
    /// 处理自己的点击事件
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnSound)//点击控制声音按钮  
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            SwitchSound();
            // The labels are recoloured right after the switch so they match the stored setting.
            RefreshSoundInfoShow();
        }
        else if (btn == _btnReStart)//点击重开按钮  
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // The game resumes while the confirm dialog animates, and the in clip is stopped so its
            // end does not pause it; declining pauses again once the confirm dialog has gone.
            _anim.Stop();
            UtilsTools.ResumeGame();
            var tips = LanguageManager.Instance.GetValue(1016004);
            // Confirming restarts the mission; declining subscribes OnMakeSureHide to the confirm
            // dialog's show-or-hide event, which pauses the game again.
            BaseDialog<MakeSureDialog>.Instance.ShowInfo(tips, () =>
            {
                BaseSinglton<MissionManager>.Instance.ReStartCurMission();
            }, () => { BaseDialog<MakeSureDialog>.Instance.OnShowOrHideEvent += OnMakeSureHide; });
        }
        else if (btn == _btnGiveUp)//点击放弃按钮 
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            _anim.Stop();
            UtilsTools.ResumeGame();
            var tips = LanguageManager.Instance.GetValue(1016005);
            // Same flow as restart, but confirming abandons the mission through RenounceMission.
            BaseDialog<MakeSureDialog>.Instance.ShowInfo(tips, () =>
            {
                BaseSinglton<MissionManager>.Instance.RenounceMission();
            }, () => { BaseDialog<MakeSureDialog>.Instance.OnShowOrHideEvent += OnMakeSureHide; });
        }
        else if (btn == _btnClose)//点击关闭按钮 
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // The game resumes at once while the out clip plays, and the clip's event then hides
            // the panel.
            HideByAnim();
            UtilsTools.ResumeGame();
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayAnimIn()
    {
        _anim.Play(ANIM_NAME_IN);
    }

    private void OnPlayAnimInEnd()
    {
        // Runs from the in clip's 1-second event set up in Init.
        UtilsTools.PauseGame();
    }

    /// <summary>
    /// 通过动画隐藏
    /// </summary>
    private void HideByAnim()
    {
        // Only a visible panel starts the out clip, so a hidden panel does not start the clip and
        // its Hide event.
        if (_isVisible)
        {
            _anim.Play(ANIM_NAME_OUT);
        }
    }

    private void OnHideAnimEnd()
    {
        Hide();
    }

    private void OnMakeSureHide(bool isVisble)
    {
        // The handler removes itself on its first call, so each decline causes at most one pause,
        // whichever event the confirm dialog raises next.
        BaseDialog<MakeSureDialog>.Instance.OnShowOrHideEvent -= OnMakeSureHide;
        // Not when a mission end has hidden this dialog meanwhile.
        if (_isVisible)
        {
            UtilsTools.PauseGame();
        }
    }

    private string FormatRecord(TaskInfo taskInfo)
    {
        // Checks the passed task info but reads the record from the field; AfterShow passes that
        // same field, so both are one object. A record of 75 seconds gives 1 and 15.
        if (taskInfo.HaveFinish)
        {
            int min = _taskInfo.Record / 60;
            int sec = _taskInfo.Record % 60;
            return LanguageManager.Instance.GetValueToFormat(1020008, min.ToString(), sec.ToString());
        }
        // An unfinished task shows the localised no-record text instead.
        return LanguageManager.Instance.GetValue(1020009);
    }

    /// <summary>
    /// 刷新声音开关显示
    /// </summary>
    private void RefreshSoundInfoShow()
    {
        // The active colour goes to the label that matches the stored switch, and the faded one
        // goes to the other label.
        if (PlayerPrefsTools.SoundSwitchIsOn)
        {
            _txtSoundOn.color = ColorActive;
            _txtSoundOff.color = ColorUnActive;
        }
        else
        {
            _txtSoundOn.color = ColorUnActive;
            _txtSoundOff.color = ColorActive;
        }
    }

    /// <summary>
    /// 切换声音
    /// </summary>
    private void SwitchSound()
    {
        // Flips the stored setting; the visible labels change only when RefreshSoundInfoShow runs
        // afterwards.
        if (PlayerPrefsTools.SoundSwitchIsOn)
        {
            PlayerPrefsTools.SetSoundSwitch(false);
        }
        else
        {
            PlayerPrefsTools.SetSoundSwitch(true);
        }
    }
}
