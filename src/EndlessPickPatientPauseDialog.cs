/*
 * Runs the pause window for an endless mission. Init finds the widgets and hooks up the buttons
 * and clip-end events. AfterShow fills the texts from the current task and mission. Each button
 * then toggles sound, restarts, gives up or closes. Game time is paused by the end event of the in
 * clip and resumed by each button that leaves the window or opens the confirm box. The end event
 * of the out clip hides the dialog. AfterShow also counts pauses and shows an interstitial on
 * every third one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessPickPatientPauseDialog : BaseAdDialog<EndlessPickPatientPauseDialog>
{
    const string ANIM_NAME_IN = "UI_Window_In";
    const string ANIM_NAME_OUT = "UI_Window_Out";

    //===基础界面
    Text _txtTitle;
    Text _txtTaskName; //关卡名称
    Text _txtRecordTitle;
    Text _txtScoreTitle;
    Text _txtScore; //当前分数
    Text _txtRecord;     //最佳分数
    Text _txtDes;
    Text _txtAppendTips;
    Text _txtRewardName;
    Text _txtRewardCount;     //奖励信息
    MultiImageButton _btnSound;
    Text _txtBtnSound;
    Text _txtSoundOn;
    Text _txtSoundOff;
    MultiImageButton _btnReStart;
    Text _txtBtnReStart;
    MultiImageButton _btnGiveUp;
    Text _txtBtnGiveUp;
    Animation _anim;
    Button _btnClose;




    TaskInfo _taskInfo;
    TaskContent _content;

    /// <summary>
    /// Read again on each AfterShow from the mission manager; its score feeds the score and reward
    /// texts.
    /// </summary>
    EndlessPickPatientMission _mission;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtTaskName = PanelTran.Find("Window/TxtLevelInfo").GetComponent<Text>();
        _txtScoreTitle = PanelTran.Find("Window/TxtScore").GetComponent<Text>();
        _txtScore = PanelTran.Find("Window/TxtScore/TxtValue").GetComponent<Text>();
        _txtRecordTitle = PanelTran.Find("Window/TxtLevelInfo/TxtRecord").GetComponent<Text>();
        _txtRecord = PanelTran.Find("Window/TxtLevelInfo/TxtRecord/TxtValue").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/TxtContent").GetComponent<Text>();
        _txtAppendTips = PanelTran.Find("Window/TxtContent/TxtInfo").GetComponent<Text>();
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
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnSound.onClick.AddListener(() => { OnBtnClick(_btnSound); });
        _btnReStart.onClick.AddListener(() => { OnBtnClick(_btnReStart); });
        _btnGiveUp.onClick.AddListener(() => { OnBtnClick(_btnGiveUp); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        // Both events are placed at the one-second point of their clips: the out clip hides the
        // dialog there, the in clip pauses the game.
        AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim);
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, Hide);
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_IN), 1.0f, OnPlayAnimInEnd);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        // Stopping here keeps a half-played in clip from reaching its end event, which would pause
        // the game after the window is gone.
        if (_anim != null)
        {
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        AfterShow(AdType.Interstitial, "pause");
        PlayerData.Instance.AddPauseCount();
        // The count is bumped first, so the ad shows on the third, sixth, ninth pause and so on (3
        // % 3 == 0, 4 % 3 == 1).
        if (PlayerData.Instance.GetPauseCount() % 3 == 0)
        {
            AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_PAUSE);
        }

        _txtTitle.text = LanguageManager.Instance.GetValue(1022001);
        _txtBtnGiveUp.text = LanguageManager.Instance.GetValue(1022005);
        _txtBtnReStart.text = LanguageManager.Instance.GetValue(1022004);
        _txtBtnSound.text = LanguageManager.Instance.GetValue(1022003);
        _txtRecordTitle.text = LanguageManager.Instance.GetValue(1022002);
        _txtSoundOn.text = LanguageManager.Instance.GetValue(1022006);
        _txtSoundOff.text = LanguageManager.Instance.GetValue(1022007);
        _txtScoreTitle.text = LanguageManager.Instance.GetValue(1022008);

        _taskInfo = PlayerData.Instance.CurTaskInfo;
        _content = _taskInfo.Content;
        // Expects the current mission to be an EndlessPickPatientMission; the as-cast yields null
        // for any other mission type, and the score lines below read from it.
        _mission = BaseSinglton<MissionManager>.Instance.CurMission as EndlessPickPatientMission;
        _txtDes.text = LanguageManager.Instance.GetValue(_content.DesId);
        _txtTaskName.text = LanguageManager.Instance.GetValue(_content.NameId);
        _txtRecord.text = FormatRecord(_taskInfo);
        _txtScore.text = _mission.Score.ToString();
        _txtRewardName.text = LanguageManager.Instance.GetValue(1022010);
        // The reward shown is what the current score would earn for this task if the mission ended
        // now.
        _txtRewardCount.text = SaveDataManager.Instance.GetTaskAwardItemCount(_content, _mission.Score).ToString();
        RefreshSoundInfoShow();
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    static Color ColorActive = new Color(1, 1, 1, 1.0f);
    /// <summary>
    /// The dimmed label keeps its white colour but drops to alpha 100/255, about 0.39.
    /// </summary>
    static Color ColorUnActive = new Color(1, 1, 1, 100.0f / 255.0f);

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnSound)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            SwitchSound();
            RefreshSoundInfoShow();
        }
        else if (btn == _btnReStart)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // Time is resumed while the confirm box animates, and the in clip is stopped so its end
            // does not pause it; declining pauses again once the confirm box has gone.
            _anim.Stop();
            UtilsTools.ResumeGame();
            string description = LanguageManager.Instance.GetValue(1016007);
            // The second delegate runs on decline and subscribes to the confirm box's show/hide
            // event there; OnMakeSureHide removes itself on its first call, so it runs once per
            // decline.
            BaseDialog<MakeSureDialog>.Instance.ShowInfo(description, delegate
            {
                // Runs only if the player confirms.
                BaseSinglton<MissionManager>.Instance.ReStartCurMission();
            }, delegate { BaseDialog<MakeSureDialog>.Instance.OnShowOrHideEvent += OnMakeSureHide; });

        }
        else if (btn == _btnGiveUp)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // Same resume-and-confirm sequence as restart; confirming renounces the mission
            // instead of restarting it.
            _anim.Stop();
            UtilsTools.ResumeGame();
            string description = LanguageManager.Instance.GetValue(1016006);
            BaseDialog<MakeSureDialog>.Instance.ShowInfo(description, delegate
            {
                BaseSinglton<MissionManager>.Instance.RenounceMission();
            }, delegate { BaseDialog<MakeSureDialog>.Instance.OnShowOrHideEvent += OnMakeSureHide; });
        }
        else if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // Time is resumed right after the out clip starts; the clip's end event hides the
            // dialog.
            HideByAnim();
            UtilsTools.ResumeGame();
         }
    }


    private void OnPlayAnimInEnd()
    {
        UtilsTools.PauseGame();
    }

    /// <summary>
    /// isVisble is not read; the first show/hide notification after a decline is enough to decide
    /// on pausing.
    /// </summary>
    void OnMakeSureHide(bool isVisble)
    {
        BaseDialog<MakeSureDialog>.Instance.OnShowOrHideEvent -= OnMakeSureHide;
        // Not when a mission end has hidden this dialog meanwhile.
        if (_isVisible)
        {
            UtilsTools.PauseGame();
        }
    }

    void HideByAnim()
    {
        // When the dialog is already hidden the out clip is not replayed, so its end event cannot
        // call Hide a second time.
        if (this._isVisible)
        {
            _anim.Play(ANIM_NAME_OUT);
        }
    }

    void RefreshSoundInfoShow()
    {
        // The active side is drawn at full alpha and the other side dimmed, matching the stored
        // preference.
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
    /// Flips only the stored preference; RefreshSoundInfoShow must run afterwards for the labels to
    /// match.
    /// </summary>
    void SwitchSound()
    {
        if (PlayerPrefsTools.SoundSwitchIsOn)
        {
            PlayerPrefsTools.SetSoundSwitch(false);
        }
        else
        {
            PlayerPrefsTools.SetSoundSwitch(true);
        }
    }

    /// <summary>
    /// A task not yet finished has no record, so a localized placeholder replaces the number.
    /// </summary>
    string FormatRecord(TaskInfo taskInfo)
    {
        if (taskInfo.HaveFinish)
        {
            return _taskInfo.Record.ToString();
        }
        return LanguageManager.Instance.GetValue(1022011);
    }

}
