/*
 * Checks what a start of the game does before any input, and which language a first and a later
 * start choose. The two language scenarios share one save folder.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchLoadsTheCityAndSchedulesTheTwoDailyReminders()
    {
        Isolated.Run(() =>
        {
            GameHost host = Isolated.StartGame();

            Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.Contains(Engine.Roots, go => go.name == "City");
            string[] reminders = AndroidJavaObject.Calls.Where(c => c.Contains("ShowNotificationRepeated")).ToArray();
            Assert.Equal(2, reminders.Length);
            // Each repeating call ends with 86400, the seconds in a day; the two calls differ only
            // in the 12, 20 and 19, 50 before it.
            Assert.Contains(", 12, 20, 0, 86400)", reminders[0]);
            Assert.Contains(", 19, 50, 0, 86400)", reminders[1]);
            Assert.StartsWith("[StartPanel]\n  Start\n  > StartPanel/BtnStart", host.Screen());
        });
    }

    [Fact]
    public void TheSystemLanguageIsTakenOnTheFirstLaunchOnly()
    {
        Isolated.Run(() =>
        {
            System.Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "ChineseSimplified");
            Isolated.StartGame();
            Assert.Equal(LanguageType.Chinese, LanguageManager.Instance.CurLanguageType);
            LanguageManager.Instance.ChangeLanguageType(LanguageType.English);
        }, () =>
        {
            Isolated.StartGame();
            // The variable still says ChineseSimplified here, so English can only come from the
            // choice saved by the first start.
            Assert.Equal(LanguageType.English, LanguageManager.Instance.CurLanguageType);
        });
    }
}
