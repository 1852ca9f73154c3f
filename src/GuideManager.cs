/// <summary>
/// Drives the tutorial as a chain of stages, from opening the main menu to returning to free
/// driving. StartGuide locks pausing and shows the first stage. Each Start method shows
/// GuideDialog, hides all of its guides and shows exactly one. When a stage's sub-dialog calls
/// OnGuideDone, the switch either starts the next stage at once or stores the next Start method in
/// a GuideEventManager handler, so it runs when the game reaches that point. The last stage, or any
/// report made in test mode, unlocks pausing, hides the guide and records completion.
/// </summary>
public class GuideManager : BaseSinglton<GuideManager> {

    private GuideStage _curGuideStage;
    /// <summary>
    /// Static, so it can be checked without touching Instance; Init sets it to true.
    /// </summary>
    public static bool IsInstantiate = false;

    /// <summary>
    /// StartGuide sets this to true; nothing in this class sets it back to false.
    /// </summary>
    public bool IsInGuide = false;

    public override void Init()
    {
        base.Init();
        IsInstantiate = true;
        _curGuideStage = GuideStage.GuideOpenMainmenu;
    }

    public override void Build()
    {
        base.Build();
    }

    /// <summary>
    /// 开始引导
    /// </summary>
    public void StartGuide()
    {
        IsInGuide = true;
        // 引导期间锁定暂停功能
        BaseDialog<ControlDialog>.Instance.SetGuideLockPauseFuncation(true);
        BaseDialog<MedicalMiniGameDialog>.Instance.SetGuideLockPause(true);
        // Only the first stage starts directly; every later stage is reached through OnGuideDone.
        StartGuideOpenMainmenu();
    }

    /// <summary>
    /// 开始打开主菜单引导
    /// </summary>
    private void StartGuideOpenMainmenu()
    {
        BaseDialog<GuideDialog>.Instance.Show(true);
        // Hiding every guide before showing one keeps a single stage visible; each Start method
        // repeats this Show, HideAllGuide, Show order.
        BaseDialog<GuideDialog>.Instance.HideAllGuide();
        BaseDialog<GuideDialog>.Instance.GuideOpenMainmenu.Show();
    }

    /// <summary>
    /// 开始进入引导任务
    /// </summary>
    private void StartGuideEnterTask()
    {
        BaseDialog<GuideDialog>.Instance.Show(true);
        BaseDialog<GuideDialog>.Instance.HideAllGuide();
        BaseDialog<GuideDialog>.Instance.GuideOpenEnterTask.Show();
    }
    
    /// <summary>
    /// 开始引导皮带
    /// </summary>
    private void StartGuideBeltUp()
    {
        BaseDialog<GuideDialog>.Instance.Show(true);
        BaseDialog<GuideDialog>.Instance.HideAllGuide();
        BaseDialog<GuideDialog>.Instance.GuideBeltUp.Show();
    }

    /// <summary>
    /// 开始引导选择D挡
    /// </summary>
    private void StartGuideSelectGearToD()
    {
        BaseDialog<GuideDialog>.Instance.Show(true);
        BaseDialog<GuideDialog>.Instance.HideAllGuide();
        BaseDialog<GuideDialog>.Instance.GuideSelectGearToD.Show();
    }
    
    /// <summary>
    /// 开始引导小游戏
    /// </summary>
    private void StartGuideMiniGame()
    {
        BaseDialog<GuideDialog>.Instance.Show(true);
        BaseDialog<GuideDialog>.Instance.HideAllGuide();
        BaseDialog<GuideDialog>.Instance.GuideMiniGame.Show();
    }

    private void StartBackHospital()
    {
        BaseDialog<GuideDialog>.Instance.Show(true);
        BaseDialog<GuideDialog>.Instance.HideAllGuide();
        BaseDialog<GuideDialog>.Instance.GuideBackHospital.Show();
    }

    private void StartGoGarage()
    {
        BaseDialog<GuideDialog>.Instance.Show(true);
        BaseDialog<GuideDialog>.Instance.HideAllGuide();
        BaseDialog<GuideDialog>.Instance.GuideGoGarage.Show();
    }
    
    private void StartInGarage()
    {
        BaseDialog<GuideDialog>.Instance.Show(true);
        BaseDialog<GuideDialog>.Instance.HideAllGuide();
        BaseDialog<GuideDialog>.Instance.GuideInGarage.Show();
    }

    private void StartGuideBackToFree()
    {
        BaseDialog<GuideDialog>.Instance.Show(true);
        BaseDialog<GuideDialog>.Instance.HideAllGuide();
        BaseDialog<GuideDialog>.Instance.GuideBackToFree.Show();
    }

    // 完成一个状态
    public void OnGuideDone(GuideStage guideStage)
    {
        // In test mode, a report from any stage finishes the whole guide at once.
        if (GameConfig.TEST_MODE)
        {
            CompleteGuide();
            return;
        }
        switch (guideStage)
        {
            case GuideStage.GuideOpenMainmenu:
                // Example: the main-menu tap reports GuideOpenMainmenu, and StartGuideEnterTask
                // then waits in AfterShowMainMenuHandle until the main menu has shown.
                BaseSinglton<GuideEventManager>.Instance.AfterShowMainMenuHandle = StartGuideEnterTask;
                break;
            case GuideStage.GuideOpenEnterTask:
                BaseSinglton<GuideEventManager>.Instance.AfterStartGuideMissionHandle = StartGuideBeltUp;
                break;
            case GuideStage.GuideBeltUp:
                // 皮带开工后立刻进入下一阶段
                StartGuideSelectGearToD();
                break;
            case GuideStage.GuideSelectGearToD:
                // The guide is hidden while the player drives; StartGuideMiniGame shows it again
                // through BeforePlayMiniGameHandle.
                BaseDialog<GuideDialog>.Instance.Hide();
                BaseSinglton<GuideEventManager>.Instance.BeforePlayMiniGameHandle = StartGuideMiniGame;
                break;
            case GuideStage.GuideMiniGame:
                // The mini game starts here, and the return-to-hospital guide is queued for when
                // it completes.
                BaseSinglton<GuideEventManager>.Instance.InvokeStartMinGameHandle();
                BaseSinglton<GuideEventManager>.Instance.AfterMiniGameCompleteHandle = StartBackHospital;
                break;
            case GuideStage.GuideBackHospital:
                // The guide is hidden again until the mission returns to free driving, which
                // triggers StartGoGarage.
                BaseDialog<GuideDialog>.Instance.Hide();
                BaseSinglton<GuideEventManager>.Instance.GuideMissionBackFreeDriveHandle = StartGoGarage;
                break;
            case GuideStage.GuideGoGarage:
                BaseSinglton<GuideEventManager>.Instance.AfterShowGarageHandle = StartInGarage;
                break;
            case GuideStage.GuideInGarage:
                BaseSinglton<GuideEventManager>.Instance.GarageBackToFreeDriveHandle = StartGuideBackToFree;
                break;
            case GuideStage.GuideBackToFree:
                CompleteGuide();
                break;
        }
    }

    /// <summary>
    /// Shared by the GuideBackToFree stage and test mode; undoes both pause locks from StartGuide.
    /// </summary>
    private void CompleteGuide()
    {
        BaseDialog<ControlDialog>.Instance.SetGuideLockPauseFuncation(false);
        BaseDialog<MedicalMiniGameDialog>.Instance.SetGuideLockPause(false);
        BaseDialog<GuideDialog>.Instance.Hide();
        // Records through PlayerPrefsTools that the guide has been completed.
        PlayerPrefsTools.SetIsCompleteGuide(true);
    }
}
