/*
 * Defines the lifecycle that each job component implements (deploy, start, finish, fail, break
 * off) and three delegate slots that outside code subscribes to. Subclasses raise these through
 * the Invoke helpers, which skip any slot left null.
 */
using UnityEngine;

[System.Serializable]
public abstract class BaseJob : MonoBehaviour
{
    public delegate void OnJobEventHandle();
    public OnJobEventHandle OnJobStartEvent;
    public OnJobEventHandle OnJobFailedEvent;
    public OnJobEventHandle OnJobFinishEvent;
    public JobType JobType;
    public abstract void DeployJob();
    public abstract void StartJob();
    public abstract void FinishJob();
    public abstract void FailedJob();
    public abstract void BreakOffJob();


    public void InvokeOnJobStartHandle()
    {
        if (OnJobStartEvent != null)
        {
            OnJobStartEvent();
        }
    }

    public void InvokeOnJobFailedHandle()
    {
        if (OnJobFailedEvent != null)
        {
            OnJobFailedEvent();
        }
    }

    public void InvokeOnFinishHandle()
    {
        if (OnJobFinishEvent != null)
        {
            OnJobFinishEvent();
        }
    }

    /// <summary>
    /// Clearing the slots drops every subscriber, so the job can no longer call back into its
    /// listeners.
    /// </summary>
    public void RemoveAllEvent()
    {
        OnJobStartEvent = null;
        OnJobFailedEvent = null;
        OnJobFinishEvent = null;
    }

    /// <summary>
    /// Listeners are unhooked before Destroy. Unity defers Destroy to the end of the frame, so any
    /// Invoke call in between finds null slots and does nothing.
    /// </summary>
    public virtual void DestroyJob()
    {
        RemoveAllEvent();
        Destroy(gameObject);
    }

}
