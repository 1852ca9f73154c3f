/*
 * Holds the resource path strings for the UI root objects, for every dialog type and for every
 * component type, behind a lazily created singleton. Init fills everything in one pass. For each
 * dialog it records the path, gives that dialog's singleton its type through CreateDialog, and
 * registers the singleton with UIManager.AddDialogToDic. Component types only get a path. Lookups
 * through GetDialogPath and GetComPath throw for unknown keys, so Init has to run before them.
 * Clear drops the singleton; the next Instance access builds an empty one that needs Init again.
 */
using System.Collections.Generic;


public class UIContent
{
    /**************************************************/
    #region 单例
    private static UIContent _instance = null;
    private static readonly object lylock = new object();
    /// <summary>
    /// Same double-checked lock as the dialog singletons. A new instance has null root paths and
    /// empty maps until Init runs.
    /// </summary>
    public static UIContent Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (lylock)
                {
                    if (_instance == null)
                    {
                        _instance = new UIContent();
                    }
                }
            }
            return _instance;
        }
    }
    #endregion
    /// <summary>
    /// The canvas, camera and event system paths are assigned only in Init; before that these
    /// getters return null.
    /// </summary>
    private string _canvasPath;
    public string CanvasPath
    {
        get { return _canvasPath; }
    }
    private string _eventSystemPath;
    public string EventSystemPath
    {
        get { return _eventSystemPath; }
    }
    private string _uiCameraPath;
    public string UiCameraPath
    {
        get { return _uiCameraPath; }
    }
    /// <summary>
    /// Each map holds one path per enum value. The add methods keep the first value and ignore any
    /// later one for the same key.
    /// </summary>
    private Dictionary<UIDialogType, string> _dicPath = new Dictionary<UIDialogType, string>();
    private Dictionary<UIComType, string> _dicComPath = new Dictionary<UIComType, string>();
    /// <summary>
    /// Must run before any path lookup. Calling it a second time leaves both maps unchanged,
    /// because duplicates are ignored, but it repeats every CreateDialog and AddDialogToDic call.
    /// </summary>
    public void Init()
    {
        //初始化Canvas路径
        _canvasPath = "UIDialog/UICanvas";
        _uiCameraPath = "UIDialog/UICamera";
        _eventSystemPath = "UIDialog/EventSystem";



        //----------------------------------------------------------
        //初始化Curtain路径加载
        AddDialogPath(UIDialogType.Curtain, "UIDialog/CurtainDialog");
        // Reading Instance creates the dialog object through its parameterless constructor if it
        // does not exist yet; no GameObject is built here. CreateDialog only stores the type,
        // which Show later passes to UIManager.CreateDialog.
        BaseDialog<CurtainDialog>.Instance.CreateDialog(UIDialogType.Curtain);
        // The object handed over is the same one every later Instance read for this class returns,
        // as long as nothing replaces the static field.
        UIManager.Instance.AddDialogToDic(BaseDialog<CurtainDialog>.Instance);
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.Control, "UIDialog/ControlDialog");
        // The same enum value goes to AddDialogPath and CreateDialog. GetDialogPath looks paths up
        // only by that value, so the two must match for each block.
        BaseDialog<ControlDialog>.Instance.CreateDialog(UIDialogType.Control);
        UIManager.Instance.AddDialogToDic(BaseDialog<ControlDialog>.Instance);
        //初始化SettingWindow路径加载
        AddDialogPath(UIDialogType.Setting, "UIDialog/SettingWindowPanel");
        BaseDialog<SettingDialog>.Instance.CreateDialog(UIDialogType.Setting);
        UIManager.Instance.AddDialogToDic(BaseDialog<SettingDialog>.Instance);
        //----------------------------------------------------------
        //初始化AboutUsWindow路径加载
        AddDialogPath(UIDialogType.AboutUs, "UIDialog/AboutWindowPanel");
        BaseDialog<AboutUsDialog>.Instance.CreateDialog(UIDialogType.AboutUs);
        UIManager.Instance.AddDialogToDic(BaseDialog<AboutUsDialog>.Instance);
        //----------------------------------------------------------
        //初始化ExchangeWindow路径加载
        AddDialogPath(UIDialogType.Redeem, "UIDialog/RedeemWindowPanel");
        BaseDialog<RedeemDialog>.Instance.CreateDialog(UIDialogType.Redeem);
        UIManager.Instance.AddDialogToDic(BaseDialog<RedeemDialog>.Instance);
        //----------------------------------------------------------
        //初始化EndlessPickPatientSettlePanel路径加载
        AddDialogPath(UIDialogType.EndlessPickPatientSettle, "UIDialog/EndlessPickPatientSettlePanel");
        BaseDialog<EndlessPickPatientSettleDialog>.Instance.CreateDialog(UIDialogType.EndlessPickPatientSettle);
        UIManager.Instance.AddDialogToDic(BaseDialog<EndlessPickPatientSettleDialog>.Instance);
        //----------------------------------------------------------
        //初始化NormalPickPatientSettlePanel路径加载
        AddDialogPath(UIDialogType.NormalPickPatientSettle, "UIDialog/NormalPickPatientSettlePanel");
        BaseDialog<NormalPickPatientSettleDialog>.Instance.CreateDialog(UIDialogType.NormalPickPatientSettle);
        UIManager.Instance.AddDialogToDic(BaseDialog<NormalPickPatientSettleDialog>.Instance);
        //----------------------------------------------------------
        //初始化EvaluationPanel路径加载
        AddDialogPath(UIDialogType.Evaluation, "UIDialog/EvaluationWindowPanel");
        BaseDialog<EvaluationDialog>.Instance.CreateDialog(UIDialogType.Evaluation);
        UIManager.Instance.AddDialogToDic(BaseDialog<EvaluationDialog>.Instance);
        //----------------------------------------------------------
        //初始化NormalPickPatientFailedPanel路径加载
        AddDialogPath(UIDialogType.NormalPickPatientFailed, "UIDialog/NormalPickPatientFailedPanel");
        BaseDialog<NormalPickPatientFailedDialog>.Instance.CreateDialog(UIDialogType.NormalPickPatientFailed);
        UIManager.Instance.AddDialogToDic(BaseDialog<NormalPickPatientFailedDialog>.Instance);
        //----------------------------------------------------------
        //初始化GetBonusWindowPanel路径加载
        AddDialogPath(UIDialogType.GetBonus, "UIDialog/GetBonusWindowPanel");
        BaseDialog<GetBonusDialog>.Instance.CreateDialog(UIDialogType.GetBonus);
        UIManager.Instance.AddDialogToDic(BaseDialog<GetBonusDialog>.Instance);
        //----------------------------------------------------------
        //初始化EndlessPickPatientTaskInfo路径加载
        AddDialogPath(UIDialogType.EndlessPickPatientTaskInfo, "UIDialog/EndlessPickPatientTaskInfoPanel");
        BaseDialog<EndlessPickPatientTaskInfoDialog>.Instance.CreateDialog(UIDialogType.EndlessPickPatientTaskInfo);
        UIManager.Instance.AddDialogToDic(BaseDialog<EndlessPickPatientTaskInfoDialog>.Instance);
        //----------------------------------------------------------
        //初始化NormalPickPatientTaskInfo路径加载
        AddDialogPath(UIDialogType.NormalPickPatientTaskInfo, "UIDialog/NormalPickPatientTaskInfoPanel");
        BaseDialog<NormalPickPatientTaskInfoDialog>.Instance.CreateDialog(UIDialogType.NormalPickPatientTaskInfo);
        UIManager.Instance.AddDialogToDic(BaseDialog<NormalPickPatientTaskInfoDialog>.Instance);
        //----------------------------------------------------------
        //初始化WarnWindowPanel路径加载
        AddDialogPath(UIDialogType.Warn, "UIDialog/WarnWindowPanel");
        BaseDialog<WarnDialog>.Instance.CreateDialog(UIDialogType.Warn);
        UIManager.Instance.AddDialogToDic(BaseDialog<WarnDialog>.Instance);
        //----------------------------------------------------------
        //初始化Start路径加载
        AddDialogPath(UIDialogType.Start, "UIDialog/StartPanel");
        // Blocks are registered in source order, but both maps are keyed by enum value, so this
        // order does not affect lookups.
        BaseDialog<StartDialog>.Instance.CreateDialog(UIDialogType.Start);
        UIManager.Instance.AddDialogToDic(BaseDialog<StartDialog>.Instance);
        //初始化MainMenu路径加载
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.MainMenu, "UIDialog/MainMenuPanel");
        BaseDialog<MainMenuDialog>.Instance.CreateDialog(UIDialogType.MainMenu);
        UIManager.Instance.AddDialogToDic(BaseDialog<MainMenuDialog>.Instance);
        //初始化LoadingPanel路径加载
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.LoadingRes, "UIDialog/LoadingPanel");
        BaseDialog<LoadingResDialog>.Instance.CreateDialog(UIDialogType.LoadingRes);
        UIManager.Instance.AddDialogToDic(BaseDialog<LoadingResDialog>.Instance);
        //----------------------------------------------------------
        //初始化NormalPickPatientMissionInfoPanel路径加载
        AddDialogPath(UIDialogType.NormalPickPatientMissionInfo, "UIDialog/NormalPickPatientMissionInfoPanel");
        BaseDialog<NormalPickPatientMissionInfoDialog>.Instance.CreateDialog(UIDialogType.NormalPickPatientMissionInfo);
        UIManager.Instance.AddDialogToDic(BaseDialog<NormalPickPatientMissionInfoDialog>.Instance);
        //初始化EndlessPickPatientMissionInfoPanel路径加载
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.EndlessPickPatientMissionInfo, "UIDialog/EndlessPickPatientMissionInfoPanel");
        BaseDialog<EndlessPickPatientMissionInfoDialog>.Instance.CreateDialog(UIDialogType.EndlessPickPatientMissionInfo);
        UIManager.Instance.AddDialogToDic(BaseDialog<EndlessPickPatientMissionInfoDialog>.Instance);
        //初始化NormalPickPatientPausePanel路径加载
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.NormalPickPatientPause, "UIDialog/NormalPickPatientPausePanel");
        BaseDialog<NormalPickPatientPauseDialog>.Instance.CreateDialog(UIDialogType.NormalPickPatientPause);
        UIManager.Instance.AddDialogToDic(BaseDialog<NormalPickPatientPauseDialog>.Instance);
        //----------------------------------------------------------
        //初始化EndlessPickPatientPausePanel路径加载
        AddDialogPath(UIDialogType.EndlessPickPatientPause, "UIDialog/EndlessPickPatientPausePanel");
        BaseDialog<EndlessPickPatientPauseDialog>.Instance.CreateDialog(UIDialogType.EndlessPickPatientPause);
        UIManager.Instance.AddDialogToDic(BaseDialog<EndlessPickPatientPauseDialog>.Instance);
        //----------------------------------------------------------
        //初始化TaskAimPanel路径加载
        AddDialogPath(UIDialogType.TaskAim, "UIDialog/TaskAimPanel");
        BaseDialog<TaskAimDialog>.Instance.CreateDialog(UIDialogType.TaskAim);
        UIManager.Instance.AddDialogToDic(BaseDialog<TaskAimDialog>.Instance);
        //----------------------------------------------------------
        //初始化MedicalPanel路径加载
        AddDialogPath(UIDialogType.MedicalMiniGame, "UIDialog/MedicalPanel");
        BaseDialog<MedicalMiniGameDialog>.Instance.CreateDialog(UIDialogType.MedicalMiniGame);
        UIManager.Instance.AddDialogToDic(BaseDialog<MedicalMiniGameDialog>.Instance);
        //----------------------------------------------------------
        //初始化MakeSurePanel路径加载
        AddDialogPath(UIDialogType.MakeSure, "UIDialog/MakeSurePanel");
        BaseDialog<MakeSureDialog>.Instance.CreateDialog(UIDialogType.MakeSure);
        UIManager.Instance.AddDialogToDic(BaseDialog<MakeSureDialog>.Instance);
        //初始化UpgradeMakeSurePanel路径加载
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.UpgradeMakeSure, "UIDialog/UpgradeMakeSurePanel");
        BaseDialog<UpgradeMakeSureDialog>.Instance.CreateDialog(UIDialogType.UpgradeMakeSure);
        UIManager.Instance.AddDialogToDic(BaseDialog<UpgradeMakeSureDialog>.Instance);
        //初始化NoMoneyYipsPanel路径加载
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.NoMoneyTips, "UIDialog/NoMoneyYipsPanel");
        // Each dialog class appears once with its own enum value. Reusing a value would keep the
        // first path and also re-stamp a second singleton with that type.
        BaseDialog<NoMoneyTipsDialog>.Instance.CreateDialog(UIDialogType.NoMoneyTips);
        UIManager.Instance.AddDialogToDic(BaseDialog<NoMoneyTipsDialog>.Instance);

        //初始化PlotPanel路径加载
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.Plot, "UIDialog/PlotPanel");
        BaseDialog<PlotDialog>.Instance.CreateDialog(UIDialogType.Plot);
        UIManager.Instance.AddDialogToDic(BaseDialog<PlotDialog>.Instance);
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.Guide, "UIDialog/GuidePanel");
        BaseDialog<GuideDialog>.Instance.CreateDialog(UIDialogType.Guide);
        UIManager.Instance.AddDialogToDic(BaseDialog<GuideDialog>.Instance);
        //初始化RechargePanel路径加载
        //----------------------------------------------------------
        AddDialogPath(UIDialogType.Recharge, "UIDialog/RechargeWindowPanel");
        BaseDialog<RechargeDialog>.Instance.CreateDialog(UIDialogType.Recharge);
        UIManager.Instance.AddDialogToDic(BaseDialog<RechargeDialog>.Instance);
        //----------------------------------------------------------
        //初始化GuideExplainPanel路径加载
        AddDialogPath(UIDialogType.GuideExplain, "UIDialog/GuideExplainPanel");
        BaseDialog<GuideExplainDialog>.Instance.CreateDialog(UIDialogType.GuideExplain);
        UIManager.Instance.AddDialogToDic(BaseDialog<GuideExplainDialog>.Instance);
        //----------------------------------------------------------
        //初始化InformPanel路径加载
        AddDialogPath(UIDialogType.Inform, "UIDialog/InformDialog");
        BaseDialog<InformDialog>.Instance.CreateDialog(UIDialogType.Inform);
        UIManager.Instance.AddDialogToDic(BaseDialog<InformDialog>.Instance);
        //----------------------------------------------------------
        //初始化GobalMapDialog路径加载
        AddDialogPath(UIDialogType.GobalMap, "UIDialog/GobalMapDialog");
        BaseDialog<GobalMapDiaolg>.Instance.CreateDialog(UIDialogType.GobalMap);
        UIManager.Instance.AddDialogToDic(BaseDialog<GobalMapDiaolg>.Instance);
        //----------------------------------------------------------
        //初始化ADPanel路径加载
        AddDialogPath(UIDialogType.ADAnim, "UIDialog/ADPanel");
        BaseDialog<AdDialog>.Instance.CreateDialog(UIDialogType.ADAnim);
        UIManager.Instance.AddDialogToDic(BaseDialog<AdDialog>.Instance);
        //----------------------------------------------------------
        //初始化Check-InWindowPanel路径加载
        AddDialogPath(UIDialogType.CheckInWindow, "UIDialog/Check-InWindowPanel");
        // This is the last dialog block. The rest of Init only adds component paths and creates no
        // objects.
        BaseDialog<CheckInDialog>.Instance.CreateDialog(UIDialogType.CheckInWindow);
        UIManager.Instance.AddDialogToDic(BaseDialog<CheckInDialog>.Instance);
        /**************************************************/
        //初始化LevelLattic路径加载
        AddComPath(UIComType.LevelLattic, "UIComponet/LevelLatticeItem");
        //初始化TaskNormalItem路径加载
        AddComPath(UIComType.TaskNormalItem, "UIComponet/TackNormalItem");
        //初始化TaskEndlessItem路径加载
        AddComPath(UIComType.TaskEndlessItem, "UIComponet/TackEndlessItem");
        //初始化NormalPickPatientProcessItem路径加载
        AddComPath(UIComType.NormalPickPatientProcessItem, "UIComponet/NormalPickPatientProcessItem");
        //初始化TaskAimItem路径加载
        AddComPath(UIComType.TaskAimItem, "UIComponet/TaskAimItem");
        //初始化TaskAwardLimitItem路径加载
        AddComPath(UIComType.TaskAwardLimitItem, "UIComponet/TaskAwardLimitItem");
        //初始化GuideClickItem路径加载
        AddComPath(UIComType.GuideClickItem, "UIComponet/GuideClickItem");
        // Unlike the dialog blocks, component entries stop at the path. No instance is created or
        // registered with UIManager here.
        AddComPath(UIComType.GuideSlideToGearD, "UIComponet/GuideSlideToGearDItem");
        //初始化RechargeItem路径加载
        AddComPath(UIComType.RechargeItem, "UIComponet/RechargeItem");
        //初始化每日签到item路径加载
        //----------------------------------------------------------
        AddComPath(UIComType.CheckInItem, "UIComponet/CheckInItem");
        //初始化消息Item路径加载

        //----------------------------------------------------------
        AddComPath(UIComType.MessageItem, "UIComponet/MessageItem");

        //初始化地图Icon路径加载
        //----------------------------------------------------------
        AddComPath(UIComType.MapIconItem, "UIComponet/MapIconItem");
    }
    /// <summary>
    /// Private, so dialog paths can only come from Init. A repeated key returns without replacing;
    /// a second Curtain entry would keep "UIDialog/CurtainDialog".
    /// </summary>
    private void AddDialogPath(UIDialogType key, string path)
    {
        if (_dicPath.ContainsKey(key))
        {
            return;
        }
        _dicPath.Add(key, path);
    }
    /// <summary>
    /// Throws for any type not added in Init. That includes every type before Init has run, or
    /// after Clear until Init runs again. The message names the missing type.
    /// </summary>
    public string GetDialogPath(UIDialogType uiDialogType)
    {
        if (_dicPath.ContainsKey(uiDialogType))
        {
            return _dicPath[uiDialogType];
        }
        throw new System.Exception("UIContent未绑定" + uiDialogType + "面板路径");
    }
    /// <summary>
    /// Public, unlike AddDialogPath, so callers outside Init can add component paths. A key already
    /// present keeps its first path.
    /// </summary>
    public void AddComPath(UIComType key, string path)
    {
        if (_dicComPath.ContainsKey(key))
        {
            return;
        }
        _dicComPath.Add(key, path);
    }
    /// <summary>
    /// Same contract as GetDialogPath, but for component types: a missing key throws instead of
    /// returning null.
    /// </summary>
    public string GetComPath(UIComType comType)
    {
        if (_dicComPath.ContainsKey(comType))
        {
            return _dicComPath[comType];
        }
        throw new System.Exception("UIContent未绑定" + comType + "路径");
    }
    public void Clear()
    {
        // Only the static reference is reset. The dialog singletons, their stored types and their
        // UIManager registrations stay as they are. Code that still holds the old UIContent keeps
        // using its filled maps, while a fresh Instance read gets empty ones.
        _instance = null;
    }
}
