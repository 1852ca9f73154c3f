/*
 * Runs the mini-game stage without buttons. One second after showing, it plays plot 1006, hides
 * itself and shows guide explanation 1002. Only when that explanation closes does it report
 * GuideMiniGame done, which makes GuideManager start the mini game and queue the hospital guide.
 */
using UnityEngine;

public class GuideMiniGameSubDialog : BaseSubDialog
{
    public GuideMiniGameSubDialog()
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
            PlotContent plotContent = UtilsTools.FindPlotContent(1006);
            BaseDialog<PlotDialog>.Instance.PaddingPlot(plotContent, delegate
            {
                // The sub-dialog hides before the explanation opens, so only the explanation is on
                // screen while the player reads it.
                Hide();
                GuideExplainContent guideExplainContent = UtilsTools.FindGuideExplainContent(1002);
                BaseDialog<GuideExplainDialog>.Instance.ShowGuideExplain(guideExplainContent, delegate
                {
                    BaseSinglton<GuideManager>.Instance.OnGuideDone(GuideStage.GuideMiniGame);
                });
            });
        });
    }
    public override void AfterHide()
    {
        base.AfterHide();
    }
}
