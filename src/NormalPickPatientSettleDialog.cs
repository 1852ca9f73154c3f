/*
 * Shows the win result for the normal patient pickup mode. ShowAndBindMission stores the finished
 * mission and calls Show, then AfterShow fills the title, best time, current time and reward texts
 * from PlayerData.Instance.CurTaskInfo and that mission. Init finds the widgets under PanelTran,
 * routes the buttons into OnBtnClick, and hooks OnHideAnimEnd onto the out clip, so Hide runs only
 * when that clip reaches its event. Every button path that closes the dialog plays the out clip
 * and calls UtilsTools.MissionBackFreeDrive. The video path first pays double the task reward once
 * the ad callback fires.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 普通取病人模式结算页面
/// </summary>
public class NormalPickPatientSettleDialog : BaseAdDialog<NormalPickPatientSettleDialog>
{
    private const string ANIM_NAME_IN = "UI_Window_Role_In";
    private const string ANIM_NAME_OUT = "UI_Window_Role_Out";
    private Text _txtTitle;

    private Text _txtTaskName;

    private Text _txtRecordTitle;

    private Text _txtRecord;

    private Text _txtNewRecordTips;

    private Text _txtItemName;

    private Text _txtItemCount;
    /// <summary>
    /// 中间文本，没有奖励时才会显示
    /// </summary>
    private Text _txtCenterTips;

    private Text _txtDes;

    private MultiImageButton _btnConfirm;

    private Text _txtBtnConfirm;


    /// <summary>
    /// 中间确定按钮（没有奖励时）
    /// </summary>
    private MultiImageButton _btnConfirmCenter;

    private Text _txtBtnConfirmCenter;

    private MultiImageButton _btnAdWatch;

    private Text _txtBtnAdWatch;

    private MultiImageButton _btnClose;
    /// <summary>
    /// 正确面板动画
    /// </summary>
    private Animation _anim;

    private Text _txtNoBounsTips;

    /// <summary>
    /// Reward info block. AfterShow turns it back on at each show and hides it again when the daily
    /// reward limit has been passed.
    /// </summary>
    private GameObject _infoBouns;

    /// <summary>
    /// Handle of the money effect, assigned half a second after AfterShow; AfterHide stops it and
    /// clears it.
    /// </summary>
    private FxObject _fxGetMoney;

    private Transform _fxGetMoneyPos;


    /// <summary>
    /// Set only by ShowAndBindMission. When it is null, AfterShow skips the task texts and the
    /// reward panel toggles, and runs only the generic steps.
    /// </summary>
    private NormalPickPatientMission _normalMission;

    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtTaskName = PanelTran.Find("Window/TxtLevelInfo").GetComponent<Text>();
        _txtRecordTitle = PanelTran.Find("Window/TxtLevelInfo/TxtRecord").GetComponent<Text>();
        _txtRecord = PanelTran.Find("Window/TxtLevelInfo/TxtRecord/TxtValue").GetComponent<Text>();
        _txtNewRecordTips = PanelTran.Find("Window/TxtLevelInfo/TxtRecord/TxtValue/TxtNewRecord").GetComponent<Text>();
        _txtItemName = PanelTran.Find("Window/InfoBonus/TxtTitle").GetComponent<Text>();
        _txtItemCount = PanelTran.Find("Window/InfoBonus/TxtValue").GetComponent<Text>();
        _txtCenterTips = PanelTran.Find("Window/TxtContent").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/TxtInfo").GetComponent<Text>();
        _btnConfirm = PanelTran.Find("Window/BtnConfirm").GetComponent<MultiImageButton>();
        _btnConfirmCenter = PanelTran.Find("Window/BtnConfirmCenter").GetComponent<MultiImageButton>();
        _txtBtnConfirm = PanelTran.Find("Window/BtnConfirm/TxtBtn").GetComponent<Text>();
        _txtBtnConfirmCenter = PanelTran.Find("Window/BtnConfirmCenter/TxtBtn").GetComponent<Text>();
        _btnAdWatch = PanelTran.Find("Window/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnAdWatch = PanelTran.Find("Window/BtnVideo/TxtBtn").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();
        _txtNoBounsTips = PanelTran.Find("Window/TxtNoBouns").GetComponent<Text>();
        _infoBouns = PanelTran.Find("Window/InfoBonus").gameObject;
        _fxGetMoneyPos = PanelTran.Find("UIEffect/GetMoneyFxPos");

        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });

        _btnAdWatch.onClick.AddListener(() =>
        {
            OnBtnClick(_btnAdWatch);
        });

        _btnConfirm.onClick.AddListener(() =>
        {
            OnBtnClick(_btnConfirm);
        });

        // The center confirm button passes _btnConfirm, so OnBtnClick treats it exactly like the
        // regular confirm button.
        _btnConfirmCenter.onClick.AddListener(() =>
        {
            OnBtnClick(_btnConfirm);
        });

        
        var animLoader = AnimationEventLoader.BuildBind(_anim);
        // OnHideAnimEnd is fired at time 1 of the out clip, so the panel is hidden only after the
        // out clip has played that far.
        animLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, OnHideAnimEnd);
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
            // Stops any running clip before the base hide logic; the null check covers an _anim
            // that was never assigned.
            _anim.Stop();
        }

        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // BaseAdDialog overload, called with the interstitial ad type and the "end" tag.
        AfterShow(AdType.Interstitial, "end");
        UISounds.Instance.PlaySound(UISounds.UISoundType.GetMoney);
        // The effect starts half a second after the dialog appears, at the world position of the
        // GetMoneyFxPos marker; the returned handle is kept so AfterHide can stop it.
        TimerManager.Instance.AddDelayInvoke(0.5f, () =>
        {
            _fxGetMoney = FxControlManager.Instance.PlayFx(2001001, _fxGetMoneyPos.position);
        });
        _txtTitle.text = LanguageManager.Instance.GetValue(1021001);
        _txtRecordTitle.text = LanguageManager.Instance.GetValue(1021002);
        _txtNewRecordTips.text = LanguageManager.Instance.GetValue(1021004);
        _txtCenterTips.text = LanguageManager.Instance.GetValue(1021007);
        _txtBtnConfirm.text = LanguageManager.Instance.GetValue(1021008);
        _txtBtnAdWatch.text = LanguageManager.Instance.GetValue(1021009);
        _txtNoBounsTips.text = LanguageManager.Instance.GetValue(1021010);

        // The video button needs both a ready video for the double page and a true result from
        // IsHaveWinForDoubleMoneyCount; the reward limit check below may hide it again.
        if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_DOUBLE) && PlayerPrefsTools.IsHaveWinForDoubleMoneyCount())
        {
            _btnAdWatch.gameObject.SetActive(true);
        }
        else
        {
            _btnAdWatch.gameObject.SetActive(false);
        }

        if (_normalMission != null)
        {
            var taskInfo = PlayerData.Instance.CurTaskInfo;
                var taskContent = PlayerData.Instance.CurTaskInfo.Content;
            _txtTaskName.text = LanguageManager.Instance.GetValue(taskContent.NameId);
            _txtNewRecordTips.gameObject.SetActive(_normalMission.IsNewRecord);
            _txtRecord.text = FormatRecord(taskInfo);
            _txtDes.text = FormatCurRecord(_normalMission);
            // Only FixedMoney writes the reward name and count; other reward types leave whatever
            // text was there from earlier.
            switch (taskInfo.Content.TaskRewardType)
            {
                case TaskRewardType.FixedMoney:
                    _txtItemName.text = UtilsTools.MoneyName;
                    _txtItemCount.text = LanguageManager.Instance.GetValueToFormat(1021005, taskInfo.Content.RewardParam.ToString());
                    break;

                default:

                    break;
            }

            // The dialog instance is reused, so the reward-visible state is restored at each show
            // before the limit check can override it.
            _txtNoBounsTips.gameObject.SetActive(false);
            _infoBouns.SetActive(true);
            // Past the daily reward limit, the "no bonus" text replaces the reward block and the
            // double-reward video button.
            if (IsGetFullTaskRewardlimit(taskInfo, taskContent))
            {
                _txtNoBounsTips.gameObject.SetActive(true);
                _infoBouns.SetActive(false);
                _btnAdWatch.gameObject.SetActive(false);
            }
        }
        // These three calls run on every show, whether or not a mission is bound.
        AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_SUCCESS);
        PlayerData.Instance.AddWinCount();
        PlayerData.Instance.RefreshFailedCount();

       
    }

    public override void AfterHide()
    {
        base.AfterHide();
        if (_fxGetMoney != null)
        {
            _fxGetMoney.Stop();
            _fxGetMoney = null;
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        // Close and confirm do the same thing: click sound, out clip, and return to free driving.
        if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HideByAnim();
            UtilsTools.MissionBackFreeDrive();
        }
        else if (btn == _btnConfirm)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HideByAnim();
            UtilsTools.MissionBackFreeDrive();

        }
        else if (btn == _btnAdWatch)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            var taskInfo = PlayerData.Instance.CurTaskInfo;
            // With no ready video, the click plays only the sound and the dialog stays open.
            if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_DOUBLE))
            {
                // The callback ignores its int argument and pays twice RewardParam; for example, a
                // reward of 50 adds 100 money and shows 100 in the inform text. It then raises the
                // double count, plays the out clip and returns to free driving.
                AlneNorAdManager.Instance.PlayVideo(1, AlneNorSdk.PAGE_DOUBLE, (int onfinish) =>
                {
                    SaveDataManager.Instance.AddMoney(taskInfo.Content.RewardParam*2);
                    BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValueToFormat(8002001, (taskInfo.Content.RewardParam * 2).ToString()), true);
                    PlayerPrefsTools.AddWinForDoubleMoneyCount();
                    HideByAnim();
                    UtilsTools.MissionBackFreeDrive();
                });
            }
        }
    }

    private void PlayAnimIn()
    {
        _anim.Play(ANIM_NAME_IN);
    }

    private void HideByAnim()
    {
        // The out clip only plays while the dialog is visible; Hide itself comes later from the
        // clip event.
        if (_isVisible)
        {
            _anim.Play(ANIM_NAME_OUT);
        }
    }

    private void OnHideAnimEnd()
    {
        Hide();
    }


    /// <summary>
    /// The mission must be assigned before Show, because AfterShow reads it to fill the texts.
    /// </summary>
    public void ShowAndBindMission(NormalPickPatientMission normalMission)
    {
        _normalMission = normalMission;
        Show();
    }
    /// <summary>
    /// 格式化时长
    /// </summary>
    /// <param name="taskInfo"></param>
    private string FormatRecord(TaskInfo taskInfo)
    {
        // Record is split into minutes and seconds; for an integer Record of 135, m is 2 and s is
        // 15.
        var curTime = taskInfo.Record;
        var m = curTime / 60;
        var s = curTime % 60;
        return LanguageManager.Instance.GetValueToFormat(1021003, m.ToString(), s.ToString());
    }
    /// <summary>
    /// 格式化当前用时
    /// </summary>
    private string FormatCurRecord(NormalPickPatientMission mission)
    {
        // Same split as FormatRecord, but it uses the mission's current time and a different text
        // key.
        var curTime = mission.CurRecord;
        var m = curTime / 60;
        var s = curTime % 60;

        return LanguageManager.Instance.GetValueToFormat(1021006, m.ToString(), s.ToString());
    }

    private bool IsGetFullTaskRewardlimit(TaskInfo info,TaskContent content)
    {
        // True only when the task has a tries limit and DayFinishCount is strictly greater than
        // DayAwardTriesValue. With a value of 3, a count of 3 gives false and a count of 4 gives
        // true.
        if (content.HaveAwardTriesLimit && info.DayFinishCount > content.DayAwardTriesValue)
        {
            return true;
        }

        return false;
    }

 
}
