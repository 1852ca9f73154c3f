/*
 * Shows the result window after a won endless mission. ShowAndBindMission stores the mission, then
 * shows the dialog. AfterShow records the win, requests an interstitial, fills the record, score
 * and reward texts, and schedules a coin effect. Either button plays the out clip and returns to
 * free drive. The clip's end event hides the dialog, and AfterHide stops the effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessPickPatientSettleDialog : BaseAdDialog<EndlessPickPatientSettleDialog>
{
    const string ANIM_NAME_IN = "UI_Window_Role_In";
    const string ANIM_NAME_OUT = "UI_Window_Role_Out";

    Text _txtTitle;
    Text _txtLevelMode;
    Text _txtRecordTitle;
    Text _txtRecordValue;
    Text _txtNewRecord;
    Text _txtItemName;
    Text _txtItemCount;
    MultiImageButton _btnConfirm;
    Text _txtInfo;
    Text _txtTips;
    Text _txtBtnConfirm;
    Button _btnClose;
    Animation _anim;

    /// <summary>
    /// Bound by ShowAndBindMission; while null, AfterShow leaves the record, score and reward texts
    /// as they were.
    /// </summary>
    EndlessPickPatientMission _mission;


    /// <summary>
    /// Handle to the running coin effect, kept so AfterHide can stop it.
    /// </summary>
    FxObject _fxGetMoney;
    Transform _fxGetMoneyPos;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtLevelMode = PanelTran.Find("Window/TxtLevelInfo").GetComponent<Text>();
        _txtRecordTitle = PanelTran.Find("Window/TxtLevelInfo/TxtRecord").GetComponent<Text>();
        _txtRecordValue = PanelTran.Find("Window/TxtLevelInfo/TxtRecord/TxtValue").GetComponent<Text>();
        _txtNewRecord = PanelTran.Find("Window/TxtLevelInfo/TxtRecord/TxtValue/TxtNewRecord").GetComponent<Text>();
        _txtItemName = PanelTran.Find("Window/InfoBonus/TxtTitle").GetComponent<Text>();
        _txtItemCount = PanelTran.Find("Window/InfoBonus/TxtValue").GetComponent<Text>();
        _btnConfirm = PanelTran.Find("Window/BtnConfirm").GetComponent<MultiImageButton>();
        _txtInfo = PanelTran.Find("Window/TxtInfo").GetComponent<Text>();
        _txtTips = PanelTran.Find("Window/TxtContent").GetComponent<Text>();
        _txtBtnConfirm = PanelTran.Find("Window/BtnConfirm/TxtBtn").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        _fxGetMoneyPos = PanelTran.Find("UIEffect/GetMoneyFxPos");
        _anim = PanelTran.GetComponent<Animation>();

        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnConfirm.onClick.AddListener(() => { OnBtnClick(_btnConfirm); });
        AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim);
        // Only the out clip gets an end event; the in clip just plays from CanvasShowLogic.
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, OnAnimOutEnd);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        if (_anim != null)
        {
            _anim.Stop();
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        AfterShow(AdType.Interstitial, "pause");
        // Unlike the pause window, the interstitial here is requested on every show.
        AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_SUCCESS);
        PlayerData.Instance.AddWinCount();
        PlayerData.Instance.RefreshFailedCount();
        UISounds.Instance.PlaySound(UISounds.UISoundType.GetMoney);

        // The coin effect starts half a second after showing, unless the dialog has been hidden by
        // then.
        TimerManager.Instance.AddDelayInvoke(0.5f, delegate
        {
            // Skips the effect when the dialog closed within the delay; AfterHide has already run
            // by then and would not stop it.
            if (!_isVisible) return;
            _fxGetMoney = FxControlManager.Instance.PlayFx(2001001, _fxGetMoneyPos, Vector3.zero);
        });

        _txtTitle.text = LanguageManager.Instance.GetValue(1003001);
        _txtLevelMode.text = LanguageManager.Instance.GetValue(1003002);
        _txtRecordTitle.text = LanguageManager.Instance.GetValue(1003003);
        _txtNewRecord.text = LanguageManager.Instance.GetValue(1003004);
        _txtItemName.text = LanguageManager.Instance.GetValue(1003005);
        _txtTips.text = LanguageManager.Instance.GetValue(1003006);
        _txtBtnConfirm.text = LanguageManager.Instance.GetValue(1003008);
        if (_mission != null)
        {
            TaskInfo taskInfo = PlayerData.Instance.CurTaskInfo;
            TaskContent content = taskInfo.Content;
            // The new-record label is shown only when the mission reports a new record.
            _txtNewRecord.gameObject.SetActive(_mission.IsNewRecord);
            _txtRecordValue.text = taskInfo.Record.ToString();
            _txtInfo.text = LanguageManager.Instance.GetValueToFormat(1003007, _mission.Score.ToString());
            // Reward comes from the task content and the final score, the same call the pause
            // window uses for its preview.
            int rewardCount = SaveDataManager.Instance.GetTaskAwardItemCount(content, _mission.Score);
            _txtItemCount.text = LanguageManager.Instance.GetValueToFormat(1003009, rewardCount.ToString());
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
        // The null check covers a hide that happens before the delayed effect started.
        if (_fxGetMoney != null)
        {
            _fxGetMoney.Stop();
            _fxGetMoney = null;
        }
    }

    /// <summary>
    /// Both buttons do the same: play the out clip and go back to free drive. No base click handler
    /// is called here.
    /// </summary>
    private void OnBtnClick(Button btn)
    {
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
    }

    /// <summary>
    /// There is no visibility check; the dialog hides when the out clip's end event fires.
    /// </summary>
    public void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    void OnAnimOutEnd()
    {
        this.Hide();
    }

    /// <summary>
    /// The mission must be bound before Show so that AfterShow can read it.
    /// </summary>
    public void ShowAndBindMission(EndlessPickPatientMission endlessPickPatientMission)
    {
        _mission = endlessPickPatientMission;
        Show();
    }
}
