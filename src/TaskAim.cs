/// <summary>
/// One mission aim shown in the task-aim list: its text and whether it is done yet.
/// </summary>
public class TaskAim
{
    public enum TaskAimState { Excute, Done }

    public delegate void OnStageChangeEventHandle(TaskAimState state);
    public delegate void OnAimDoneEventHandle();

    public event OnStageChangeEventHandle OnStageChangeEvent;
    public event OnAimDoneEventHandle OnAimDoneEvent;

    /// <summary>
    /// 目标描述
    /// </summary>
    public string TaskAimDes;

    public TaskAimState CurAimState;

    public TaskAim(string des)
    {
        TaskAimDes = des;
        CurAimState = TaskAimState.Excute;
    }

    /// <summary>
    /// The state change goes out first, so a list item shows the tick before it starts to leave.
    /// </summary>
    public void TaskAimDone()
    {
        CurAimState = TaskAimState.Done;
        if (OnStageChangeEvent != null)
        {
            OnStageChangeEvent(CurAimState);
        }
        if (OnAimDoneEvent != null)
        {
            OnAimDoneEvent();
        }
    }
}
