/*
 * Shows one task aim's description and its done/undone tick, and follows the aim through its
 * state-change and done events. BindTaskAim subscribes to both events and plays the in animation.
 * When the aim reports done, the item unsubscribes, waits one second, then plays the out
 * animation. An event at time 1 on that clip hands the item back to TaskAimDialog for recycling.
 * Recycle unsubscribes and clears the aim, and the delayed callback checks for that.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskAimItem : BaseComponet
{
    private const string ANIM_NAME_IN = "TaskAimIn";
    private const string ANIM_NAME_OUT = "TaskAimOut";

    private GameObject _doneActive;
    private GameObject _doneUnActive;
    private Text _txtTipsDes;

    private Animation _anim;

    private TaskAim _taskAim;
    private AnimationEventLoader _animationEventLoader;

    //最宽的显示proceeding的值为350
    private static int MAX_WIDTH = 350;

    public TaskAimItem(UIComType type, Transform father) : base(type, father) {
	}

    public TaskAim TaskAim
    {
        get { return _taskAim; }
    }

    public override void Init()
    {
        base.Init();

        _txtTipsDes = ComTran.Find("Content/TxtTips").GetComponent<Text>();
        _doneActive = ComTran.Find("Content/TipsDone/Active").gameObject;
        _doneUnActive = ComTran.Find("Content/TipsDone/UnActive").gameObject;
        _anim = ComTran.Find("Content").GetComponent<Animation>();
        _animationEventLoader = AnimationEventLoader.BuildBind(_anim);
        // Removes any animation events already on the clips, so events added by earlier uses don't
        // stack.
        _animationEventLoader.ClearAllAnimationEvent();
    }

    public void BindTaskAim(TaskAim taskAim)
    {
        // Init must have run first. Each call adds handlers, so binding a new aim without Recycle
        // in between leaves the old aim's handlers attached.
        _taskAim = taskAim;

        _txtTipsDes.text = _taskAim.TaskAimDes;
        RefreshDoneTIpsActive(_taskAim.CurAimState);
        _taskAim.OnStageChangeEvent += RefreshDoneTIpsActive;
        _taskAim.OnAimDoneEvent += OnTaskAimDone;

        SetVisble(true);
        _anim.Play(ANIM_NAME_IN);
    }
    /// <summary>
    /// Only Excute and Done change the tick; any other state leaves it as it is.
    /// </summary>
    private void RefreshDoneTIpsActive(TaskAim.TaskAimState state)
    {
        switch (state)
        {
            case TaskAim.TaskAimState.Excute:
                SetTaskAimTipsVisble(false);
                break;
            case TaskAim.TaskAimState.Done:
                SetTaskAimTipsVisble(true);
                break;

        }
    }
    private void SetTaskAimTipsVisble(bool isDone)
    {
        if (isDone)
        {
            _doneActive.SetActive(true);
            _doneUnActive.SetActive(false);
        }
        else
        {
            _doneUnActive.SetActive(true);
            _doneActive.SetActive(false);
        }
    }

    private void OnTaskAimDone()
    {
        if (_taskAim != null)
        {
            // Unsubscribing before the delay means a repeated done event or state change can't
            // start a second exit.
            _taskAim.OnAimDoneEvent -= OnTaskAimDone;
            _taskAim.OnStageChangeEvent -= RefreshDoneTIpsActive;
        }
        
        //按照PM需求 OK 后延时一秒
        TimerManager.Instance.AddDelayInvoke(1f, () => {
            // An item recycled during the wait (its aim is then null) is already back in the pool.
            if (_taskAim == null) return;
            _animationEventLoader.ClearAnimationEvent(_anim.GetClip(ANIM_NAME_OUT));
            // Clearing first keeps a single event on the out clip, at time 1, which calls
            // CallRecycle.
            _animationEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1, CallRecycle);
            _anim.Play(ANIM_NAME_OUT);
        });
        
        
    }


	public override void Recycle(){
        if (_taskAim != null)
        {
            _taskAim.OnAimDoneEvent -= OnTaskAimDone;
            _taskAim.OnStageChangeEvent -= RefreshDoneTIpsActive;
        }
		base.Recycle();
        _taskAim = null;
	}

    
    private void CallRecycle()
    {
        BaseDialog<TaskAimDialog>.Instance.RecycleTaskAimItem(this);
    }
}
