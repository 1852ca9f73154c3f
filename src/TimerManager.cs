using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives plain classes (dialogs, sub dialogs, helpers) a per-frame update and delayed calls. It
/// lives on its own object across scene loads and is driven by the frame loop.
/// </summary>
public class TimerManager : BaseSinglton<TimerManager>
{
    public delegate void UpdateDelegate();

    /// <summary>
    /// 每帧触发
    /// </summary>
    public event UpdateDelegate UpdateDelegateEvent;

    private List<DelayHandleInstance> _listDelayHandle = new List<DelayHandleInstance>();

    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 延迟delay秒后执行一次handle
    /// </summary>
    public DelayHandleInstance AddDelayInvoke(float delay, DelayHandleInstance.WaitToDoHandle handle)
    {
        DelayHandleInstance delayHandle = new DelayHandleInstance(delay, handle);
        _listDelayHandle.Add(delayHandle);
        return delayHandle;
    }

    private void Update()
    {
        if (UpdateDelegateEvent != null)
        {
            UpdateDelegateEvent();
        }
        // A handle may add new delays, so this frame walks a copy; new ones start next frame.
        foreach (DelayHandleInstance delayHandle in _listDelayHandle.ToArray())
        {
            if (delayHandle.Wait(Time.deltaTime))
            {
                _listDelayHandle.Remove(delayHandle);
                delayHandle.Invoke();
            }
        }
    }

    /// <summary>
    /// 一次延迟调用
    /// </summary>
    public class DelayHandleInstance
    {
        public delegate void WaitToDoHandle();

        private WaitToDoHandle _handle;

        /// <summary>
        /// 剩余等待时间（秒）
        /// </summary>
        public float WaitTime { get; private set; }

        public DelayHandleInstance(float waitTime, WaitToDoHandle handle)
        {
            WaitTime = waitTime;
            _handle = handle;
        }

        /// <summary>
        /// 返回是否等待结束
        /// </summary>
        public bool Wait(float deltaTime)
        {
            WaitTime -= deltaTime;
            return WaitTime <= 0;
        }

        public void Invoke()
        {
            _handle();
        }
    }
}
