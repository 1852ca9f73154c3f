/*
 * Draws one node of an endless task track: its up or down connecting line, its finish line and its
 * locked, unlocked or finished look. SetCom stores the TaskInfo, looks up its TaskContent and
 * draws the node. It then subscribes to SaveDataManager's unlock event so the node redraws when
 * its own task is unlocked; Recycle removes that subscription. The enter button opens
 * EndlessPickPatientTaskInfoDialog for unlocked tasks, and for locked ones whose content allows
 * initiative unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskEndlessItem : BaseComponet {

    private enum TaskState
    {
        Lock,
        UnlockNoEnter,//需要显示闪动箭头
        Finish,
    }

    public TaskEndlessItem(UIComType type, Transform father) : base(type, father)	{
        
	}


    private TaskItemComponetLinkType _linkType;
    private TaskState _taskState;
    
    
    private GameObject _finishLinkLineUp;
    private GameObject _finishLinkDown;
    private GameObject _linkUp;
    private GameObject _linkDown;
    
    private GameObject _lightEffectTips;
    private GameObject _unlockTips;
    private const string ANIM_NAME_LIGHT = "UI_TackFlagItam";
    private const string ANIM_NAME_INTIATIVE_UNLOCK = "UI_ImgSignal";
    private Animation _anim;

    private Button _btnEnter;


    private TaskInfo _taskInfo;
    private TaskContent _taskContent;

    private GameObject _initiativeUnlockTips;
    private Animation _animInitiativeUnlock;

    public override void Init()
    {
        base.Init();
        _linkUp = ComTran.Find("LineUp").gameObject;
        _finishLinkLineUp = ComTran.Find("LineUp/TackLine2").gameObject;
        _linkDown = ComTran.Find("LineDown").gameObject;
        _finishLinkDown = ComTran.Find("LineDown/TackLine1").gameObject;

        _unlockTips = ComTran.Find("TackSpot/TackBottom/UnlockTips").gameObject;
        _lightEffectTips = ComTran.Find("TackSpot/TackBottom/StateLight").gameObject;
        _anim = ComTran.GetComponent<Animation>();

        _initiativeUnlockTips = ComTran.Find("TackSpot/TackBottom/ImgSignal").gameObject;
        _animInitiativeUnlock = ComTran.Find("TackSpot/TackBottom/ImgSignal").GetComponent<Animation>();

        _btnEnter = ComTran.Find("TackSpot/TackBottom/BtnEnterTask").GetComponent<Button>();
        // Clearing first means repeated Init calls leave only this one handler.
        _btnEnter.onClick.RemoveAllListeners();
        _btnEnter.onClick.AddListener(() =>
        {
            OnBtnClick(_btnEnter);
        });
    }

    public void SetCom(TaskInfo taskInfo, TaskItemComponetLinkType linkType)
    {
        _linkType = linkType;
        _taskInfo = taskInfo;
        _taskContent = UtilsTools.FindTaskContent(_taskInfo.TaskId);
        // Order matters: SwitchLinkByLinkType and SetFinishLinkTipsVisble read _linkType and
        // _taskContent, which are set just above.
        SwitchLinkByLinkType(_linkType);
        SetFinishLinkTipsVisble(false);
        RefreshComShow();

        // Each SetCom adds another subscription and Recycle removes one, so the two calls need to
        // come in pairs.
        SaveDataManager.Instance.OnUnlockTaskEvent += OnUnlockTaskCllBack;
    }

    private void RefreshComShow()
    {
        _taskState = RefreshTaskState();
        switch (_taskState)
        {
            case TaskState.Lock:
                _unlockTips.SetActive(false);
                _lightEffectTips.SetActive(false);
                SetFinishLinkTipsVisble(false);
                _anim.Stop();

                // A locked node whose content allows initiative unlock restarts the ImgSignal
                // animation from the beginning (Stop, then Play); any other locked node hides it.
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

                break;
            case TaskState.UnlockNoEnter:
                _unlockTips.SetActive(true);
                _lightEffectTips.SetActive(true);
                SetFinishLinkTipsVisble(false);
                // Only UnlockNoEnter plays the light animation on the item's own Animation; Lock
                // and Finish stop it.
                _anim.Play(ANIM_NAME_LIGHT);
                _initiativeUnlockTips.SetActive(false);
                _animInitiativeUnlock.Stop();
                break;
            case TaskState.Finish:
                _unlockTips.SetActive(true);
                _lightEffectTips.SetActive(false);
                SetFinishLinkTipsVisble(true);
                _anim.Stop();
                _initiativeUnlockTips.SetActive(false);
                _animInitiativeUnlock.Stop();
                break;
        }
    }
    /// <summary>
    /// Checks in order. IsUnlock false gives Lock even when HaveEnter is true; otherwise HaveEnter
    /// false gives UnlockNoEnter; everything else is Finish.
    /// </summary>
    private TaskState RefreshTaskState()
    {
        if (!_taskInfo.IsUnlock)
        {
            return TaskState.Lock;
        }
        if (!_taskInfo.HaveEnter)
        {
            return TaskState.UnlockNoEnter;
        }

        return TaskState.Finish;
    }


    private void SwitchLinkByLinkType(TaskItemComponetLinkType linkType)
    {
        // A value other than Up or Down leaves both lines as they were.
        switch (linkType)
        {
            case TaskItemComponetLinkType.Up:
                _linkUp.SetActive(true);
                _linkDown.SetActive(false);
                break;
            case TaskItemComponetLinkType.Down:
                _linkUp.SetActive(false);
                _linkDown.SetActive(true);
                break;
        }
    }
    private void SetFinishLinkTipsVisble(bool isVisble)
    {

        if (!isVisble)
        {
            _finishLinkLineUp.SetActive(false);
            _finishLinkDown.SetActive(false);
        }
        else
        {
            // With HaveFinishLinkLine false, showing is skipped, so both finish lines keep their
            // current state.
            if (!_taskContent.HaveFinishLinkLine)
            {
                return;
            }

            switch (_linkType)
            {

                case TaskItemComponetLinkType.Up:
                    _finishLinkLineUp.SetActive(true);
                    break;
                case TaskItemComponetLinkType.Down:
                    _finishLinkDown.SetActive(true);
                    break;
            }
        }
    }

	
	public override void Recycle(){
		base.Recycle();

        // Unsubscribing stops a recycled item from reacting to unlock events for its old task id.
        SaveDataManager.Instance.OnUnlockTaskEvent -= OnUnlockTaskCllBack;
	}

    private void OnBtnClick(Button btn)
    {
        if (btn == _btnEnter)
        {
            // A click on a locked node with no initiative unlock does nothing.
            if (_taskInfo.IsUnlock)
            {
                BaseDialog<EndlessPickPatientTaskInfoDialog>.Instance.ShowByAnim(_taskInfo);
            }
            else
            {
                //后加需求,检测该点能否主动解锁？
                if (_taskContent.CanInitiativeUnlock)
                {
                    BaseDialog<EndlessPickPatientTaskInfoDialog>.Instance.ShowByAnim(_taskInfo);
                }
            }

        }
    }

    private void OnUnlockTaskCllBack(int taskId)
    {
        // The unlock event fires for every task; only this node's task id triggers a redraw.
        if (taskId != _taskInfo.TaskId)
        {
            return;
        }
        RefreshComShow();
    }
}
