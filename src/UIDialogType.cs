/// <summary>
/// Every dialog UIContent registers; each one has its own panel path there.
/// </summary>
public enum UIDialogType
{
    Curtain,
    Control,
    Setting,
    AboutUs,
    Redeem,
    EndlessPickPatientSettle,
    NormalPickPatientSettle,
    Evaluation,
    NormalPickPatientFailed,
    GetBonus,
    EndlessPickPatientTaskInfo,
    NormalPickPatientTaskInfo,
    Warn,
    Start,
    MainMenu,
    LoadingRes,
    NormalPickPatientMissionInfo,
    EndlessPickPatientMissionInfo,
    NormalPickPatientPause,
    EndlessPickPatientPause,
    TaskAim,
    MedicalMiniGame,
    MakeSure,
    UpgradeMakeSure,
    NoMoneyTips,
    Plot,
    Guide,
    Recharge,
    GuideExplain,
    Inform,
    GobalMap,
    ADAnim,
    CheckInWindow
}
