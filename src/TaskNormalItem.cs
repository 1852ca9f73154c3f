/*
 * One task node in a task path. It binds a task's data and shows one of four states (locked,
 * unlocked but not entered, entered but not finished, finished) by switching child objects and
 * animations. It also draws a row of arc segments for a daily award limit. SetCom must run after
 * Init: it stores the data, picks the up or down link line, refreshes the display and subscribes
 * to the save manager's unlock event, which later refreshes the node for the matching task id.
 * Recycle recycles the arc items and removes that subscription, so each SetCom should be paired
 * with one Recycle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TaskNormalItem : BaseComponet
{
    /// <summary>
    /// These are the degrees left between neighbouring award segments and the total arc that the
    /// segments and gaps fill; CreateConfig centres that arc within 180 degrees.
    /// </summary>
    const int TASK_AWARD_LIMIT_GAP = 3;//限制奖励之间的间隔角度
    const int TASK_AWARD_LIMIT_SPAN_SCOPE = 90;//总角度数
    const string ANIM_NAME_LIGHT = "UI_TackFlagItam";//一直闪
    const string ANIM_NAME_INTIATIVE_UNLOCK = "UI_ImgSignal";//引导解锁的

    #region UI引用
    TaskItemComponetLinkType _linkType;
    private TaskState _taskState;
    GameObject _finishLinkLineUp;
    GameObject _finishLinkDown;
    GameObject _linkUp;
    GameObject _linkDown;
    GameObject _lightEffectTips;
    GameObject _unlockTips;
    GameObject _finishTips;
    Text _txtTaskNumber;
    //接的点亮的提示
    Animation _anim;
    Button _btnEnter;
    /// <summary>
    /// 引导解锁的ImgSignal
    /// </summary>
    GameObject _initiativeUnlockTips;
    Animation _animInitiativeUnlock;

    #endregion

    #region 任务奖励限制UI
    Transform _taskAwardLimitContent;
    List<TaskAwardLimitItem> _listTaskAwardLimitItems = new List<TaskAwardLimitItem>();
    #endregion

    #region 数据相关
    TaskInfo _taskInfo;
    TaskContent _taskContent;
    #endregion

    /// <summary>
    /// RefreshTaskState derives this from TaskInfo, and RefreshComShow recomputes it on each call
    /// rather than trusting the stored value.
    /// </summary>
    enum TaskState
    {
        Lock,
        UnlockNoEnter,
        EnterNoFinish,
        Finish,
    }

    public TaskNormalItem(UIComType type, Transform father)
        : base(type, father)
    {
    }

    public override void Init()
    {
        base.Init();
        //基础UI
        _linkUp = ComTran.Find("LineUp").gameObject;
        _finishLinkLineUp = ComTran.Find("LineUp/TackLine2").gameObject;
        _linkDown = ComTran.Find("LineDown").gameObject;
        _finishLinkDown = ComTran.Find("LineDown/TackLine1").gameObject;
        _unlockTips = ComTran.Find("TackSpot/TackBottom/UnlockTips").gameObject;
        _finishTips = ComTran.Find("TackSpot/TackBottom/FinishTips").gameObject;
        _txtTaskNumber = ComTran.Find("TackSpot/TackBottom/TxtValue").GetComponent<Text>();
        _lightEffectTips = ComTran.Find("TackSpot/TackBottom/StateLight").gameObject;
        _anim = ComTran.GetComponent<Animation>();
        _initiativeUnlockTips = ComTran.Find("TackSpot/TackBottom/ImgSignal").gameObject;
        _animInitiativeUnlock = ComTran.Find("TackSpot/TackBottom/ImgSignal").GetComponent<Animation>();
        //任务奖励限制UI
        _taskAwardLimitContent = ComTran.Find("TackSpot/StateSpot/AwardLimitContent");
        //按钮
        _btnEnter = ComTran.Find("TackSpot/TackBottom/BtnEnterTask").GetComponent<Button>();
        // Clearing the listeners first means a repeated Init on the same button still leaves
        // exactly one click handler.
        _btnEnter.onClick.RemoveAllListeners();
        _btnEnter.onClick.AddListener(() => { OnBtnClick(_btnEnter); });
    }

    public void SetCom(TaskInfo taskInfo, TaskItemComponetLinkType linkType)
    {
        _linkType = linkType;
        _taskInfo = taskInfo;
        _taskContent = _taskInfo.Content;

        _txtTaskNumber.text = _taskContent.TaskNumber;

        SwitchLinkByLinkType(_linkType);
        // Both finish lines start off; RefreshComShow turns one back on only in the Finish state.
        SetFinishLinkTipsVisble(false);

        // This runs before the subscription below, so the first display reflects the data passed
        // in; later changes arrive through OnUnlockTaskCllBack.
        RefreshComShow();

        //注册解锁任务的事件
        SaveDataManager.Instance.OnUnlockTaskEvent += OnUnlockTaskCllBack;
    }

    /// <summary>
    /// 根据任务状态来刷新子物体的显示与否
    /// </summary>
    void RefreshComShow()
    {
        _taskState = RefreshTaskState();
        switch (_taskState)
        {
            case TaskState.Lock:
                _unlockTips.SetActive(false);
                _lightEffectTips.SetActive(false);
                SetFinishLinkTipsVisble(false);
                _finishTips.SetActive(false);
                _anim.Stop();


                // A locked task can still show the signal hint if its content allows unlocking it
                // directly; Stop before Play restarts the hint clip from the beginning.
                if (_taskContent.CanInitiativeUnlock)
                {
                    _initiativeUnlockTips.SetActive(true);
                    _animInitiativeUnlock.Stop();
                    _animInitiativeUnlock.Play(ANIM_NAME_INTIATIVE_UNLOCK);
                }
                else
                {
                    _initiativeUnlockTips.SetActive(false);
                    _animInitiativeUnlock.Stop();
                }

                //隐藏任务奖励限制
                _taskAwardLimitContent.gameObject.SetActive(false);
                break;
            case TaskState.UnlockNoEnter:
                _unlockTips.SetActive(true);
                _lightEffectTips.SetActive(true);
                SetFinishLinkTipsVisble(false);
                _finishTips.SetActive(false);
                // An unlocked but not entered task shows the state light and the looping
                // highlight; an entered but unfinished task keeps the highlight without the light.
                _anim.Play(ANIM_NAME_LIGHT);

                _initiativeUnlockTips.SetActive(false);
                _animInitiativeUnlock.Stop();
                break;
            case TaskState.EnterNoFinish:
                _unlockTips.SetActive(true);
                _lightEffectTips.SetActive(false);
                SetFinishLinkTipsVisble(false);
                _finishTips.SetActive(false);
                _anim.Play(ANIM_NAME_LIGHT);

                _initiativeUnlockTips.SetActive(false);
                _animInitiativeUnlock.Stop();
                break;
            case TaskState.Finish:
                _unlockTips.SetActive(true);
                _lightEffectTips.SetActive(false);
                SetFinishLinkTipsVisble(true);
                _finishTips.SetActive(true);
                _anim.Stop();

                _initiativeUnlockTips.SetActive(false);
                _animInitiativeUnlock.Stop();
                break;
        }

        //奖励限制
        if (_taskState == TaskState.Lock)
        {
            _taskAwardLimitContent.gameObject.SetActive(false);
        }
        else
        {
            // Once the task is unlocked, the arc row appears only when its content sets a daily
            // award limit.
            if (!_taskContent.HaveAwardTriesLimit)
            {
                _taskAwardLimitContent.gameObject.SetActive(false);
            }
            else
            {
                _taskAwardLimitContent.gameObject.SetActive(true);

                // There is one segment for each allowed daily award, and the first DayFinishCount
                // of them are marked as used.
                List<TaskAwardLimitItemConfig> configList = CreateConfig(_taskContent.DayAwardTriesValue, _taskInfo.DayFinishCount, TASK_AWARD_LIMIT_GAP, TASK_AWARD_LIMIT_SPAN_SCOPE);
                // The set from an earlier refresh is recycled first, so each refresh draws one set.
                for (int i = 0; i < _listTaskAwardLimitItems.Count; i++)
                {
                    _listTaskAwardLimitItems[i].Recycle();
                }
                _listTaskAwardLimitItems.Clear();
                for (int i = 0; i < configList.Count; i++)
                {
                    TaskAwardLimitItem item = new TaskAwardLimitItem(UIComType.TaskAwardLimitItem, _taskAwardLimitContent);
                    _listTaskAwardLimitItems.Add(item);
                    item.SetCom(configList[i]);
                    item.SetVisble(true);
                }
            }
        }
    }

    /// <summary>
    /// The checks are nested in a fixed order (unlock, then entry, then finish), so a task that is
    /// not yet entered reports UnlockNoEnter even if its finish flag is set.
    /// </summary>
    TaskState RefreshTaskState()
    {
        if (!_taskInfo.IsUnlock)
        {
            return TaskState.Lock;
        }
        else
        {
            //是否进入
            if (!_taskInfo.HaveEnter)
            {
                return TaskState.UnlockNoEnter;
            }
            else
            {
                if (_taskInfo.HaveFinish)
                {
                    return TaskState.Finish;
                }
                else
                {
                    return TaskState.EnterNoFinish;
                }
            }
        }
    }

    /// <summary>
    /// 根据不同的连接方向来开关不同的Link
    /// </summary>
    void SwitchLinkByLinkType(TaskItemComponetLinkType linkType)
    {
        switch (linkType)
        {
            // Any link type other than Up or Down leaves both link objects as they were.
            case TaskItemComponetLinkType.Up: _linkUp.SetActive(true); _linkDown.SetActive(false); break;
            case TaskItemComponetLinkType.Down: _linkUp.SetActive(false); _linkDown.SetActive(true); break;
        }
    }

    /// <summary>
    /// 开关完成任务线条提示
    /// </summary>
    void SetFinishLinkTipsVisble(bool isVisble)
    {
        if (!isVisble)
        {
            _finishLinkLineUp.SetActive(false);
            _finishLinkDown.SetActive(false);
        }
        else
        {
            // Showing only turns on the line for the current link type and never turns the other
            // one off, so callers hide both lines first, as SetCom does.
            if (!_taskContent.HaveFinishLinkLine) return;
            switch (_linkType)
            {
                case TaskItemComponetLinkType.Up: _finishLinkLineUp.SetActive(true); break;
                case TaskItemComponetLinkType.Down: _finishLinkDown.SetActive(true); break;
            }
        }
    }

    public override void Recycle()
    {
        base.Recycle();
        // The arc items are cleared and the handler is removed, so nothing stays tied to a node
        // that may be reused.
        for (int i = 0; i < _listTaskAwardLimitItems.Count; i++)
        {
            _listTaskAwardLimitItems[i].Recycle();
        }
        _listTaskAwardLimitItems.Clear();

        SaveDataManager.Instance.OnUnlockTaskEvent -= OnUnlockTaskCllBack;
    }

    void OnBtnClick(Button btn)
    {
        if (btn == _btnEnter)
        {
            // Clicks on a locked node do nothing; an unlocked node opens the task info dialog with
            // this task's data.
            if (_taskInfo.IsUnlock)
            {
                BaseDialog<NormalPickPatientTaskInfoDialog>.Instance.ShowByAnim(_taskInfo);
            }
        }
    }

    /// <summary>
    /// 任务奖励限制创建物体
    /// </summary>
    List<TaskAwardLimitItemConfig> CreateConfig(int maxTime, int dayFinishTime, int gap, int spanScope)
    {
        //容错
        if (dayFinishTime > maxTime) dayFinishTime = maxTime;

        List<TaskAwardLimitItemConfig> resultList = new List<TaskAwardLimitItemConfig>();

        // A limit of zero or less returns an empty list, so no segments are drawn.
        if (maxTime <= 0) return resultList;

        //其余和
        int gapItemCount = maxTime - 1;
        // Gaps fall only between segments, so there are maxTime minus one of them.
        int gapSpan = gap * gapItemCount;

        //具体图标和
        int iconSpan = spanScope - gapSpan;

        //单个图片的角度
        float singleAngle = (float)iconSpan / maxTime;

        // The start angle centres the arc in a half circle. Example with maxTime 3, dayFinishTime
        // 1, gap 3 and spanScope 90: the gaps total 6, each segment spans 84 / 3 = 28 degrees, the
        // starts are 45, 76 and 107, the last segment ends at 135, and only the first is marked as
        // done.
        float beginSpanAngle = (180 - spanScope) * 0.5f;

        bool state = false;
        for (int i = 0; i < maxTime; i++)
        {
            if (i < dayFinishTime)
            {
                state = true;
            }
            else
            {
                state = false;
            }
            // Each config holds the segment's start angle, its width and whether it counts as
            // used.
            TaskAwardLimitItemConfig config = new TaskAwardLimitItemConfig(beginSpanAngle, singleAngle, state);
            resultList.Add(config);

            //下一次的起始点
            beginSpanAngle = beginSpanAngle + gap + singleAngle;
        }

        return resultList;
    }

    void OnUnlockTaskCllBack(int taskId)
    {
        // Every node receives every unlock event, so each node ignores ids other than its own
        // task's.
        if (taskId != _taskInfo.TaskId) return;

        RefreshComShow();
    }
}
