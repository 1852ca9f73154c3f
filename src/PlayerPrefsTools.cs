/*
 * Static helpers that keep the player's flags, settings and daily counters in PlayerPrefs. Each
 * bool is stored as an int, 1 or 0, through SetBool. Each daily limit check goes through
 * GetDayCount, and each daily count goes through AddDayCount; both compare the stored day stamp
 * with UtilsTools.GetToday. The sign-in helpers keep a running total and a week number, and they
 * must be called in a fixed order.
 */
using UnityEngine;

/// <summary>
/// Flags and counters kept in PlayerPrefs. A daily counter keeps the day of its last count next
/// to it ("<key>Day") and counts from 0 again on a new day; its limit comes from GameConfig.
/// </summary>
public static class PlayerPrefsTools
{
    #region 标志与设置
    /// <summary>
    /// IsFirstIn and SoundSwitchIsOn default to 1, so they read true on a fresh install until set
    /// false; the other flags default to 0.
    /// </summary>
    public static bool IsFirstIn { get { return PlayerPrefs.GetInt("IsFirstIn", 1) == 1; } }
    public static void SetIsFirstIn(bool value) { SetBool("IsFirstIn", value); }

    public static bool IsCompleteGuide { get { return PlayerPrefs.GetInt("IsCompleteGuide", 0) == 1; } }
    public static void SetIsCompleteGuide(bool value) { SetBool("IsCompleteGuide", value); }

    public static bool IsHaveShowEvaluationPanel { get { return PlayerPrefs.GetInt("ShowEvaluationPanel", 0) == 1; } }
    public static void SetShowEvaluationPanel(bool value) { SetBool("ShowEvaluationPanel", value); }

    public static bool SoundSwitchIsOn { get { return PlayerPrefs.GetInt("SoundSwitch", 1) == 1; } }
    public static void SetSoundSwitch(bool value) { SetBool("SoundSwitch", value); }

    /// <summary>
    /// 交通流量 0..1
    /// </summary>
    public static float TrafficFlow { get { return PlayerPrefs.GetFloat("TrafficFlow", 0.5f); } }
    public static void SetTrafficFlow(float value) { PlayerPrefs.SetFloat("TrafficFlow", value); }

    public static bool IsShowInterstitial { get { return PlayerPrefs.GetInt("IsShowInterstitial", 0) == 1; } }
    public static void SetIsShowShowInterstitial(bool value) { SetBool("IsShowInterstitial", value); }

    /// <summary>
    /// 商店免费金币是否已经领取（只能领一次）
    /// </summary>
    public static bool IsHaveTheStoreFreeCoinsCount() { return PlayerPrefs.GetInt("TheStoreFreeCoins", 0) == 1; }
    public static void SetTheStoreFreeCoinsCount(bool value) { SetBool("TheStoreFreeCoins", value); }
    #endregion

    #region 每日次数
    /// <summary>
    /// The check uses strict less-than: with a limit of 3, today's counts 0, 1 and 2 allow another
    /// claim, and 3 refuses. The check and the matching Add call are separate, so the caller checks
    /// before adding.
    /// </summary>
    public static bool IsHaveForFreeMoneyCount() { return GetDayCount("FreeMoneyCount") < GameConfig.FreeMoneyCount; }
    public static void AddForFreeMoneyCount() { AddDayCount("FreeMoneyCount"); }

    public static bool IsHaveForMainMenuFreeMoneyCount() { return GetDayCount("MainMenuFreeMoneyCount") < GameConfig.FreeMoneyForMainDialogCount; }
    public static void AddForFreeMoneyForMainMenuDialogCount() { AddDayCount("MainMenuFreeMoneyCount"); }

    public static bool IsHaveWinForDoubleMoneyCount() { return GetDayCount("WinForDoubleMoneyCount") < GameConfig.WinForDoubleMoney; }
    public static void AddWinForDoubleMoneyCount() { AddDayCount("WinForDoubleMoneyCount"); }

    public static bool IsHaveForSignCount() { return GetDayCount("SignCount") < GameConfig.TheSginCountForMainMenu; }
    public static void AddForSignCountForMainMenuDialog() { AddDayCount("SignCount"); }
    #endregion

    #region 签到
    /// <summary>
    /// 累计签到天数，CheckInItem 直接读 "AllSignCount"
    /// </summary>
    public static void AddAllSignCount()
    {
        PlayerPrefs.SetInt("AllSignCount", PlayerPrefs.GetInt("AllSignCount", 0) + 1);
    }

    /// <summary>
    /// Called after every sign-in: a full week of 7 sign-ins moves "TheNumWeek" (read by
    /// CheckInDialog) on to the next block of days.
    /// </summary>
    public static void WeekNumIsAdd()
    {
        // This reads the total after AddAllSignCount has run, so call that first: a total of 6
        // becomes 7, 7 % 7 is 0 and TheNumWeek rises by one. Called first, this would still see 6.
        if (PlayerPrefs.GetInt("AllSignCount", 0) % 7 == 0)
        {
            PlayerPrefs.SetInt("TheNumWeek", PlayerPrefs.GetInt("TheNumWeek", 0) + 1);
        }
    }
    #endregion

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static int GetDayCount(string key)
    {
        // A count stamped with an earlier day reads as 0 without being cleared; yesterday's 2
        // stays stored until the next AddDayCount overwrites it.
        return PlayerPrefs.GetInt(key + "Day", 0) == UtilsTools.GetToday() ? PlayerPrefs.GetInt(key, 0) : 0;
    }

    private static void AddDayCount(string key)
    {
        // This adds onto GetDayCount rather than the raw stored value, so the first count on a new
        // day writes 1, not yesterday's count plus one. The day stamp is refreshed next.
        PlayerPrefs.SetInt(key, GetDayCount(key) + 1);
        PlayerPrefs.SetInt(key + "Day", UtilsTools.GetToday());
    }
}
