/*
 * Shows the first guide stage: plot 1001 plays at once, with the main-menu button and its
 * highlight hidden. When the plot ends, the button and its highlight appear. Tapping the button
 * reports GuideOpenMainmenu to GuideManager, opens the main menu through ControlDialog and hides
 * this sub-dialog.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuideOpenMainmenuSubDialog : BaseSubDialog
{
    private Button _btnMainMenu;
    private Transform _guideClickItemContent;
    private GuideClickItem _guideClickItem;

    public GuideOpenMainmenuSubDialog()
    {
    }

    public override void BindSubDialog(GameObject panelGo)
    {
        base.BindSubDialog(panelGo);
    }
    public override void Init()
    {
        base.Init();
        _btnMainMenu = PanelTran.Find("BtnMainmenu").GetComponent<Button>();
        _guideClickItemContent = PanelTran.Find("BtnMainmenu/GuideClickItemContent");
        _btnMainMenu.onClick.AddListener(delegate
        {
            OnBtnClick(_btnMainMenu);
        });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // The button stays hidden until OnPlotEndCallBack, so it cannot be tapped during the
        // dialogue.
        _btnMainMenu.gameObject.SetActive(false);
        _guideClickItem = new GuideClickItem(UIComType.GuideClickItem, _guideClickItemContent);
        // Unlike the later stages, the plot starts without a timer delay.
        PlotContent plotContent = UtilsTools.FindPlotContent(1001);
        BaseDialog<PlotDialog>.Instance.PaddingPlot(plotContent, OnPlotEndCallBack);
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnMainMenu)
        {
			UISounds.Instance.PlaySound (UISounds.UISoundType.BtnClick);
            // Reporting first stores StartGuideEnterTask in AfterShowMainMenuHandle before the
            // menu is opened on the next line.
            BaseSinglton<GuideManager>.Instance.OnGuideDone(GuideStage.GuideOpenMainmenu);
            BaseDialog<ControlDialog>.Instance.GuideOpenMainmenu();
            Hide();
        }
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
        // RecycleCom may run when AfterShow has not created the item, hence the null check;
        // clearing the field stops a second Recycle.
        if (_guideClickItem != null)
        {
            _guideClickItem.Recycle();    
        }


        _guideClickItem = null;
    }

    private void OnPlotEndCallBack()
    {
        _btnMainMenu.gameObject.SetActive(true);
        _guideClickItem.SetVisble(true);
    }
}
