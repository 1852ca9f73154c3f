/*
 * Guide step that waits one second after showing, then plays plot 1007 through the plot dialog.
 * When that plot's callback runs, it reports the GuideBackHospital stage done and hides itself.
 */
using UnityEngine;

public class GuideBackHospitalSubDialog : BaseSubDialog
{
    public override void Init()
    {
        base.Init();
   
    }

    public override void AfterShow()
    {
        base.AfterShow();
        TimerManager.Instance.AddDelayInvoke(1, () => {
            PlotContent plotContent = UtilsTools.FindPlotContent(1007);
            BaseDialog<PlotDialog>.Instance.PaddingPlot(plotContent, () => 
            {
                BaseSinglton<GuideManager>.Instance.OnGuideDone(GuideStage.GuideBackHospital);
                Hide();
            });
            
        });

    }

    public override void AfterHide()
    {
        base.AfterHide();
        
    }
}
