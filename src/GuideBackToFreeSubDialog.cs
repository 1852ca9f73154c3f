/*
 * Guide step that waits one second after showing, then plays plot 1012. In the plot's callback it
 * reports GuideBackToFree done and hides the dialog.
 */
using UnityEngine;

public class GuideBackToFreeSubDialog : BaseSubDialog
{

    public override void AfterShow()
    {
        base.AfterShow();

        TimerManager.Instance.AddDelayInvoke(1, () => {
            PlotContent plotContent = UtilsTools.FindPlotContent(1012);
            BaseDialog<PlotDialog>.Instance.PaddingPlot(plotContent, () =>
            {
                BaseSinglton<GuideManager>.Instance.OnGuideDone(GuideStage.GuideBackToFree);
                Hide();
            });

        });
    }

    public override void AfterHide()
    {
        base.AfterHide();

    }
}
