/*
 * Drives the main menu through the host console, with one game start per scenario via Isolated.Run
 * and coins given by Play.Drive. The local Tap clicks through Play.Do and then ticks 60 frames. So
 * every click must reach its object, engine errors fail the test at once, and the returned screen
 * is the one after the last tap. State is checked partly on screen and partly through the save
 * singletons and scene objects found by path. Daily limits are reset by NewDay, which backdates a
 * counter's stored day, followed by Reopen, which hides and shows a dialog. Scenarios that check
 * what a restart kept rely on the shared save folder.
 */
using System;
using CitySimulation;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The main menu opened from the driving screen: tasks, garage, settings, shop and rewards.
/// </summary>
public class MainMenuTests
{
    const string TASKS = "MainMenuPanel/TaskPanel/Viewport/Content/";
    const string GARAGE = "MainMenuPanel/GaragePanel/";
    const string BAR = "MainMenuPanel/MenuBar/";
    const string SET = "SettingWindowPanel/Window/";

    /// <summary>
    /// Starts driving with the given coins and opens the menu.
    /// </summary>
    static GameHost Menu(int money)
    {
        GameHost host = Drive(money);
        Tap(host, "ControlDialog/BtnMenu");
        return host;
    }

    /// <summary>Taps each object in turn and lets its animations run.</summary>
    static string Tap(GameHost host, params string[] paths)
    {
        string screen = null;
        // Unlike the guide tests' Tap, nothing waits for the control to be offered, and the screen
        // is taken after the last tap and its 60 ticks.
        foreach (string path in paths) screen = Do(host, "click " + path, "tick 60");
        return screen;
    }

    /// <summary>
    /// Read from the save data, not from the screen.
    /// </summary>
    static int Money { get { return SaveDataManager.Instance.Money; } }

    static bool Active(string path)
    {
        GameObject go = GameHost.FindPath(path);
        // False both for a path that finds nothing and for an object hidden by itself or by any
        // parent.
        return go != null && go.activeInHierarchy;
    }

    static string Text(string path)
    {
        // The path must exist and hold a Text component; there is no fallback.
        return GameHost.FindPath(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>Moves a daily counter's day back to yesterday, as a new day finds it.</summary>
    static void NewDay(string counter)
    {
        // Stores yesterday as an eight-digit yyyyMMdd number under the counter's name plus "Day",
        // so the counter's day no longer matches today.
        PlayerPrefs.SetInt(counter + "Day", int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd")));
    }

    static void Reopen<T>(GameHost host) where T : BaseDialog<T>, new()
    {
        // Hiding first makes the next Show a new opening after the state change; the tick lets the
        // screen show it.
        BaseDialog<T>.Instance.Hide();
        BaseDialog<T>.Instance.Show(true);
        host.Run("tick 1");
    }

    [Fact]
    public void TheMenuOpensFromDrivingWithMoneyAndDurabilityAndItsBackButtonReturnsToDriving()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive(1234);
            BaseSinglton<VehicleManager>.Instance.CurVehicleImpact.AddDurableByPercent(-0.25f);
            string screen = Tap(host, "ControlDialog/BtnMenu");
            // Taking 0.25 off full durability shows as 75.0%, followed by the 1234 coins given at
            // the start.
            Assert.StartsWith("[MainMenuPanel]\n  Durability 75.0%\n  1234", screen);
            // The driving camera is off while the menu is open, and the back button turns it on
            // again.
            Assert.False(BaseSinglton<CameraManager>.Instance.CameraFollowDrive.GetComponentInChildren<Camera>().enabled);

            screen = Tap(host, BAR + "BtnBack");
            Assert.StartsWith("[ControlDialog]", screen);
            Assert.DoesNotContain("MainMenuPanel", screen);
            Assert.True(BaseSinglton<CameraManager>.Instance.CameraFollowDrive.GetComponentInChildren<Camera>().enabled);
        });
    }

    [Fact]
    public void EachTaskShowsItsStateAndAnUnlockedOneOpensItsInfo()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive(0);
            // Settles tasks 1001 and 1002 straight through the save data without playing them; the
            // rows checked below show the result.
            SaveDataManager.Instance.EnterTask(1001);
            SaveDataManager.Instance.NromalTaskFinishSettle(1001, 50);
            SaveDataManager.Instance.NromalTaskFinishSettle(1002, 80);
            Tap(host, "ControlDialog/BtnMenu");

