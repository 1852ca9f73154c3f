using System.Collections.Generic;

/// <summary>
/// One task row: the mission it plays, its texts (language ids), its reward and its unlock rules.
/// </summary>
public class TaskContent : BaseContent
{
    public string TaskNumber;
    public int MissionId;
    public int NameId;
    public int DesId;
    public int UnlockDesId;
    public TaskRewardType TaskRewardType;
    /// <summary>
    /// FixedMoney: the money paid; ScoreConversion: the money paid for each point.
    /// </summary>
    public int RewardParam;
    public bool HaveAwardTriesLimit;
    public int DayAwardTriesValue;
    public bool CanInitiativeUnlock;
    public TaskInitiativeUnlockCondition TaskInitiativeUnlockCondition;
    public int InitiativeUnlockParam;
    public bool HaveFinishLinkLine;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        TaskNumber = rowData[1];
        MissionId = int.Parse(rowData[2]);
        NameId = int.Parse(rowData[3]);
        DesId = int.Parse(rowData[4]);
        UnlockDesId = int.Parse(rowData[5]);
        TaskRewardType = (TaskRewardType)int.Parse(rowData[6]);
        RewardParam = int.Parse(rowData[7]);
        HaveAwardTriesLimit = ContentTools.FormatStringToBool(rowData[8]);
        DayAwardTriesValue = int.Parse(rowData[9]);
        CanInitiativeUnlock = ContentTools.FormatStringToBool(rowData[10]);
        TaskInitiativeUnlockCondition = (TaskInitiativeUnlockCondition)int.Parse(rowData[11]);
        InitiativeUnlockParam = int.Parse(rowData[12]);
        HaveFinishLinkLine = ContentTools.FormatStringToBool(rowData[13]);
    }
}
