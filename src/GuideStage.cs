/// <summary>
/// The tutorial's stages in the order GuideManager runs them.
/// </summary>
public enum GuideStage
{
    GuideOpenMainmenu,
    GuideOpenEnterTask,
    GuideBeltUp,
    GuideSelectGearToD,
    GuideMiniGame,
    GuideBackHospital,
    GuideGoGarage,
    GuideInGarage,
    GuideBackToFree,
}
