/*
 * Guides the player through choosing the guide task and then entering it. AfterShow loads the
 * guide task's info, builds highlights for both steps and hides them, then plays plot 1003 after
 * 1.5 seconds; the plot's end reveals step 1. Choosing the task opens its info dialog just under
 * the guide layer and moves to step 2 after a one-second delay. Entering reports the stage to
 * GuideManager, starts the guide mission and hides this sub-dialog.
 */
using UnityEngine;

public class GuideOpenEnterTaskSubDialog : BaseSubDialog
{
    private GameObject _step1;   
    private UnityEngine.UI.Button _btnChooseGuideTask;
    private Transform _step1GuideClickItemContent;
    private GuideClickItem _step1GuideClickItem;

    private GameObject _step2;
    private UnityEngine.UI.Button _btnEnterTask;
    private Transform _step2GuideClickItemContent;
    private GuideClickItem _step2GuideClickItem;

    /// <summary>
    /// Loaded on each show from SaveDataManager using GameConfig.GuideTaskId, and passed to the
    /// info dialog when the task is chosen.
    /// </summary>
    private TaskInfo _guideTaskInfo;


    public GuideOpenEnterTaskSubDialog()
    {      
    }

    public override void Init()
    {
        base.Init();
        _step1 = PanelTran.Find("Step1").gameObject;
        _btnChooseGuideTask = PanelTran.Find("Step1/Viewport/Content/BtnChoooseTask").GetComponent<UnityEngine.UI.Button>();
        _step1GuideClickItemContent = PanelTran.Find("Step1/Viewport/Content/BtnChoooseTask/GuideClickItemContent");
        _step2 = PanelTran.Find("Step2").gameObject;
        _btnEnterTask = PanelTran.Find("Step2/BtnEnterTask").GetComponent<UnityEngine.UI.Button>();
        _step2GuideClickItemContent = PanelTran.Find("Step2/BtnEnterTask/GuideClickItemContent");

        _btnChooseGuideTask.onClick.AddListener(delegate
        {
            OnBtnClick(_btnChooseGuideTask);
        });
        
        _btnEnterTask.onClick.AddListener(delegate
        {
            OnBtnClick(_btnEnterTask);
        });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _guideTaskInfo = SaveDataManager.Instance.GetTaskInfo(GameConfig.GuideTaskId);
        _step1GuideClickItem = new GuideClickItem(UIComType.GuideClickItem, _step1GuideClickItemContent);
        _step2GuideClickItem = new GuideClickItem(UIComType.GuideClickItem, _step2GuideClickItemContent);
        // The steps start hidden; step 1 appears only through ChangeToStep1 when the plot ends.
        _step1.SetActive(false);
        _step2.SetActive(false);
        // 播发引导对白
        TimerManager.Instance.AddDelayInvoke(1.5f, delegate 
        {
            PlotContent plotContent = UtilsTools.FindPlotContent(1003);
            BaseDialog<PlotDialog>.Instance.PaddingPlot(plotContent, ChangeToStep1);
        });
    }


    public override void AfterHide()
    {
        base.AfterHide();
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
        // The null checks cover RecycleCom running when AfterShow has not created the items; the
        // fields are cleared afterwards so the items are not recycled twice.
        if (_step1GuideClickItem != null)
        {
            _step1GuideClickItem.Recycle();    
        }
        _step1GuideClickItem = null;

        if (_step2GuideClickItem != null)
        {
            _step2GuideClickItem.Recycle();
        }
        _step2GuideClickItem = null;
    }

    protected override void OnBtnClick(UnityEngine.UI.Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnChooseGuideTask)
        {
            // The info dialog goes one sibling index below GuideDialog's offset, so it sits just
            // under the guide overlay; for example, an offset of 10 gives depth 9.
            int baseDepth = BaseDialog<GuideDialog>.Instance.OffsetSiblingIndex - 1;
            BaseDialog<NormalPickPatientTaskInfoDialog>.Instance.ShowByAnim(_guideTaskInfo);
            // SetHierarchy is called after ShowByAnim, so the depth applies to the dialog that has
            // just been shown.
            BaseDialog<NormalPickPatientTaskInfoDialog>.Instance.SetHierarchy(false, baseDepth);
            ChangeToStep2();
        }
        else if (btn == _btnEnterTask)
        {
			UISounds.Instance.PlaySound (UISounds.UISoundType.BtnClick);
            // The stage is reported before EnterGuideMission, so AfterStartGuideMissionHandle
            // already holds StartGuideBeltUp when the mission starts.
            BaseSinglton<GuideManager>.Instance.OnGuideDone(GuideStage.GuideOpenEnterTask);
            BaseSinglton<MissionManager>.Instance.EnterGuideMission();
            Hide();
        }
    }

    private void ChangeToStep1()
    {
        _step1.SetActive(true);
        _step1GuideClickItem.SetVisble(true);
    }

    private void ChangeToStep2()
    {
        _step1.SetActive(false);
        // Step 2 and its highlight appear one second after step 1 is hidden, giving the info
        // dialog time to show.
        TimerManager.Instance.AddDelayInvoke(1.0f, delegate
        {
            _step2.SetActive(true);
            _step2GuideClickItem.SetVisble(true);

        });
    }
}
