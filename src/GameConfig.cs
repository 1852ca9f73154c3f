/*
 * Holds game-wide tuning values. TEST_MODE is the only mutable static; every other value is a
 * compile-time const that is inlined where it is used.
 */
using UnityEngine;

public class GameConfig
{
    public const int DESGIN_PPI = 350;
    /// <summary>
    /// 9.0f forces float division, giving 0.5625, whereas 9 / 16 in integers would be 0.
    /// </summary>
    public const float DESGIN_WIDTN_HEIGHT_RATIO = 9.0f / 16;
    public static bool TEST_MODE = false;

    /// <summary>
    /// Because this is a const, any comparison of it with Package.Inland is always false in this
    /// build.
    /// </summary>
    public const Package PackageType = Package.Overseas;

    public enum Package
    {
        Inland,
        Overseas,
    }

    public const int INIT_VEHICLE_ID = 1001;
    public const ControlMode INIT_CONTROL_MODE = ControlMode.EmulationSteer;
    public const int INIT_UNLOCK_TASK_ID = 1001;
    public const int GuideTaskId = 1001;
    public const float COLLECT_MONEY_DELAY_MIN = 10;
    public const float COLLECT_MONEY_DELAY_MAX = 60;
    public const int COLLECT_MONEY_MAX_COUNT = 5;
    /// <summary>
    /// 3 * 60 = 180, and the same product is used for all three LFIT_TIME values.
    /// </summary>
    public const float COLLECT_MONEY_LFIT_TIME = 3 * 60;
    public const int COLLECT_MONEY_ADDITION_COFF = 10;
    public const float COLLECT_REPAIR_DELAY_MIN = 10;
    public const float COLLECT_REPAIR_DELAY_MAX = 120;
    public const int COLLECT_REPAIR_MAX_COUNT = 5;
    public const float COLLECT_REPAIR_LFIT_TIME = 3 * 60;
    public const float COLLECT_REPAIR_ADDTION_COFF = 0.1f;
    public const float COLLECT_TIME_DELAY_MIN = 10;
    public const float COLLECT_TIME_DELAY_MAX = 120;
    public const int COLLECT_TIME_MAX_COUNT = 5;
    public const float COLLECT_TIME_LFIT_TIME = 3 * 60;
    public const float COLLECT_TIME_ADDITION_COFF = 60;
    public const int RESCUE_SERVICE_DELAY = 30;
    public const int EVALUTION_AWARD_MONEY = 1000;
    public const int WinForDoubleMoney = 5;
    public const int WATCH_VIDEO_AWARD_MONEYEN = 200;
    public const int FreeMoneyCount = 2;
    public const int FreeMoneyForMainDialogCount = 3;
    public const int FreeMoneyForMainDialog = 100;
    public const int TheStoreFreeCoinsCount = 100;
    public const int TheSginCountForMainMenu = 1;

    public const int WATCH_VIDEO_AWARD_MONEY = 200;
    
    public const float EXIT_INTERVAL_TIME = 5;
    public const string EXIT_TOAST = "再按一次返回键离开游戏";
    

}
