/*
 * Plays the tutorial through the host's console. Each scenario is one start of the game inside
 * Isolated.Run, so a later start sees the save left by an earlier one. Tap waits until a control
 * is offered on screen before clicking it, and returns that offering screen so a test can check
 * the text shown with the control. WaitingAfter skips ahead by finishing a stage directly and
 * entering task 1-1, which lets a test begin at a later stage without replaying the earlier ones.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The tutorial a new driver is led through, and the game steps that move it on.</summary>
public class GuideTests
{
    const string G = "GuidePanel/";
    const string NEXT = "PlotPanel/BtnNext";
    const string OK = "GuideExplainPanel/Window/ExplainInfo/BtnOk";
    const string LOCKED = "Finish the guide first";
    /// <summary>
    /// Enter button of the first normal task row, used to open task 1-1 from the menu.
    /// </summary>
    const string TASK = "MainMenuPanel/TaskPanel/Viewport/Content/TackNormalItem#1/TackSpot/TackBottom/BtnEnterTask";

    /// <summary>
    /// Taps each control as a player who reads first: waits until the screen offers it, then taps.
    /// Returns the screen that offered the last one.
    /// </summary>
    static string Tap(GameHost host, params string[] paths)
    {
        string offered = null;
        foreach (string path in paths)
        {
            // The 70 ticks let the previous tap take effect, so the wait below reads the screen
            // that tap produced.
            host.Tick(70);
            // Offered controls follow "  > " on the screen, separated by two spaces. Requiring two
            // spaces or a line end after the path keeps a longer path that starts with it from
            // matching. After 900 ticks the click is made anyway.
            for (int i = 0; i < 900 && !Regex.IsMatch(offered = host.Screen(), @"  > (.*  )?" + Regex.Escape(path) + @"(  |\n)"); i++) host.Tick(1);
            string screen = host.Run("click " + path);
            Assert.False(screen.StartsWith("no such object") || screen.StartsWith("not reached"), path + "\n" + screen);
        }
        return offered;
    }

    /// <summary>Starts the game with the tutorial done, sets the guide waiting as at the end of a stage, and starts task 1-1.</summary>
    static GameHost WaitingAfter(GuideStage stage)
    {
        GameHost host = Isolated.StartGame();
        PlayerPrefsTools.SetIsCompleteGuide(true);
        host.Run("click StartPanel/BtnStart");
        // Reports the stage as done, as the game would, so the guide now waits for the step after
        // it.
        BaseSinglton<GuideManager>.Instance.OnGuideDone(stage);
        Tap(host, "ControlDialog/BtnMenu", TASK, "NormalPickPatientTaskInfoPanel/Window/BtnStart");
        host.Run("tick 90");
        return host;
    }

    [Fact]
    public void ANewDriverFollowsTheGuideThroughItsNineStagesToFreeDrivingAndARestartStartsWithoutIt()
    {
        Isolated.Run(() =>
        {
            GameHost host = Isolated.StartGame();
            host.Run("click StartPanel/BtnStart");
            Assert.Contains("Welcome, new driver!", Tap(host, NEXT));
            Tap(host, NEXT, G + "GuideOpenMainmenu/BtnMainmenu");
            Assert.Contains("Here is your first task", Tap(host, NEXT));
            Tap(host, G + "GuideOpenEnterTask/Step1/Viewport/Content/BtnChoooseTask");
            // The shown step covers the task's own Start: only the control it highlights takes a tap.
            host.Run("tick 40");
            Assert.StartsWith("not reached", host.Run("click NormalPickPatientTaskInfoPanel/Window/BtnStart"));
            Tap(host, G + "GuideOpenEnterTask/Step2/BtnEnterTask");
            Assert.Contains("Safety first", Tap(host, NEXT));
            Tap(host, G + "GuideBeltUp/BtnSafety");
            Assert.Contains("Shift to D", Tap(host, NEXT));
            Tap(host, OK, G + "GuideSelectGearToD/GearSelect/GearD");
            string screen = host.Run("click ControlDialog/BtnPause");
            // While the guide runs, the pause button only shows the lock message.
            Assert.Contains(LOCKED, screen);
            Assert.DoesNotContain("PausePanel", screen);

            DriveTo(host, "Patient");
            Tap(host, NEXT, OK, OK, "MedicalPanel/BthPause");
            Assert.Contains(LOCKED, host.Screen());
            Treat(host);
            Tap(host, NEXT);
            DriveTo(host, "Hospital");
            Tap(host, "NormalPickPatientSettlePanel/Window/BtnConfirm", NEXT, NEXT);
            Tap(host, G + "GuideGoGarage/Step1/BtnMainmenu", G + "GuideGoGarage/Step2/BtnGarage");
            Assert.Contains("Upgrades make your ambulance", Tap(host, NEXT));
            Tap(host, NEXT, OK, OK);
            Assert.Contains("Drive freely", Tap(host, NEXT));
            Assert.DoesNotContain("[GuidePanel]", host.Run("tick 60"));
            // This completion flag is what the second start below reads.
            Assert.True(PlayerPrefsTools.IsCompleteGuide);
            Assert.Empty(Engine.Errors);
            // The pause works again in the next task.
            Tap(host, "ControlDialog/BtnMenu", TASK, "NormalPickPatientTaskInfoPanel/Window/BtnStart", "ControlDialog/BtnPause");
            Assert.Contains("[NormalPickPatientPausePanel]", host.Screen());
        }, () =>
        {
            // A new start on the same save: the flag kept from the first start leaves out the
            // guide and story panels.
            GameHost host = Isolated.StartGame();
            host.Run("click StartPanel/BtnStart");
            string screen = host.Run("tick 150");
            Assert.DoesNotContain("[GuidePanel]", screen);
            Assert.DoesNotContain("[PlotPanel]", screen);
        });
    }

    [Fact]
    public void ThePatientReachedInTheGuideIsTreatedOnlyAfterTheExplanationAndThenTheGuideSendsTheDriverBack()
    {
        Isolated.Run(() =>
        {
            GameHost host = WaitingAfter(GuideStage.GuideSelectGearToD);
            DriveTo(host, "Patient");
            Assert.Contains("The patient needs first aid", Tap(host, NEXT));
            // The returned screen is the one offering the second OK, so the treatment panel must
            // still be closed while the explanation shows.
            Assert.DoesNotContain("[MedicalPanel]", Tap(host, OK, OK));
            Treat(host);
            Assert.Contains("Now take the patient back to the hospital", Tap(host, NEXT));
        });
    }

    [Fact]
    public void LeavingTheResultsWhileTheGuideWaitsLeadsToTheGarageStage()
    {
        Isolated.Run(() =>
        {
            GameHost host = WaitingAfter(GuideStage.GuideBackHospital);
            // Ends the mission directly instead of driving back, and the results are then closed
            // rather than confirmed.
            MissionManager.Instance.CurMission.FinishMission();
            Tap(host, "NormalPickPatientSettlePanel/Window/BtnClose");
            Assert.Contains("You earned your first pay", Tap(host, NEXT));
            Tap(host, NEXT, G + "GuideGoGarage/Step1/BtnMainmenu");
        });
    }
}
