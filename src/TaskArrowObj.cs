/// <summary>
/// 导航箭头的对象池包装
/// </summary>
public class TaskArrowObj : PoolSystem.PoolObject<TaskArrowObj>
{
    private const string PREFAB_PATH = "PoolObj/TaskArrow";

    public TaskArrow TaskArrow;

    public static TaskArrowObj New()
    {
        // Takes an arrow from the pool for the prefab at PREFAB_PATH.
        return New(PREFAB_PATH);
    }

    protected override void Init()
    {
        // Caches the arrow's TaskArrow component so callers can reach navigation directly.
        TaskArrow = Obj.GetComponent<TaskArrow>();
    }
}
