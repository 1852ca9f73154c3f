/*
 * Walks the player through two taps, first a highlighted main-menu button and then a highlighted
 * garage button. AfterShow hides both steps, builds fresh click highlights and, one second later,
 * plays plot 1008. When that plot ends, step 1 appears. Tapping the main-menu button registers
 * ChangeToStep2 as the handler GuideEventManager runs after the main menu shows, then opens the
 * menu. Tapping the garage button reports the GuideGoGarage stage to GuideManager before opening
 * the garage.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuideGoGarageSubDialog : BaseSubDialog
{
    /// <summary>
    /// TO mainmenu
    /// </summary>
    private GameObject _step1;
    private Button _btnOpenMainmenu;
    private Transform _step1GuideClickItemContent;
    private GuideClickItem _step1ClickItem;

	/// <summary>
	/// TO GARAGE
	/// </summary>
	private GameObject _step2;
    private Button _btnOpenGarage;
    private Transform _step2GuideClickItemContent;
    private GuideClickItem _step2ClickItem;

    public GuideGoGarageSubDialog()
    {
    }

    public override void Init()
    {
        base.Init();
        _step1 = PanelTran.Find("Step1").gameObject;
        _btnOpenMainmenu = PanelTran.Find("Step1/BtnMainmenu").GetComponent<Button>();
        _step1GuideClickItemContent = PanelTran.Find("Step1/BtnMainmenu/GuideClickItemContent");

		_step2 = PanelTran.Find("Step2").gameObject;
        _btnOpenGarage = PanelTran.Find("Step2/BtnGarage").GetComponent<Button>();
		_step2GuideClickItemContent = PanelTran.Find("Step2/BtnGarage/GuideClickItemContent");

		_btnOpenGarage.onClick.AddListener (delegate {
			OnBtnClick (_btnOpenGarage);
		});

		_btnOpenMainmenu.onClick.AddListener (delegate {
			OnBtnClick(_btnOpenMainmenu);
		});
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // Both steps start hidden, so nothing can be tapped until the dialogue has finished.
        _step1.SetActive(false);
        _step2.SetActive(false);

		// New highlight items are created on each show, attached under the content transforms
		// found in Init.
		_step1ClickItem = new GuideClickItem (UIComType.GuideClickItem, _step1GuideClickItemContent);
        _step2ClickItem = new GuideClickItem(UIComType.GuideClickItem, _step2GuideClickItemContent);
        // 插入回到修理厂的对白
        TimerManager.Instance.AddDelayInvoke(1.0f, delegate 
        {
            PlotContent plotContent = UtilsTools.FindPlotContent(1008);
            // The plot's end callback is the only place step 1 is revealed.
            BaseDialog<PlotDialog>.Instance.PaddingPlot(plotContent, delegate 
            {
                _step1.gameObject.SetActive(true);
                // 显示文字信息
                _step1ClickItem.SetVisble(true);
            });
        });
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnOpenMainmenu)
        {
			UISounds.Instance.PlaySound (UISounds.UISoundType.BtnClick);
            // The handler is stored before the menu is opened, so it is already in place when the
            // menu finishes showing; step 2 appears only through it.
            BaseSinglton<GuideEventManager>.Instance.AfterShowMainMenuHandle = ChangeToStep2;
            BaseDialog<ControlDialog>.Instance.GuideOpenMainmenu();
            // Step 1 is hidden so its highlight does not stay over the menu while step 2 waits for
            // the handler.
            _step1.gameObject.SetActive(false);
        }
        else if (btn == _btnOpenGarage)
        {
			UISounds.Instance.PlaySound (UISounds.UISoundType.BtnClick);
            // This call comes before GuideOpenGarageDialog so that GuideManager has set
            // AfterShowGarageHandle to StartInGarage before the garage shows.
            BaseSinglton<GuideManager>.Instance.OnGuideDone(GuideStage.GuideGoGarage);
            BaseDialog<MainMenuDialog>.Instance.GuideOpenGarageDialog();
        }
    }

    private void ChangeToStep2()
    {
        // The hosting GuideDialog is shown again before step 2 and its highlight are revealed.
        BaseDialog<GuideDialog>.Instance.Show(true);
        _step2.SetActive(true);
        _step2ClickItem.SetVisble(true);
    }
}
