/// <summary>
/// Game-wide messages that any part may raise and any part may listen to.
/// </summary>
public class BroadcastMessageManager : BaseSinglton<BroadcastMessageManager>
{
    public delegate void BroadcastMessageEventHandle();

    /// <summary>
    /// 系好安全带
    /// </summary>
    public event BroadcastMessageEventHandle WearSafyBeltEvent;

    public void InvokeWearSafyBeltEvent()
    {
        if (WearSafyBeltEvent != null)
        {
            WearSafyBeltEvent();
        }
    }
}
