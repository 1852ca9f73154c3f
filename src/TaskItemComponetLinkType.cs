/// <summary>
/// Which way a task-map marker's link line runs to its neighbour.
/// </summary>
public enum TaskItemComponetLinkType
{
    Up,
    Down,
}
