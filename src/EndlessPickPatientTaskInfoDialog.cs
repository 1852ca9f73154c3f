/*
 * Shows one endless task's details and lets the player start it or buy it open. ShowByAnim stores
 * the task, shows the dialog and plays the in clip. AfterShow sets the fixed texts, and
 * RefreshShow fills the task texts and chooses the visible buttons from the unlock state. The
 * unlock button checks money and asks for confirmation. Once confirmed, it unlocks the task and
 * redraws the window in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessPickPatientTaskInfoDialog : BaseDialog<EndlessPickPatientTaskInfoDialog> {
    const string ANIM_NAME_IN = "UI_Window_Role_In";
    const string ANIM_NAME_OUT = "UI_Window_Role_Out";

    Text _txtTitle;
    Text _txtLevel;
    Text _txtRecordTitle;
    Text _txtRecord;
    Text _txtUnlockDes;
    Text _txtTips;
    Text _txtDes;
    MultiImageButton _btnUnlock;
    Text _txtBtnUnlock;
    Button _btnClose;
    Animation _anim;

    MultiImageButton _btnStart;
    Text _txtBtnStart;

    /// <summary>
    /// Set only by ShowByAnim; RefreshShow does nothing while it is null.
    /// </summary>
    TaskInfo _taskInfo;

    public override void Init () {
        base.Init();
        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtLevel = PanelTran.Find("Window/TxtLevelInfo").GetComponent<Text>();
        _txtRecordTitle = PanelTran.Find("Window/TxtLevelInfo/TxtRecord").GetComponent<Text>();
        _txtRecord = PanelTran.Find("Window/TxtLevelInfo/TxtRecord/TxtValue").GetComponent<Text>();
        _txtUnlockDes = PanelTran.Find("Window/TxtUnlockInfo").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/TxtContent").GetComponent<Text>();
        _txtTips = PanelTran.Find("Window/TxtContent/TxtInfo").GetComponent<Text>();
        _btnUnlock = PanelTran.Find("Window/BtnBuy").GetComponent<MultiImageButton>();
        _txtBtnUnlock = PanelTran.Find("Window/BtnBuy/TxtBtn").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();

        _btnStart = PanelTran.Find("Window/BtnStart").GetComponent<MultiImageButton>();
        _txtBtnStart = PanelTran.Find("Window/BtnStart/TxtBtn").GetComponent<Text>();

        _anim = PanelTran.GetComponent<Animation>();

        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnStart.onClick.AddListener(() => { OnBtnClick(_btnStart); });
        _btnUnlock.onClick.AddListener(() => { OnBtnClick(_btnUnlock); });
        AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim);
        // Only the out clip's end hides the dialog; the in clip is started by ShowByAnim, not on
        // canvas show.
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, OnAnimOutEnd);
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1007001);
        _txtRecordTitle.text = LanguageManager.Instance.GetValue(1007003);
        _txtBtnStart.text = LanguageManager.Instance.GetValue(1007008);
        _txtTips.text = LanguageManager.Instance.GetValue(1007006);
        RefreshShow();
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    public void ShowByAnim(TaskInfo taskInfo)
    {
        // The task is stored before Show, and the in clip starts after it, so the panel is shown
        // before it animates.
        _taskInfo = taskInfo;
        Show();
        _anim.Play(ANIM_NAME_IN);
    }

    public void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    void OnAnimOutEnd()
    {
        this.Hide();
    }

    void OnBtnClick(Button btn)
    {
        if (btn == _btnClose)
        {
            HideByAnim();
        }
        else if (btn == _btnStart)
        {
            // Without a task the start button does nothing; with one, the mission manager enters
            // the mission by its id.
            if (_taskInfo != null)
            {
                BaseSinglton<MissionManager>.Instance.EnterMission(_taskInfo.TaskId);
            }
        }
        else if (btn == _btnUnlock)
        {
            // The cost is the task's unlock parameter, e.g. 500.
            int unlockMoney = _taskInfo.Content.InitiativeUnlockParam;
            Debug.Log(_taskInfo.TaskId);
            // The check is strictly less than: with cost 500, 500 money opens the confirm box,
            // while 300 closes this window and shows the no-money tips.
            if (SaveDataManager.Instance.Money < unlockMoney)
            {                
                HideByAnim();
                BaseDialog<NoMoneyTipsDialog>.Instance.Show();
                return;
            }
            string contentStr = LanguageManager.Instance.GetValueToFormat(1007010, _taskInfo.Content.InitiativeUnlockParam.ToString());
            // The cancel delegate is null, so declining only closes the confirm box. On confirm
            // the save data unlocks the task charging unlockMoney, and RefreshShow rereads the
            // unlock state to redraw the buttons.
            BaseDialog<MakeSureDialog>.Instance.ShowInfo(contentStr, delegate
            {
                SaveDataManager.Instance.InitiativeUnlockTask(_taskInfo.TaskId, unlockMoney);
                RefreshShow();
            }, null);
        }
    }

    void RefreshShow()
    {
        if (_taskInfo != null)
        {
            TaskContent content = _taskInfo.Content;
            _txtUnlockDes.text = LanguageManager.Instance.GetValue(content.UnlockDesId);
            _txtLevel.text = LanguageManager.Instance.GetValue(content.NameId);
            _txtRecord.text = FormatRecord(_taskInfo);
            _txtDes.text = LanguageManager.Instance.GetValue(content.DesId);
            // Three states: unlocked shows only Start; locked but buyable shows the unlock button
            // and its description; locked and not buyable hides both buttons and the description.
            if (!_taskInfo.IsUnlock)
            {
                _txtBtnUnlock.text = FormatUnlockBtnTxt(content);
                if (content.CanInitiativeUnlock)
                {
                    _btnStart.gameObject.SetActive(false);
                    _btnUnlock.gameObject.SetActive(true);
                    _txtUnlockDes.gameObject.SetActive(true);
                }
                else
                {
                    _btnStart.gameObject.SetActive(false);
                    _btnUnlock.gameObject.SetActive(false);
                    _txtUnlockDes.gameObject.SetActive(false);
                }
            }
            else
            {
                _btnStart.gameObject.SetActive(true);
                _btnUnlock.gameObject.SetActive(false);
                _txtUnlockDes.gameObject.SetActive(false);
            }
        }
    }


    string FormatRecord(TaskInfo taskInfo)
    {
        // A task not yet finished shows a localized placeholder instead of a record.
        if (!taskInfo.HaveFinish)
        {
            return LanguageManager.Instance.GetValue(1007009);
        }
        return taskInfo.Record.ToString();
    }

    string FormatUnlockBtnTxt(TaskContent taskConent)
    {
        // Only the CostMoney condition yields text, the cost formatted into a localized string;
        // None, any other condition, or a task that cannot be bought gives an empty string.
        if (taskConent.CanInitiativeUnlock)
        {
            switch (taskConent.TaskInitiativeUnlockCondition)
            {
                case TaskInitiativeUnlockCondition.None:
                    break;
                case TaskInitiativeUnlockCondition.CostMoney:
                    return LanguageManager.Instance.GetValueToFormat(1007007, taskConent.InitiativeUnlockParam.ToString());
                default:
                    break;
            }
        }
        return string.Empty;
    }
}
