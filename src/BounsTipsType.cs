/// <summary>
/// Kind of bonus tip an ad video dialog shows (BaseAdDialog.ShowVideo).
/// </summary>
public enum BounsTipsType
{
}
