using System.Collections.Generic;

/// <summary>
/// Keeps the current mission's aims; each new aim is shown at once in TaskAimDialog.
/// </summary>
public class TaskAimManager : BaseSinglton<TaskAimManager>
{
    private List<TaskAim> _listTaskAim = new List<TaskAim>();

    public TaskAim CreateTaskAim(string des)
    {
        TaskAim taskAim = new TaskAim(des);
        _listTaskAim.Add(taskAim);
        BaseDialog<TaskAimDialog>.Instance.PaddingTaskAim(taskAim);
        return taskAim;
    }

    /// <summary>
    /// 按语言表ID创建目标
    /// </summary>
    public TaskAim CreateTaskAim(int tipsId)
    {
        return CreateTaskAim(LanguageManager.Instance.GetValue(tipsId));
    }

    public bool HaveTaskAim(TaskAim taskAim)
    {
        return _listTaskAim.Contains(taskAim);
    }

    public void ClearAllTaskAim()
    {
        _listTaskAim.Clear();
        BaseDialog<TaskAimDialog>.Instance.ClearAllTaskAimItem();
    }
}
