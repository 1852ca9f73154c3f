/// <summary>
/// One task's saved progress, with its table row. Built and saved by SaveDataManager.
/// </summary>
public class TaskInfo
{
    public int TaskId;
    public TaskContent Content;
    public bool IsUnlock;
    public bool HaveEnter;
    public bool HaveFinish;
    /// <summary>
    /// 最好成绩：普通任务为用时秒数，无尽任务为分数
    /// </summary>
    public int Record;
    /// <summary>
    /// 最后一次完成的日期（UtilsTools.GetToday）
    /// </summary>
    public int FinishDay;
    private int _dayFinishCount;

    /// <summary>
    /// 今天完成的次数，换天后为0
    /// </summary>
    public int DayFinishCount
    {
        get { return FinishDay == UtilsTools.GetToday() ? _dayFinishCount : 0; }
        set { _dayFinishCount = value; FinishDay = UtilsTools.GetToday(); }
    }

    /// <summary>
    /// 今天是否还有奖励
    /// </summary>
    public bool HaveAward
    {
        get { return !Content.HaveAwardTriesLimit || DayFinishCount < Content.DayAwardTriesValue; }
    }
}
