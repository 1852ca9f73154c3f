/*
 * Shows one item per task aim under a content node. PaddingTaskAim adds and binds an item, and the
 * clear and recycle methods remove items. Every show drops items whose aim TaskAimManager no
 * longer holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskAimDialog : BaseDialog<TaskAimDialog>
{
    private Transform _taskAimItemContent;
    private List<TaskAimItem> _listTaskAimItems = new List<TaskAimItem>();

    /// <summary>
    /// 构造
    /// </summary>
    public TaskAimDialog()
        : base()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        _taskAimItemContent = this.PanelTran.Find("TaskAimItemContent");
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        // Raycasts pass through the panel, so it takes no input from the things beneath it.
        _canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// 界面显示后，可以显示。
    /// </summary>
    public override void AfterShow()
    {
        base.AfterShow();
        ComparisonToTaskAimManagerList();
    }

    /// <summary>
    /// 界面隐藏后，需要回收处理。
    /// </summary>
    public override void AfterHide()
    {
        base.AfterHide();
    }

    public void PaddingTaskAim(TaskAim taskAim)
    {
        // There is no duplicate check, so adding the same aim twice makes two items.
        TaskAimItem aimItem = new TaskAimItem(UIComType.TaskAimItem, _taskAimItemContent);
        aimItem.BindTaskAim(taskAim);
        _listTaskAimItems.Add(aimItem);
    }

    /// <summary>
    /// 隐藏摧毁
    /// </summary>
    public void ClearAllTaskAimItem()
    {
        for (int i = 0;i< _listTaskAimItems.Count; i++)
        {
            _listTaskAimItems[i].Recycle();
        }
        // The list is cleared once after the loop, so indices stay fixed while items are recycled.
        _listTaskAimItems.Clear();
    }

    public void RecycleTaskAimItem(TaskAimItem item)
    {
        item.Recycle();
        _listTaskAimItems.Remove(item);
    }

    private void ComparisonToTaskAimManagerList()
    {
        // Runs backward because RecycleTaskAimItem removes from the list; a forward loop would
        // skip the item after each removal.
        for (int i = _listTaskAimItems.Count - 1; i >= 0; i--)
        {
            if (!BaseSinglton<TaskAimManager>.Instance.HaveTaskAim(_listTaskAimItems[i].TaskAim))
            {
                RecycleTaskAimItem(_listTaskAimItems[i]);
            }
        }
    }
}
