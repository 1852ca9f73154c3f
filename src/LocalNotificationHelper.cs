/*
 * Schedules, cancels and clears Android local notifications by calling static methods of a native
 * plugin class through AndroidJavaObject. Each scheduling call reads the last id from the
 * PlayerPrefs key notifictionId, uses id + 1 for the new notification and saves it back. Ids
 * therefore count up from 1 until CancleAllNotification resets the counter to 0. Each method
 * creates its own plugin object and disposes it after the call.
 */
using UnityEngine;

public class LocalNotificationHelper
{
    /// <summary>
    /// 一天的秒
    /// </summary>
    public static int ONE_DAY_TOTAL_SECONDS = 86400;

	/// <summary>
	/// 通知栏最大可以推送的数量
	/// </summary>
	public static int MaxNotificationCount = 50;
    /// <summary>
	/// 使用本地通知
	/// </summary>
	public static void ShowNotificationDelay(string titile, string content, int delay)
    {

        AndroidJavaObject nativeNotificationObject = new AndroidJavaObject("com.WeldaTra.AndroidPlugin.NotificationHelper");
        if (nativeNotificationObject != null)
        {
            // GetInt returns 0 when the key is missing, so the first notification gets id 1.
            int id = PlayerPrefs.GetInt("notifictionId");
            id++;
            // The id is saved only after the native call, so the next notification gets the
            // following number.
            nativeNotificationObject.CallStatic("ShowNotificationOneTime", id, string.Empty, titile, content, delay);
            PlayerPrefs.SetInt("notifictionId", id);
            nativeNotificationObject.Dispose();
        }
    }
    /// <summary>
    /// 指定某一特定时间
    /// </summary>
    /// <param name="titile"></param>
    /// <param name="content"></param>
    /// <param name="time"></param>
    public static void ShowNotifictionInDaySpecialTime(string titile, string content, System.DateTime time)
    {

        // Here the id is read before the plugin object is created; the resulting numbering is the
        // same as in the other methods.
        int id = PlayerPrefs.GetInt("notifictionId");
        id++;

        AndroidJavaObject nativeNotificationObject = new AndroidJavaObject("com.WeldaTra.AndroidPlugin.NotificationHelper");
        if (nativeNotificationObject != null)
        {
            // The DateTime is passed as six separate integer fields, from year down to second.
            nativeNotificationObject.CallStatic("ShowNotificationSpecialTime", id, string.Empty, titile, content, time.Year, time.Month, time.Day,  time.Hour,time.Minute, time.Second);
            PlayerPrefs.SetInt("notifictionId", id);
            nativeNotificationObject.Dispose();
        }
    }

    /// <summary>
    /// 基于某一点固定 间隔周期一直触发通知
    /// </summary>
    /// <param name="titile"></param>
    /// <param name="content"></param>
    /// <param name="firstHour"></param>
    /// <param name="firstMinite"></param>
    /// <param name="firstSeconds"></param>
    /// <param name="intervalSeconds"></param>
    public static void ShowNotificationRepeated(string titile, string content, int firstHour, int firstMinite, int firstSeconds, int intervalSeconds)
    {
        AndroidJavaObject nativeNotificationObject = new AndroidJavaObject("com.WeldaTra.AndroidPlugin.NotificationHelper");
        if (nativeNotificationObject != null)
        {
            int id = PlayerPrefs.GetInt("notifictionId");
            id++;
            // The first trigger is given as hour, minute and second, and the repeat period is
            // given in seconds.
            nativeNotificationObject.CallStatic("ShowNotificationRepeated", id, string.Empty, titile, content, firstHour, firstMinite, firstSeconds, intervalSeconds);
            PlayerPrefs.SetInt("notifictionId", id);
            nativeNotificationObject.Dispose();
        }
    }
      
    /// <summary>
    /// 开启设置页面
    /// </summary>
    public static void SetNotificationOpenTips()
    {
        AndroidJavaObject nativeNotificationObject = new AndroidJavaObject("com.WeldaTra.AndroidPlugin.NotificationHelper");
        string tips = "通知栏没有打开，请去设置页面设置";
        if (nativeNotificationObject != null)
        {
            // The tips text is handed to the plugin together with the request to open the
            // notification settings page.
            nativeNotificationObject.CallStatic("OpenNotificationPanelSetting", tips);
            nativeNotificationObject.Dispose();
        }  
    }

    /// <summary>
    /// 清除android所有通知
    /// </summary>
    public static void ClearNotification()
    {
        AndroidJavaObject nativeNotificationObject = new AndroidJavaObject("com.WeldaTra.AndroidPlugin.NotificationHelper");
        if (nativeNotificationObject != null)
        {
            nativeNotificationObject.CallStatic("ClearNotification");
            nativeNotificationObject.Dispose();
        }
    }
    /// <summary>
    /// 取消所有创建的的通知
    /// </summary>
    public static void CancleAllNotification()
    {
        int currentID = PlayerPrefs.GetInt("notifictionId");
        // The upper bound is inclusive. Example: with a stored counter of 3, ids 0 through 53 are
        // cancelled, which is 54 calls, each creating its own plugin object.
        for (int i = 0; i <=  currentID + MaxNotificationCount; i++)
        {
            CancelSetNotification(i);
        }
        ClearNotification();
        // The counter is reset after clearing, so the next scheduled notification gets id 1 again.
        PlayerPrefs.SetInt("notifictionId", 0);
    }

    /// <summary>
    /// 取消指定的通知
	/// </summary>
	public static void CancelSetNotification(int id)
    {
        AndroidJavaObject nativeNotificationObject = new AndroidJavaObject("com.WeldaTra.AndroidPlugin.NotificationHelper");
        if (nativeNotificationObject != null)
        {
            nativeNotificationObject.CallStatic("CancelNotification", id);
            nativeNotificationObject.Dispose();
        }
    }
}
