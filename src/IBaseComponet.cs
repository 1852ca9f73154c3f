/// <summary>
/// Marks a pooled list element (see BaseComponet).
/// </summary>
public interface IBaseComponet
{
}
