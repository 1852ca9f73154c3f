/*
 * Shows the details of one normal patient pickup task before it starts. ShowByAnim stores the
 * TaskInfo, calls Show and plays the in clip. AfterShow then fills the name, best time,
 * description, daily reward tries and reward texts from that TaskInfo and its Content, and picks
 * which controls are visible: the start button for an unlocked task, the unlock button plus
 * description for a task that can be bought open, or the description alone. OnBtnClick enters the
 * mission through MissionManager, or spends coins to unlock the task and reruns AfterShow. Hide
 * runs from the event on the out clip.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 普通取病人模式关卡信息
/// </summary>
public class NormalPickPatientTaskInfoDialog : BaseDialog<NormalPickPatientTaskInfoDialog>
{
    private const string ANIM_NAME_IN = "UI_Window_Role_In";
    private const string ANIM_NAME_OUT = "UI_Window_Role_Out";

    private Text _txtTitle;

    private Text _txtLevel;

    private Text _txtRecordTitle;

    private Text _txtRecord;

    private Text _txtAwardRemainder;

    private Text _txtAwardRemainderTitle;

    private Text _txtDes;

    private Text _txtItemName;

    private Text _txtItemCount;

    private MultiImageButton _btnStart;

    private Text _txtBtnStart;

    private Button _btnClose;

    private Animation _anim;

    /// <summary>
    /// 当前任务信息
    /// </summary>
    private TaskInfo _taskInfo;

    /// <summary>
    /// 解锁显示描述文本
    /// </summary>
    private Text _txtUnlockDes;

    /// <summary>
    /// 解锁按钮
    /// </summary>
    private MultiImageButton _btnUnlock;
    /// <summary>
    /// 解锁按钮文本
    /// </summary>
    private Text _txtBtnUnlock;


    /// <summary>
    /// "No bonus" notice. It is hidden at the start of each AfterShow and shown only when the task
    /// has a tries limit and HaveAward is false.
    /// </summary>
    private Text _txtNopBouns;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtLevel = PanelTran.Find("Window/TxtLevelInfo").GetComponent<Text>();
        _txtRecordTitle = PanelTran.Find("Window/TxtLevelInfo/TxtRecord").GetComponent<Text>();
        _txtRecord = PanelTran.Find("Window/TxtLevelInfo/TxtRecord/TxtValue").GetComponent<Text>();
        _txtAwardRemainder = PanelTran.Find("Window/TxtRemainder").GetComponent<Text>();
        _txtAwardRemainderTitle = PanelTran.Find("Window/TxtRemainder/TxtInfo").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/TxtContent").GetComponent<Text>();
        _txtItemName = PanelTran.Find("Window/InfoBonus/TxtTitle").GetComponent<Text>();
        _txtItemCount = PanelTran.Find("Window/InfoBonus/TxtValue").GetComponent<Text>();
        _btnStart = PanelTran.Find("Window/BtnStart").GetComponent<MultiImageButton>();
        _txtBtnStart = PanelTran.Find("Window/BtnStart/TxtBtn").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        // There is no CanvasShowLogic override here; the in clip is played by ShowByAnim right
        // after Show.
        _anim = PanelTran.GetComponent<Animation>();

        _btnUnlock = PanelTran.Find("Window/BtnUnlock").GetComponent<MultiImageButton>();
        _txtBtnUnlock = PanelTran.Find("Window/BtnUnlock/TxtBtn").GetComponent<Text>();
        _txtUnlockDes = PanelTran.Find("Window/TxtUnlockDes").GetComponent<Text>();
        _txtNopBouns = PanelTran.Find("Window/TxtNoBouns").GetComponent<Text>();

        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });

        _btnStart.onClick.AddListener(() =>
        {
            OnBtnClick(_btnStart);
        });

        _btnUnlock.onClick.AddListener(() =>
        {
            OnBtnClick(_btnUnlock);
        });

        var animLoader = AnimationEventLoader.BuildBind(_anim);
        // OnAnimOutEnd, and so Hide, fires at time 1 of the out clip.
        animLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, OnAnimOutEnd);
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            // Stops any running clip before the base hide logic; the null check covers an
            // unassigned _anim.
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1008001);
        _txtRecordTitle.text = LanguageManager.Instance.GetValue(1008002);
        _txtBtnStart.text = LanguageManager.Instance.GetValue(1008005);
        _txtNopBouns.text = LanguageManager.Instance.GetValue(1008011);

        // Reset on each show because the instance is reused and the check further down can only
        // turn it on.
        _txtNopBouns.gameObject.SetActive(false);
        if (_taskInfo != null)
        {
            
            var taskContent = _taskInfo.Content;
            _txtUnlockDes.text = LanguageManager.Instance.GetValue(taskContent.UnlockDesId);
            _txtLevel.text = LanguageManager.Instance.GetValue(taskContent.NameId);
            _txtRecord.text = FormatRecordTme(_taskInfo);
            _txtDes.text = LanguageManager.Instance.GetValue(taskContent.DesId);

            // The format receives the finished count and the daily limit as strings; for example,
            // DayFinishCount 2 and DayAwardTriesValue 5 pass "2" and "5" to text 1008006.
            if (taskContent.HaveAwardTriesLimit)
            {
                _txtAwardRemainderTitle.text = LanguageManager.Instance.GetValue(1008004);
                _txtAwardRemainder.text = LanguageManager.Instance.GetValueToFormat(1008006,_taskInfo.DayFinishCount.ToString(), taskContent.DayAwardTriesValue.ToString());
            }
            else
            {
                // Without a limit, both texts are blanked, so turning their objects on in the
                // unlocked branch shows nothing.
                _txtAwardRemainderTitle.text = string.Empty;
                _txtAwardRemainder.text = string.Empty;
            }
           
            // Both known reward types use the money name but different count formats; any other
            // type keeps the previous texts.
            switch (taskContent.TaskRewardType)
            {
                case TaskRewardType.FixedMoney:
                    _txtItemName.text = UtilsTools.MoneyName;
                    _txtItemCount.text = LanguageManager.Instance.GetValueToFormat(1008008, taskContent.RewardParam.ToString());
                    break;
                case TaskRewardType.ScoreConversion:
                    _txtItemName.text = UtilsTools.MoneyName;
                    _txtItemCount.text = LanguageManager.Instance.GetValueToFormat(1008009, taskContent.RewardParam.ToString());
                    break;
                default:

                    break;
            }


            // A locked task always hides the tries texts and the start button. The unlock button
            // appears only when the task can be actively unlocked.
            if (!_taskInfo.IsUnlock)
            {
                _txtBtnUnlock.text = FormatUnlockBtnTxt(taskContent);

                //当能够主动解锁时才会显示,不能解锁则只显示解锁描述
                if (taskContent.CanInitiativeUnlock)
                {
                    _txtAwardRemainder.gameObject.SetActive(false);
                    _txtAwardRemainderTitle.gameObject.SetActive(false);
                    _btnStart.gameObject.SetActive(false);
                    _btnUnlock.gameObject.SetActive(true);
                    _txtUnlockDes.gameObject.SetActive(true);
                }
                else
                {
                    _txtAwardRemainder.gameObject.SetActive(false);
                    _txtAwardRemainderTitle.gameObject.SetActive(false);
                    _btnStart.gameObject.SetActive(false);
                    _btnUnlock.gameObject.SetActive(false);
                    _txtUnlockDes.gameObject.SetActive(true);

                }

                
            }
            else
            {

                // An unlocked task shows the tries texts and the start button and hides everything
                // related to unlocking.
                _txtAwardRemainder.gameObject.SetActive(true);
                _txtAwardRemainderTitle.gameObject.SetActive(true);
                _btnStart.gameObject.SetActive(true);
                _btnUnlock.gameObject.SetActive(false);
                _txtUnlockDes.gameObject.SetActive(false);
            }

            // This check runs after the lock toggles, so the notice can appear on a locked or an
            // unlocked task.
            if (_taskInfo.Content.HaveAwardTriesLimit && !_taskInfo.HaveAward)
            {
                _txtNopBouns.gameObject.SetActive(true);
            }

        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }


    public void ShowByAnim(TaskInfo taskInfo)
    {
        _taskInfo = taskInfo;
        Show();
        // _taskInfo is assigned before Show so that the fill code reads the new task. The in clip
        // starts after Show.
        _anim.Play(ANIM_NAME_IN);
    }

    public void HideByAnim()
    {
        // Only starts the out clip; the actual Hide comes from the clip event registered in Init.
        _anim.Play(ANIM_NAME_OUT);
    }

    private void OnAnimOutEnd()
    {
        Hide();
    }

    private void OnBtnClick(Button btn)
    {
        if (btn == _btnClose)
        {
            HideByAnim();
        }
        else if (btn == _btnStart)
        {
            // When tries are limited and no award is left, MakeSureDialog asks first, and the
            // mission is entered only from its confirm callback.
            if (_taskInfo.Content.HaveAwardTriesLimit && !_taskInfo.HaveAward)
            {
                string message = LanguageManager.Instance.GetValue(1008012);
                BaseDialog<MakeSureDialog>.Instance.ShowInfo(message, () =>
                {
                    if (_taskInfo != null)
                    {
                        BaseSinglton<MissionManager>.Instance.EnterMission(_taskInfo.TaskId);
                    }
                });
            }
            else
            {
                if (_taskInfo != null)
                {
                    BaseSinglton<MissionManager>.Instance.EnterMission(_taskInfo.TaskId);
                }
            }
        }
        else if (btn == _btnUnlock)
        {
            // Too few coins closes the dialog and opens the no money tip; otherwise the coins are
            // spent after a confirmation and the fields are filled again for the unlocked task.
            int unlockMoney = _taskInfo.Content.InitiativeUnlockParam;
            // The comparison is strictly less than, so holding exactly the cost (for example 100
            // money against a cost of 100) goes on to the confirmation.
            if (SaveDataManager.Instance.Money < unlockMoney)
            {
                HideByAnim();
                BaseDialog<NoMoneyTipsDialog>.Instance.Show();
                return;
            }
            BaseDialog<MakeSureDialog>.Instance.ShowInfo(LanguageManager.Instance.GetValueToFormat(1007010, unlockMoney.ToString()), () =>
            {
                // After unlocking with the task id and its cost, AfterShow is called again to
                // rebuild the texts and the lock-dependent toggles from _taskInfo.
                SaveDataManager.Instance.InitiativeUnlockTask(_taskInfo.TaskId, unlockMoney);
                AfterShow();
            });
        }
    }

    /// <summary>
    /// 格式化记录时间
    /// </summary>
    private string FormatRecordTme(TaskInfo taskInfo)
    {
        // A task that was never finished shows a fixed text instead of a minutes and seconds time.
        if (!taskInfo.HaveFinish)
        {
            return LanguageManager.Instance.GetValue(1008007);
        }

        var curTime = taskInfo.Record;
        var m = curTime / 60;
        var s = curTime % 60;

        return LanguageManager.Instance.GetValueToFormat(1008003, m.ToString(), s.ToString());
    }

    /// <summary>
    /// 格式化解锁按钮文本
    /// </summary>

    private string FormatUnlockBtnTxt(TaskContent taskConent)
    {
        // Text is produced only for CostMoney, using InitiativeUnlockParam as the price. None,
        // other conditions, and tasks that cannot be actively unlocked give an empty string.
        if (taskConent.CanInitiativeUnlock)
        {
            switch (taskConent.TaskInitiativeUnlockCondition)
            {
                case TaskInitiativeUnlockCondition.None:

                    break;
                case TaskInitiativeUnlockCondition.CostMoney:

                    return LanguageManager.Instance.GetValueToFormat(1008010, taskConent.InitiativeUnlockParam.ToString());
                default:

                    break;
            }
        }

        return string.Empty;
    }

}
