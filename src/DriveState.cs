/// <summary>
/// 驾驶状态：自由驾驶或执行任务
/// </summary>
public enum DriveState
{
    Free,
    Mission,
}
