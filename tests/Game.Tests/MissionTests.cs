/*
 * Tests the patient-pickup missions by driving a GameHost through text commands and checking the
 * screen text it returns. Each test runs inside Isolated.Run and starts from Drive or
 * Isolated.StartGame. Tests mostly act through clicks and ticks, but some call MissionManager,
 * SaveDataManager or the mini-game directly to reach a state without driving there. Enter and
 * Finish wrap the usual start of a task and its quick completion. Timings are read back with
 * Number and the CLOCK pattern.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Pick-patient missions, normal and endless: driving, the treatment mini-game, results and pay.</summary>
public class MissionTests
{
    /// <summary>
    /// Captures the digits and dots just before an "s" at the end of a screen line. Number uses it
    /// to read the mission clock, so "117.5s\n" gives 117.5.
    /// </summary>
    const string CLOCK = @"([\d.]+)s\n";

    /// <summary>Starts a task from the task list.</summary>
    static void Enter(GameHost host, string item, string infoPanel)
    {
        // Opens the menu, enters the task named by item, and presses Start on its info panel. The
        // ticks between the clicks give each panel frames to appear before the next click targets
        // it.
        Do(host, "click ControlDialog/BtnMenu", "tick 30", "click MainMenuPanel/TaskPanel/Viewport/Content/" + item + "/TackSpot/TackBottom/BtnEnterTask",
            "tick 30", "click " + infoPanel + "/Window/BtnStart", "tick 60");
    }

    /// <summary>Runs a task's mission to its end, as the last delivery does, and returns the results.</summary>
    static string Finish(GameHost host, int taskId)
    {
        // Skips the drive and the treatment: the mission ends at once through FinishMission. The
        // following 30 ticks let the results panel build before its text is returned.
        MissionManager.Instance.EnterMission(taskId);
        host.Tick(60);
        MissionManager.Instance.CurMission.FinishMission();
        return Do(host, "tick 30");
    }

    [Fact]
    public void ANormalTaskIsDrivenTreatedAndPaidTwiceOverByTheVideo()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive();
            Enter(host, "TackNormalItem#1", "NormalPickPatientTaskInfoPanel");
            Assert.Contains("Fasten your seat belt", host.Screen());
            // The safety-belt prompt must be dismissed with BtnSafety before the mission goes on.
            Assert.DoesNotContain("Fasten your seat belt", Do(host, "click ControlDialog/BtnSafety", "tick 90"));

            DriveTo(host, "Patient");
            Assert.Contains("Good!", Treat(host));
            Assert.Contains("Take the patient to the hospital", host.Screen());
            string results = DriveTo(host, "Hospital");
            Assert.Contains("Task Complete!\n  Morning Call\n  Best Time\n", results);
            Assert.Contains("New Record!\n  Coins\n  x200\n", results);
            Assert.Matches(@"Time: 0m \d+s", results);
            // The first completion of this task pays 200 coins.
            Assert.Equal(200, SaveDataManager.Instance.Money);

            // The video button pays the reward twice more: 200 + 2 × 200 = 600. It then returns to
            // free driving with no patient marker.
            string free = Do(host, "click NormalPickPatientSettlePanel/Window/BtnVideo", "tick 60");
            Assert.Equal(600, SaveDataManager.Instance.Money);
            Assert.Contains("ControlDialog/BtnMenu", free);
            Assert.DoesNotContain("Patient (", free);
        });
    }

    [Fact]
    public void ANormalTaskOutOfTimeFailsAndIsTriedAgainFromTheStart()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive();
            Enter(host, "TackNormalItem#1", "NormalPickPatientTaskInfoPanel");
            // 3600 ticks are enough to run the clock out, and the failed panel shows "None" under
            // Best Time.
            string failed = Do(host, "tick 3600");
            Assert.Contains("[NormalPickPatientFailedPanel]\n  Task Failed\n  Morning Call\n  Best Time\n  None\n  Time ran out!", failed);

            string again = Do(host, "click NormalPickPatientFailedPanel/Window/BtnRestart", "tick 60");
            Assert.DoesNotContain("Task Failed", again);
            // After a restart the clock is back near full, between 118 and 120 seconds once 60
            // ticks have passed.
            Assert.InRange(Number(again, CLOCK), 118f, 120f);

            // A restart tapped while the pause window is still coming in restarts too.
            again = Do(host, "click ControlDialog/BtnPause", "click NormalPickPatientPausePanel/Window/BtnRestart", "click MakeSurePanel/Window/BtnYes", "tick 90");
            Assert.DoesNotContain("[LoadingPanel]", again);
            Assert.InRange(Number(again, CLOCK), 118f, 120f);

            // Aims cleared and set anew, as a mission start does, within the second after one was met.
            Do(host, "click ControlDialog/BtnSafety");
            TaskAimManager.Instance.ClearAllTaskAim();
            TaskAimManager.Instance.CreateTaskAim("Aim one");
            TaskAimManager.Instance.CreateTaskAim("Aim two");
            // Both new aims must appear even though the aims were cleared and recreated in the
            // same frame as the safety click.
            Assert.Contains("Aim one\n  Aim two", Do(host, "tick 90"));
            // Checks the patient marker from the restart screen taken above, not from the aims
            // screen.
            Assert.Contains("Patient (-40, 253)", again);
            // A failed and restarted task counts as unfinished and pays nothing.
            Assert.False(SaveDataManager.Instance.GetTaskInfo(1001).HaveFinish);
            Assert.Equal(0, SaveDataManager.Instance.Money);
        });
    }

    [Fact]
    public void APauseInTheTreatmentHoldsClockAndDialAndGivingUpReturnsToFreeDriving()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive();
            Enter(host, "TackNormalItem#1", "NormalPickPatientTaskInfoPanel");
            DriveTo(host, "Patient");
            // Waits until the treatment dial's pointer shows, so the pause lands inside the
            // mini-game.
            Until(host, @"pointer \d");
            string paused = Do(host, "click MedicalPanel/BthPause", "tick 30");
            Assert.StartsWith("[NormalPickPatientPausePanel]\n  Paused\n  Morning Call", paused);
            string still = Do(host, "tick 300");
            // Neither the pointer line nor the clock moves during 300 paused ticks.
            Assert.Equal(Regex.Match(paused, "pointer.*").Value, Regex.Match(still, "pointer.*").Value);
            Assert.Equal(Number(paused, CLOCK), Number(still, CLOCK));

            // Declining a restart leaves the game paused again.
            float declined = Number(Do(host, "click NormalPickPatientPausePanel/Window/BtnRestart", "tick 30", "click MakeSurePanel/Window/BtnNo", "tick 60"), CLOCK);
            string held = Do(host, "tick 300");
            Assert.StartsWith("[NormalPickPatientPausePanel]", held);
            Assert.Equal(declined, Number(held, CLOCK));

            Assert.Contains("[MakeSurePanel]", Do(host, "click NormalPickPatientPausePanel/Window/BtnRenounce", "tick 30"));
            string free = Do(host, "click MakeSurePanel/Window/BtnYes", "tick 30");
            // Giving up clears the current mission, closes the treatment panel and restores
            // Time.timeScale to 1.
            Assert.Null(MissionManager.Instance.CurMission);
            Assert.Contains("ControlDialog/BtnMenu", free);
            Assert.DoesNotContain("Paused", free);
            Assert.DoesNotContain("[MedicalPanel]", free);
            Assert.Equal(1f, Time.timeScale);
        });
    }

    [Fact]
    public void AnEndlessTaskScoresEachDeliveryAndATimePickupAddsAMinute()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive();
            // The endless task is unlocked here because a fresh save starts with it locked.
            SaveDataManager.Instance.UnlockTask(1005);
            Enter(host, "TackEndlessItem#1", "EndlessPickPatientTaskInfoPanel");
            // Choosing No on the renounce prompt must leave the game paused with the clock held.
            float declined = Number(Do(host, "click ControlDialog/BtnPause", "tick 60", "click EndlessPickPatientPausePanel/Window/BtnRenounce", "tick 30", "click MakeSurePanel/Window/BtnNo", "tick 60"), CLOCK);
            string held = Do(host, "tick 300");
            Assert.StartsWith("[EndlessPickPatientPausePanel]", held);
            Assert.Equal(declined, Number(held, CLOCK));
            Do(host, "click EndlessPickPatientPausePanel/Window/BtnClose", "tick 60");
            // Each delivery adds 10 to the score, so the two laps expect 10 and then 20.
            for (int score = 10; score <= 20; score += 10)
            {
                DriveTo(host, "Patient");
                Treat(host);
                float clock = Number(host.Screen(), CLOCK);
                string delivered = DriveTo(host, "Hospital");
                Assert.Contains("Score\n  " + score + "\n", delivered);
                // The clock read after a delivery must be 29 to 30 seconds above the reading taken
                // after treatment, which is the time each delivery adds.
                Assert.InRange(Number(delivered, CLOCK) - clock, 29f, 30f);
            }
            Until(host, @"pickup Time \(");
            float before = Number(host.Screen(), CLOCK);
            // Driving to the time pickup puts 59 to 60 seconds back on the clock.
            Assert.InRange(Number(DriveTo(host, "pickup Time"), CLOCK) - before, 59f, 60f);

            string results = Until(host, @"\[EndlessPickPatientSettlePanel\]");
            // A final score of 20 is a new best and pays 100 coins.
            Assert.Contains("Best Score\n  20\n  New Record!\n  Coins\n  x100\n", results);
            Assert.Contains("Score: 20", results);
            Assert.Equal(100, SaveDataManager.Instance.Money);

            // The coin effect played in the results window goes back to the effect pool once it has played.
            Do(host, "tick 30");
            // Takes the coin effect shown on the results panel, then checks after 150 more ticks
            // that it is no longer in use and is parented back under FxControlManager.
            FxObject coins = UnityEngine.Object.FindObjectsOfType<FxObject>().Single(f => f.ID == 2001001);
            Do(host, "tick 150");
            Assert.False(coins.IsInUse);
            Assert.Same(FxControlManager.Instance.transform, coins.transform.parent);
        });
    }

    [Fact]
    public void TheBestTimeAndTheBestScoreAreKeptAcrossRunsAndRestarts()
    {
        Isolated.Run(() =>
        {
            // The first run writes the records, and the second starts the game again to read them
            // back.
            Isolated.StartGame();
            // For the normal task the lower time is kept (50 over 70). For the endless task the
            // higher score is kept (20 over 10).
            SaveDataManager.Instance.NromalTaskFinishSettle(1002, 50);
            SaveDataManager.Instance.NromalTaskFinishSettle(1002, 70);
            SaveDataManager.Instance.EndlessPickPatientTaskFinishSettle(1005, 20);
            SaveDataManager.Instance.EndlessPickPatientTaskFinishSettle(1005, 10);
        }, () =>
        {
            Isolated.StartGame();
            Assert.Equal(50, SaveDataManager.Instance.GetTaskInfo(1002).Record);
            Assert.Equal(20, SaveDataManager.Instance.GetTaskInfo(1005).Record);
            // A tie is not a new best. A normal task needs a lower time and an endless task a
            // higher score.
            Assert.True(SaveDataManager.Instance.CheckRecordIsNewBest(1002, 49));
            Assert.False(SaveDataManager.Instance.CheckRecordIsNewBest(1002, 50));
            Assert.True(SaveDataManager.Instance.CheckRecordIsNewBest(1005, 21));
            Assert.False(SaveDataManager.Instance.CheckRecordIsNewBest(1005, 20));
        });
    }

    [Fact]
    public void ATaskPaysOnlyItsDailyTriesAndTheVideoIsOfferedFiveTimesADay()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive();
            for (int run = 1; run <= 6; run++)
            {
                string results = Finish(host, 1001);
                // The video is offered on runs 1 to 5 only, and each of those runs takes it.
                Assert.Equal(run <= 5, results.Contains("Window/BtnVideo"));
                Do(host, "click NormalPickPatientSettlePanel/Window/" + (run <= 5 ? "BtnVideo" : "BtnConfirm"), "tick 30");
            }
            // Six base rewards of 200 make 1200. Five videos of 2 × 200 add 2000, so the total is
            // 3200.
            Assert.Equal(6 * 200 + 5 * 2 * 200, SaveDataManager.Instance.Money);
            for (int run = 1; run <= 4; run++)
            {
                string results = Finish(host, 1002);
                // Task 1002 pays x300 on its first three runs, and the fourth shows "No more
                // rewards today", so 900 is added.
                Assert.Equal(run <= 3, results.Contains("x300"));
                Assert.Equal(run > 3, results.Contains("No more rewards today"));
                Do(host, "click NormalPickPatientSettlePanel/Window/BtnConfirm", "tick 30");
            }
            Assert.Equal(3200 + 3 * 300, SaveDataManager.Instance.Money);
        });
    }

    [Fact]
    public void TheNextEndlessPatientComesFromTheJobRowOfTheScore()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive();
            MissionManager.Instance.EnterMission(1005);
            host.Tick(60);
            EndlessPickPatientMission mission = (EndlessPickPatientMission)MissionManager.Instance.CurMission;
            // Each pair is a score and the job Id expected for it. Scores 0 to 29 give 2001, 30 to
            // 79 give 2002, and 80 and above give 2003. The pairs sit on both sides of each
            // boundary.
            int[][] rows = { new[] { 0, 2001 }, new[] { 29, 2001 }, new[] { 30, 2002 }, new[] { 79, 2002 }, new[] { 80, 2003 }, new[] { 900, 2003 } };
            foreach (int[] row in rows)
            {
                mission.Score = row[0];
                // Four deployments per score check that each new patient stands at a listed
                // position whose annulus range the job allows. The position must also differ from
                // the one before it.
                for (int i = 0; i < 4; i++)
                {
                    Vector3 last = mission.Job.CurPatinentPos;
                    mission.Job.DeployJob();
                    JobEndlessPickPatientContent job = mission.Job.CurEndlessPickPatientContent;
                    Assert.Equal(row[1], job.Id);
                    PatientPosContent pos = ContentManager.Instance.DicPatientPosContents.Values.Single(p => p.Pos == mission.Job.CurPatinentPos);
                    Assert.Contains(pos.AnnulusRange, job.PatientPosAnnulusRangeList);
                    Assert.NotEqual(last, pos.Pos);
                }
            }
        });
    }

    [Fact]
    public void TheTreatmentRisesAFifthOnAllHitsFallsAFifthOnAMissAndStopsAtFull()
    {
        Isolated.Run(() =>
        {
            GameHost host = Drive();
            int completed = 0;
            // The callback counts completions, so the loop ends once the treatment reaches full.
            MedicalMiniGameDialog.Instance.StartMiniGame(UtilsTools.FindMedicalMiniGameConfigContent(1002), () => completed++);
            MedicalMiniGame game = GameHost.FindPath("MedicalPanel/MiniGame").GetComponent<MedicalMiniGame>();
            float high = 0;
            int round = 0;
            for (; completed == 0; round++)
            {
                // Waits up to 900 frames for the next round to start and records the highest
                // progress seen.
                for (int f = 0; f < 900 && !game.IsStart && completed == 0; f++) { host.Tick(1); if (game.IsOpenthreatment) high = Math.Max(high, game.ThreatmentProc); }
                if (completed > 0) break;
                MedicalGameSpot[] spots = GameHost.FindPath("MedicalPanel/MiniGame/Spot").GetComponentsInChildren<MedicalGameSpot>(false).OrderBy(s => s.MinAngle).ToArray();
                foreach (MedicalGameSpot spot in spots)
                {
                    // Presses each spot only after the pointer has passed the spot's MinAngle by
                    // one degree.
                    for (int f = 0; f < 900 && game.PointerRightAngle < spot.MinAngle + 1; f++) host.Tick(1);
                    // The inequality flips the colour on round 0 only. That round presses the
                    // wrong button on every spot to force a miss, and later rounds press the
                    // matching colour.
                    bool yellow = (spot.CurSpotType == MedicalGameSpot.SpotType.Yellow) != (round == 0);
                    Do(host, "down MedicalPanel/Btn" + (yellow ? "Yellow" : "Blue"));
                }
                float before = game.ThreatmentProc;
                for (int f = 0; f < 900 && game.IsStart; f++) { before = game.ThreatmentProc; high = Math.Max(high, before); host.Tick(1); }
                string tips = GameHost.FindPath("MedicalPanel/MiniGame/TxtCorrect").GetComponent<UnityEngine.UI.Text>().text;
                if (round == 0)
                {
                    Assert.Equal("Miss!", tips);
                    // A miss lowers the progress by 0.2, with 0.01 of slack.
                    Assert.InRange(game.ThreatmentProc, before - 0.2f, before - 0.19f);
                }
                else
                {
                    Assert.Equal("Good!", tips);
                    // A good round raises the progress by 0.2, capped at 1: from 0.9 it stops at
                    // 1.
                    Assert.InRange(game.ThreatmentProc, Math.Min(1f, before + 0.2f), Math.Min(1f, before + 0.21f));
                }
                high = Math.Max(high, game.ThreatmentProc);
            }
            Assert.Equal(1, completed);
            // One missed round plus at least one good round means at least two rounds ran.
            Assert.True(round >= 2);
            Assert.Equal(1f, game.ThreatmentProc);
            host.Tick(60);
            Assert.DoesNotContain("[MedicalPanel]", host.Screen());
        });
    }
}
