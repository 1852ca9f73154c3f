/// <summary>
/// How a task pays: a fixed sum of money, or money for each point scored.
/// </summary>
public enum TaskRewardType
{
    FixedMoney,
    ScoreConversion,
}

/// <summary>
/// How a locked task can be unlocked by the player.
/// </summary>
public enum TaskInitiativeUnlockCondition
{
    None,
    CostMoney,
}

/// <summary>
/// How a vehicle is obtained: owned from the start, bought for its Price, or given by check-in.
/// </summary>
public enum UnlockCondition
{
    None,
    CostMoney,
    CheckIn,
}

public enum MissionType
{
    None,
    NormalPickPatientMission,
    EndlessPickPatientMission,
}

public enum JobType
{
    None,
    PickPatient,
    EndlessPickPatient,
}

/// <summary>
/// The kinds of things marked on the mini map.
/// </summary>
public enum MapIconType
{
    Player,
    Hospital,
    Patient,
}
