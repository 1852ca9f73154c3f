/// <summary>
/// Holds one-shot guide callbacks: other code assigns a handler to one of the eight public fields,
/// and the matching Invoke method runs it once and then clears the field. Every Invoke method first
/// returns when GuideManager.IsInstantiate is false; in that case the handler is neither run nor
/// cleared, so it stays pending for a later call. Because the field is cleared after the handler
/// runs, a handler that assigns a new handler to its own field during the call loses it. A plain
/// assignment replaces any earlier handler unless += is used.
/// </summary>
public delegate void GuideEventHandle();
public class GuideEventManager : BaseSinglton<GuideEventManager>
{
    public GuideEventHandle AfterShowMainMenuHandle;
    public GuideEventHandle AfterStartGuideMissionHandle;
    public GuideEventHandle BeforePlayMiniGameHandle;
    public GuideEventHandle StartMiniGameHandle;
    public GuideEventHandle AfterMiniGameCompleteHandle;
    public GuideEventHandle GuideMissionBackFreeDriveHandle;
    public GuideEventHandle AfterShowGarageHandle;
    public GuideEventHandle GarageBackToFreeDriveHandle;

    public override void Init()
    {
        base.Init();
    }

    public override void Build()
    {
        base.Build();
        

    }

    public void InvokeAfterShowMainMenuEvent() {
        if (!GuideManager.IsInstantiate)
        {
            return;
        }
        if (AfterShowMainMenuHandle != null) {
            AfterShowMainMenuHandle.Invoke();
        }
        AfterShowMainMenuHandle = null;
    }

    public void InvokeAfterStartGuideMissionHandle()
    {
        if (!GuideManager.IsInstantiate)
        {
            return;
        }
        if (AfterStartGuideMissionHandle != null)
        {
            AfterStartGuideMissionHandle.Invoke();
        }

        AfterStartGuideMissionHandle = null;
    }

    public void InvokeBeforePlayMiniGameHandle()
    {
        if (!GuideManager.IsInstantiate)
        {
            return;
        }
        if (BeforePlayMiniGameHandle != null)
        {
            BeforePlayMiniGameHandle.Invoke();
        }

        BeforePlayMiniGameHandle = null;
    }

    public void InvokeStartMinGameHandle()
    {
        if (!GuideManager.IsInstantiate)
        {
            return;
        }
        if (StartMiniGameHandle != null)
        {
            StartMiniGameHandle.Invoke();
        }

        StartMiniGameHandle = null;
    }

    public void InvokeAfterMiniGameCompleteHandle()
    {
        if (!GuideManager.IsInstantiate)
        {
            return;
        }
        if (AfterMiniGameCompleteHandle != null)
        {
            AfterMiniGameCompleteHandle.Invoke();
        }

        AfterMiniGameCompleteHandle = null;
    }

    public void InvokeGuideMissionBackFreeDriveHandle()
    {
        if (!GuideManager.IsInstantiate)
        {
            return;
        }
        if (GuideMissionBackFreeDriveHandle != null)
        {
            GuideMissionBackFreeDriveHandle.Invoke();
        }

        GuideMissionBackFreeDriveHandle = null;
    }

    public void InvokeAfterShowGarageHandle()
    {
        if (!GuideManager.IsInstantiate)
        {
            return;
        }
        if (AfterShowGarageHandle != null)
        {
            AfterShowGarageHandle.Invoke();
        }

        AfterShowGarageHandle = null;
    }

    public void InvokeGarageBackToFreeDriveHandle()
    {
        if (!GuideManager.IsInstantiate)
        {
            return;
        }
        if (GarageBackToFreeDriveHandle != null)
        {
            GarageBackToFreeDriveHandle.Invoke();
        }

        GarageBackToFreeDriveHandle = null;
    }
}