            // 1-1 finished, 1-2 paid once of its three tries today, 1-3 unlocked, 1-4 locked, E-2 for coins.
            string spot = "/TackSpot/TackBottom/";
            Assert.True(Active(TASKS + "TackNormalItem#1" + spot + "FinishTips"));
            Transform limits = GameHost.FindPath(TASKS + "TackNormalItem#2/TackSpot/StateSpot/AwardLimitContent").transform;
            Assert.Equal(3, limits.childCount);
            Assert.True(limits.GetChild(0).Find("ImgAwardOn").gameObject.activeSelf);
            Assert.False(limits.GetChild(1).Find("ImgAwardOn").gameObject.activeSelf);
            // Unlocking 1002 afterwards leaves the row's three reward slots as they were built.
            SaveDataManager.Instance.UnlockTask(1002);
            Assert.Equal(3, limits.childCount);
            Assert.True(Active(TASKS + "TackNormalItem#3" + spot + "StateLight"));
            // UnlockTips stays hidden on this locked row; on an unlocked row it shows, as checked
            // after the coin purchase below.
            Assert.False(Active(TASKS + "TackNormalItem#4" + spot + "UnlockTips"));
            Assert.True(Active(TASKS + "TackEndlessItem#2" + spot + "ImgSignal"));

            // A locked row opens no info dialog.
            Assert.DoesNotContain("TaskInfoPanel", Tap(host, TASKS + "TackNormalItem#4" + spot + "BtnEnterTask"));
            string screen = Tap(host, TASKS + "TackNormalItem#3" + spot + "BtnEnterTask");
            Assert.StartsWith("[NormalPickPatientTaskInfoPanel]", screen);
            Assert.Contains("Double Trouble", screen);
        });
    }

    [Fact]
    public void ATaskIsUnlockedWithCoinsOnlyWhenThereAreEnough()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(499);
            string item = TASKS + "TackEndlessItem#2/TackSpot/TackBottom/";
            // With 499 coins the purchase goes straight to the no-money panel and spends nothing.
            Assert.StartsWith("[NoMoneyYipsPanel]", Tap(host, item + "BtnEnterTask", "EndlessPickPatientTaskInfoPanel/Window/BtnBuy"));
            Assert.Equal(499, Money);
            Assert.False(SaveDataManager.Instance.GetTaskInfo(1006).IsUnlock);

            SaveDataManager.Instance.AddMoney(101);
            // 101 more coins make 600; 100 are left after confirming, so task 1006 cost 500.
            string screen = Tap(host, "NoMoneyYipsPanel/Window/BtnClose", item + "BtnEnterTask", "EndlessPickPatientTaskInfoPanel/Window/BtnBuy", "MakeSurePanel/Window/BtnYes");
            Assert.Equal(100, Money);
            Assert.True(SaveDataManager.Instance.GetTaskInfo(1006).IsUnlock);
            Assert.Contains("EndlessPickPatientTaskInfoPanel/Window/BtnStart", screen);
            Assert.True(Active(item + "UnlockTips"));

            // A normal task whose row allowed it would be unlocked from its info dialog the same way.
            TaskInfo locked = SaveDataManager.Instance.GetTaskInfo(1004);
            // Allows the coin unlock on this row at 100, exactly the coins left, so the balance
            // ends at 0.
            locked.Content.CanInitiativeUnlock = true;
            locked.Content.InitiativeUnlockParam = 100;
            Tap(host, "EndlessPickPatientTaskInfoPanel/Window/BtnClose");
            NormalPickPatientTaskInfoDialog.Instance.ShowByAnim(locked);
            screen = Tap(host, "NormalPickPatientTaskInfoPanel/Window/BtnUnlock", "MakeSurePanel/Window/BtnYes");
            Assert.Equal(0, Money);
            Assert.True(locked.IsUnlock);
            Assert.Contains("NormalPickPatientTaskInfoPanel/Window/BtnStart", screen);
        });
    }

    [Fact]
    public void AnUpgradeTakesItsCostAndRaisesTheLevelOrShowsNoMoney()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(250);
            string screen = Tap(host, BAR + "BtnGarage", GARAGE + "BtnUpgradePower");
            Assert.StartsWith("[UpgradeMakeSurePanel]", screen);
            Assert.Contains("Next level +10", screen);
            Assert.Equal("200", Text("UpgradeMakeSurePanel/Window/InfoPrice/TxtValue"));
            // From 250 coins the first power level costs 200, leaving 50; the garage then shows
            // the value 60 with the first of five pips lit.
            Tap(host, "UpgradeMakeSurePanel/Window/BtnUpgrade");
            Assert.Equal(50, Money);
            Assert.Equal(1, SaveDataManager.Instance.GetVehicleInfo(1001).PowerLv);
            Assert.Equal("60", Text(GARAGE + "BtnUpgradePower/TxtValue"));
            Transform pips = GameHost.FindPath(GARAGE + "BtnUpgradePower/LevelLatticeList").transform;
            Assert.Equal(5, pips.childCount);
            Assert.True(pips.GetChild(0).Find("ImgLight").gameObject.activeSelf);
            Assert.False(pips.GetChild(1).Find("ImgLight").gameObject.activeSelf);

            // 50 coins do not cover the next level, so the level and the coins stay as they were.
            Assert.StartsWith("[NoMoneyYipsPanel]", Tap(host, GARAGE + "BtnUpgradePower", "UpgradeMakeSurePanel/Window/BtnUpgrade"));
            Assert.Equal(50, Money);
            Assert.Equal(1, SaveDataManager.Instance.GetVehicleInfo(1001).PowerLv);
        });
    }

    [Fact]
    public void EachUpgradeLevelCostsItsOwnPriceUpToTheMaximumLevel()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(10000);
            Tap(host, BAR + "BtnGarage");
            // Five levels at rising prices total 3000, leaving 7000 of the 10000.
            int[] costs = { 200, 400, 600, 800, 1000 };
            foreach (int cost in costs)
            {
                int before = Money;
                Tap(host, GARAGE + "BtnUpgradeDurable", "UpgradeMakeSurePanel/Window/BtnUpgrade");
                Assert.Equal(cost, before - Money);
            }
            Assert.Equal(5, SaveDataManager.Instance.GetVehicleInfo(1001).DurableLv);
            Assert.Equal("100", Text(GARAGE + "BtnUpgradeDurable/TxtValue"));
            // At level 5, the last, tapping the upgrade no longer opens the confirm dialog.
            Assert.DoesNotContain("UpgradeMakeSurePanel", Tap(host, GARAGE + "BtnUpgradeDurable"));
            Assert.Equal(7000, Money);
        });
    }

    [Fact]
    public void AVehicleIsBoughtForItsPriceAndDrivenWhileACheckInVehicleCannotBeBought()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(3000);
            // The second vehicle is unlocked by check-in, so it offers neither Buy nor Drive.
            string screen = Tap(host, BAR + "BtnGarage", GARAGE + "BtnNext");
            Assert.Contains("Check in for 3 days to unlock", screen);
            Assert.DoesNotContain(GARAGE + "BtnBuy", screen);
            Assert.DoesNotContain(GARAGE + "BtnDrive", screen);

            // The third vehicle costs exactly the 3000 given, leaving 0 after buying.
            screen = Tap(host, GARAGE + "BtnNext");
            Assert.Contains("Medic Truck\n  Buy 3000", screen);
            Tap(host, GARAGE + "BtnBuy");
            Assert.Equal(0, Money);
            Assert.StartsWith("[ControlDialog]", Tap(host, GARAGE + "BtnDrive"));
            Assert.Equal(1003, SaveDataManager.Instance.CurDriveVehicleId);
            Assert.Equal(1003, BaseSinglton<VehicleManager>.Instance.CurVehicleData.VehicleId);
            // Belt on, gear D and the gas held for 30 ticks must move the bought car.
            Do(host, "click ControlDialog/BtnSafety", "tick 30", "click ControlDialog/GearSelect/GearD", "down ControlDialog/BtnGas", "tick 30");
            Assert.True(BaseSinglton<VehicleManager>.Instance.CurrentCar.speed > 1f);
        });
    }

    [Fact]
    public void TheDrivenCarIsRepairedForItsCost()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive(500);
            BaseSinglton<VehicleManager>.Instance.CurVehicleImpact.AddDurableByPercent(-0.5f);
            // With half the durability gone, the repair is priced at 100.
            Assert.Contains("Repair 100", Tap(host, "ControlDialog/BtnMenu", BAR + "BtnGarage"));
            string screen = Tap(host, GARAGE + "BtnRepair");
            Assert.Equal(400, Money);
            Assert.Contains("Durability 100.0%", screen);
            // Once the car is repaired, the repair button is no longer offered.
            Assert.DoesNotContain(GARAGE + "BtnRepair", screen);
        });
    }

    [Fact]
    public void LanguageSteeringSoundAndTrafficAreSavedAcrossARestart()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(0);
            Tap(host, BAR + "BtnOption");
            // The window opens with BtnSave hidden; the changes below are saved with BtnSaveCenter
            // instead.
            Assert.False(Active(SET + "BtnSave"));
            // Mutes the music and picks Chinese and the third steering mode, which the second
            // start reads back as ButtonSteer.
            Tap(host, SET + "SettingMusic/BtnMusic", SET + "SettingLanguage/BtnCN", SET + "SettingControl/BtnControl3");
            string screen = Do(host, "slide " + SET + "SettingTrafficFlow/SliderTrafficFlow 0.9", "click " + SET + "BtnSaveCenter", "tick 30");
            Assert.Contains("救援", screen);
            // The third mode puts a left steering button on the driving screen.
            Assert.Contains("ControlDialog/ControlModeButton/BtnLeft", screen);
        }, () =>
        {
            // A new start on the same save: language, steering, mute and traffic must all come
            // back from it.
            GameHost host = Menu(0);
            Assert.Equal(LanguageType.Chinese, LanguageManager.Instance.CurLanguageType);
            Assert.Equal(ControlMode.ButtonSteer, SaveDataManager.Instance.CurControlMode);
            Assert.True(BaseSinglton<BgmSounds>.Instance.GetComponent<AudioSource>().mute);
            Assert.Equal(0.9f, PlayerPrefsTools.TrafficFlow);
            // The settings text now comes in Chinese.
            Assert.Contains("耐久 100.0%", Tap(host, BAR + "BtnOption"));

            // Choosing a toggle unticks the others of its group.
            string screen = Tap(host, SET + "SettingLanguage/BtnEN", SET + "SettingControl/BtnControl2", SET + "BtnSaveCenter");
            Assert.Equal(LanguageType.English, LanguageManager.Instance.CurLanguageType);
            Assert.Equal(ControlMode.LineSteer, SaveDataManager.Instance.CurControlMode);
            // The saved switch back to English shows at once.
            Assert.Contains("Rescue", screen);
        });
    }

    [Fact]
    public void ARedeemCodeAndAnUnpaidCoinPackGrantNothingAndTheShopVideoPaysOnce()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(0);
            Tap(host, BAR + "BtnOption", SET + "BtnExchangeCenter");
            // The redeem code gives nothing, so the coins stay at 0.
            Do(host, "type RedeemWindowPanel/Window/InputField GIFT2024");
            Tap(host, "RedeemWindowPanel/Window/BtnRedeem", "RedeemWindowPanel/Window/BtnClose", SET + "BtnClose");
            Assert.Equal(0, Money);

            string item = "RechargeWindowPanel/Window/RechargeItemList/RechargeItem#";
            Assert.Contains("1000 Coins", Tap(host, BAR + "InfoMoney/BtnAddMoney"));
            // Without PayNextPurchase set, the first pack fails and pays nothing.
            Assert.Contains("Purchase failed", Do(host, "click " + item + "1/BtnBuy"));
            Assert.Equal(0, Money);
            // Lets the next purchase succeed, so the second pack adds its 6000.
            AlneNorAdManager.PayNextPurchase = true;
            Tap(host, item + "2/BtnBuy");
            Assert.Equal(6000, Money);

            Assert.Contains("You got 100 coins!", Do(host, "click RechargeWindowPanel/_btnWatchVideo"));
            Assert.Equal(6100, Money);
            // After its one payment, the shop's video button is gone on reopening.
            Assert.DoesNotContain("_btnWatchVideo", Tap(host, "RechargeWindowPanel/Window/BtnClose", BAR + "InfoMoney/BtnAddMoney"));
        });
    }

    [Fact]
    public void TheMenuFreeCoinsWaitTenMinutesStopAfterThreeADayAndComeBackNextDay()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(0);
            for (int i = 1; i <= 3; i++)
            {
                Assert.DoesNotContain(BAR + "BtnFreeCoins", Do(host, "click " + BAR + "BtnFreeCoins"));
                Assert.Equal(100 * i, Money);
                // 590 seconds after the last claim, the button is still hidden.
                PlayerPrefs.SetInt("LastFreeGoldDay", MainMenuDialog.GetTimeNowTimeStamp() - 590);
                Assert.DoesNotContain(BAR + "BtnFreeCoins", Do(host, "tick 1"));
                // At 600 seconds, ten minutes, the button returns, except after the third claim of
                // the day.
                PlayerPrefs.SetInt("LastFreeGoldDay", MainMenuDialog.GetTimeNowTimeStamp() - 600);
                Assert.Equal(i < 3, Do(host, "tick 1").Contains(BAR + "BtnFreeCoins"));
            }
            // Backdates the daily count's day so the second start sees a new day.
            NewDay("MainMenuFreeMoneyCount");
        }, () =>
        {
            // After the restart, the free coins are offered again.
            Assert.Contains(BAR + "BtnFreeCoins", Menu(0).Screen());
        });
    }

    [Fact]
    public void TheNoMoneyVideoPaysTwoHundredTwiceADay()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(0);
            for (int i = 1; i <= 2; i++)
            {
                BaseDialog<NoMoneyTipsDialog>.Instance.Show(true);
                // Each video pays 200: 200 after the first and 400 after the second.
                Tap(host, "NoMoneyYipsPanel/Window/BtnVideo");
                Assert.Equal(200 * i, Money);
            }
            // A third showing offers no video.
            Reopen<NoMoneyTipsDialog>(host);
            Assert.DoesNotContain("NoMoneyYipsPanel/Window/BtnVideo", host.Screen());
            // With the count's day moved back, the video is offered again.
            NewDay("FreeMoneyCount");
            Reopen<NoMoneyTipsDialog>(host);
            Assert.Contains("NoMoneyYipsPanel/Window/BtnVideo", host.Screen());
        });
    }

    [Fact]
    public void CheckInPaysOneDayADayGivesVehiclesAndRollsOverToTheNextWeek()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(0);
            // The menu hides its check-in button on every show, so the dialog is opened directly.
            Assert.False(Active(BAR + "CheckInButton"));
            BaseDialog<CheckInDialog>.Instance.Show(true);
            string list = "Check-InWindowPanel/Window/Check-InItemList/CheckInItem#";
            // Day 1 pays 100 and marks its row complete; day 2 can't be claimed on the same day.
            Tap(host, list + "1/BtnGet");
            Assert.Equal(100, Money);
            Assert.True(Active(list + "1/BtnComplete"));
            Assert.False(Active(list + "2/BtnGet"));

            for (int day = 2; day <= 3; day++)
            {
                // Each backdated day lets the next row be claimed; days 2 and 3 add 110 together,
                // and vehicle 1002 is owned afterwards.
                NewDay("SignCount");
                Reopen<CheckInDialog>(host);
                Tap(host, list + day + "/BtnGet");
            }
            Assert.Equal(210, Money);
            Assert.True(SaveDataManager.Instance.GetVehicleInfo(1002).IsOwn);

            // Day 4 by the double-coins video: 2 x 130.
            NewDay("SignCount");
            Reopen<CheckInDialog>(host);
            Tap(host, "Check-InWindowPanel/Window/BtnVideo");
            Assert.Equal(470, Money);

            // The seventh day gives the Swift Responder and moves the list on to days 8 to 14.
            PlayerPrefs.SetInt("AllSignCount", 6);
            NewDay("SignCount");
            Reopen<CheckInDialog>(host);
            Tap(host, list + "7/BtnGet");
            Assert.True(SaveDataManager.Instance.GetVehicleInfo(1004).IsOwn);
            Reopen<CheckInDialog>(host);
            Assert.Contains("Day 8", host.Screen());
            Assert.DoesNotContain("Day 7", host.Screen());
        });
    }

    [Fact]
    public void TheRatingPromptFollowsAWinAndPaysItsAwardOnce()
    {
        Isolated.Run(() =>
        {
            GameHost host = Menu(0);
            // With no win recorded, leaving the menu shows no rating prompt.
            Assert.DoesNotContain("EvaluationWindowPanel", Tap(host, BAR + "BtnBack"));
            PlayerData.Instance.AddWinCount();
            // After one win, leaving the menu opens the prompt.
            Assert.StartsWith("[EvaluationWindowPanel]", Tap(host, "ControlDialog/BtnMenu", BAR + "BtnBack"));
            Tap(host, "EvaluationWindowPanel/Window/BtnEvaluate");
            Assert.Equal(GameConfig.EVALUTION_AWARD_MONEY, Money);
            // Once the award is paid, the prompt is not shown again.
            Assert.DoesNotContain("EvaluationWindowPanel", Tap(host, "ControlDialog/BtnMenu", BAR + "BtnBack"));
        });
    }
}
