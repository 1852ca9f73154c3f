using System.Collections.Generic;
using UnityEngine;

namespace Data.UI
{
    /// <summary>
    /// Task tab of the main menu: one marker per row of the task table, in table order, on a path
    /// whose links alternate up and down. Endless tasks get a TaskEndlessItem, the others a
    /// TaskNormalItem. The markers are rebuilt on every show and recycled on hide.
    /// </summary>
    public class TaskSubDialog : BaseSubDialog
    {
        private Transform _taskItemContent;
        private List<BaseComponet> _listTaskItems = new List<BaseComponet>();

        public override void Init()
        {
            base.Init();
            _taskItemContent = PanelTran.Find("Viewport/Content");
        }

        public override void AfterShow()
        {
            base.AfterShow();
            List<TaskContent> taskContents = ContentManager.Instance.DataToList<TaskContent>(ContentManager.Instance.DicTaskContents);
            for (int i = 0; i < taskContents.Count; i++)
            {
                TaskInfo taskInfo = SaveDataManager.Instance.GetTaskInfo(taskContents[i].Id);
                TaskItemComponetLinkType linkType = i % 2 == 0 ? TaskItemComponetLinkType.Up : TaskItemComponetLinkType.Down;
                if (UtilsTools.FindMissionContent(taskContents[i].MissionId).MissionType == MissionType.EndlessPickPatientMission)
                {
                    TaskEndlessItem endlessItem = new TaskEndlessItem(UIComType.TaskEndlessItem, _taskItemContent);
                    endlessItem.SetCom(taskInfo, linkType);
                    _listTaskItems.Add(endlessItem);
                }
                else
                {
                    TaskNormalItem normalItem = new TaskNormalItem(UIComType.TaskNormalItem, _taskItemContent);
                    normalItem.SetCom(taskInfo, linkType);
                    _listTaskItems.Add(normalItem);
                }
            }
        }

        public override void RecycleCom()
        {
            base.RecycleCom();
            for (int i = 0; i < _listTaskItems.Count; i++)
            {
                _listTaskItems[i].Recycle();
            }
            _listTaskItems.Clear();
        }
    }
}
