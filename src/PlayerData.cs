using UnityEngine;

/// <summary>
/// The running game's player state: the current task, the city scene's config and the counts of
/// pauses, failures and wins in this launch (they drive interstitials and the rating popup).
/// </summary>
public class PlayerData : BaseSinglton<PlayerData>
{
    private int _pauseCount;
    private int _failedCount;
    private int _winCount;

    public int CurTaskId { get; private set; }
    public TaskInfo CurTaskInfo { get; private set; }
    /// <summary>
    /// 当前城市场景的配置，场景加载时绑定
    /// </summary>
    public CityConfig CityConfig { get; private set; }

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void SetCurTask(int taskId)
    {
        CurTaskId = taskId;
        CurTaskInfo = SaveDataManager.Instance.GetTaskInfo(taskId);
    }

    public void BindCityConfig(CityConfig cityConfig)
    {
        CityConfig = cityConfig;
    }

    #region 次数统计
    public void RefreshPauseCount() { _pauseCount = 0; }
    public void AddPauseCount() { _pauseCount++; }
    public int GetPauseCount() { return _pauseCount; }

    public void RefreshFailedCount() { _failedCount = 0; }
    public void AddFailedCount() { _failedCount++; }
    public int GetFailedCount() { return _failedCount; }

    public void AddWinCount() { _winCount++; }
    #endregion

    /// <summary>
    /// Asks for a rating once per launch, after the player's first win in it.
    /// </summary>
    public void EvaluationPopUp()
    {
        if (_winCount > 0)
        {
            PlayerPrefsTools.SetShowEvaluationPanel(true);
            BaseDialog<EvaluationDialog>.Instance.Show(true);
        }
    }
}
