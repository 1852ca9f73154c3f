/*
 * Runs the in-garage stage as a fixed chain with no buttons. One second after showing, it plays
 * plot 1010 and then guide explanation 1003. When that explanation closes, it marks GuideInGarage
 * done, hides itself and every dialog, shows ControlDialog again and fires the
 * garage-back-to-free-drive event.
 */
using UnityEngine;

public class GuideInGarageSubDialog : BaseSubDialog
{
    public GuideInGarageSubDialog()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        TimerManager.Instance.AddDelayInvoke(1.0f, delegate
        {
            PlotContent plotContent = UtilsTools.FindPlotContent(1010);
            BaseDialog<PlotDialog>.Instance.PaddingPlot(plotContent, delegate
            {
                
                GuideExplainContent guideExplainContent = UtilsTools.FindGuideExplainContent(1003);
                BaseDialog<GuideExplainDialog>.Instance.ShowGuideExplain(guideExplainContent, delegate 
                {
                    // OnGuideDone runs before the event is invoked below, so StartGuideBackToFree
                    // is already stored as GarageBackToFreeDriveHandle when it fires.
                    BaseSinglton<GuideManager>.Instance.OnGuideDone(GuideStage.GuideInGarage);
                    Hide();
                    // HideAllDialog comes before ControlDialog is shown, so the driving controls
                    // are left as the visible dialog.
                    UIManager.Instance.HideAllDialog();
                    BaseDialog<ControlDialog>.Instance.Show(true);
                    BaseSinglton<GuideEventManager>.Instance.InvokeGarageBackToFreeDriveHandle();
                });
            });
        });
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }
}
