/*
 * Teaches the switch into gear D. On show, the D button is disabled and a highlight is created.
 * After one second, plot 1005 plays; when it ends, the highlight appears, the button is enabled
 * and guide explanation 1001 is shown. Tapping D switches the gear through ControlDialog, then
 * GuideDone reports the stage and hides this sub-dialog.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuideSelectGearToDSubDialog : BaseSubDialog
{
    private Transform _guideClickItemContent;
    private GuideClickItem _guideClickItem;
    private Button _btnGearD;

    public GuideSelectGearToDSubDialog()
    {
    }

    public override void Init()
    {
        base.Init();
        _guideClickItemContent = PanelTran.Find("GearSelect/GearD/GuideClickItemContent");
        _btnGearD = PanelTran.Find("GearSelect/GearD").GetComponent<Button>();
        _btnGearD.onClick.AddListener(delegate
        {
            OnBtnClick(_btnGearD);
        });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // The button stays disabled until the plot ends, so the stage cannot be finished during
        // the dialogue.
        _btnGearD.interactable = false;
        _guideClickItem = new GuideClickItem(UIComType.GuideClickItem, _guideClickItemContent);
        TimerManager.Instance.AddDelayInvoke(1.0f, delegate 
        {
            PlotContent plotContent = UtilsTools.FindPlotContent(1005);
            BaseDialog<PlotDialog>.Instance.PaddingPlot(plotContent, delegate 
            {
                _guideClickItem.SetVisble(true);
                _btnGearD.interactable = true;
                GuideExplainContent guideExplainContent = UtilsTools.FindGuideExplainContent(1001);
                // The null callback means closing the explanation does not move the guide on; only
                // the D tap does.
                BaseDialog<GuideExplainDialog>.Instance.ShowGuideExplain(guideExplainContent, null);
            });
        });
    }
    public override void AfterHide()
    {
        base.AfterHide();
    }

    private void GuideDone()
    {
        // Reporting GuideSelectGearToD makes GuideManager hide GuideDialog and store
        // StartGuideMiniGame in BeforePlayMiniGameHandle.
        BaseSinglton<GuideManager>.Instance.OnGuideDone(GuideStage.GuideSelectGearToD);
        // Removing GuideDone from OnChangeGearEvent has no effect if it was not attached.
        BaseDialog<ControlDialog>.Instance.OnChangeGearEvent -= GuideDone;
        Hide();
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
        if (_guideClickItem != null)
        {
            _guideClickItem.Recycle();    
        }


        _guideClickItem = null;
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnGearD)
        {
            // The gear is switched before GuideDone runs, so the car is in D when the stage is
            // reported and the guide is hidden.
            BaseDialog<ControlDialog>.Instance.GuideToSelectGearD();
            GuideDone();
        }
    }
}
