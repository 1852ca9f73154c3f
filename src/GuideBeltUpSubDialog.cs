/*
 * Drives the seat-belt guide step. After showing, the safety button stays hidden through a
 * 2.5-second delay and plot 1004, then appears with a click hint. Clicking it reports GuideBeltUp
 * done, opens the drive controls, raises the belt-worn broadcast and hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GuideBeltUpSubDialog : BaseSubDialog
{
    Button _btnSafety;
    Transform _guideClickItemContent;
    GuideClickItem _guideClickItem = null;

    public override void Init()
    {
        base.Init();
        _btnSafety = PanelTran.Find("BtnSafety").GetComponent<Button>();
        _guideClickItemContent = PanelTran.Find("BtnSafety/GuideClickItemContent");

        _btnSafety.onClick.AddListener(() =>
        {
            OnBtnClick(_btnSafety);
        });
    }

    public override void AfterShow()
    {
        base.AfterShow();

        // A new hint is built on every show. RecycleCom recycles it and nulls the field, so shows
        // and recycles must pair up.
        _guideClickItem = new GuideClickItem(UIComType.GuideClickItem, _guideClickItemContent);
        _btnSafety.gameObject.SetActive(false);
        TimerManager.Instance.AddDelayInvoke(2.5f, ()=> {
            PlotContent plotContent = UtilsTools.FindPlotContent(1004);
            BaseDialog<PlotDialog>.Instance.PaddingPlot(plotContent, () => {
                _btnSafety.gameObject.SetActive(true);
                _guideClickItem.SetVisble(true);
            });
        });
        
    }

    public override void AfterHide()
    {
        base.AfterHide();
        
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        // Only the safety button leads on, and the stage is reported done before the drive
        // controls open.
        if (btn == _btnSafety)
        {
            BaseSinglton<GuideManager>.Instance.OnGuideDone(GuideStage.GuideBeltUp);
            BaseDialog<ControlDialog>.Instance.OpenDriveControl();

            BaseSinglton<BroadcastMessageManager>.Instance.InvokeWearSafyBeltEvent();
            Hide();

        }
        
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

}
