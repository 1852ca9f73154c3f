/*
 * Plays the game through GameHost text commands such as "click path", "down path", "up path",
 * "tick n", "tilt x" and "place x z", then checks the screen text a command returns or the state
 * of the game's singletons. Helpers start the game and get into gear, pull numbers out of the
 * screen text with regular expressions through Play.Number, and step frames until a pickup
 * appears. Every test runs inside Isolated.Run; ticks are frames counted 30 to a second, so "tick
 * 60" is two seconds and 180 * 30 ticks are three minutes.
 */
using System.Globalization;
using System.Linq;
using CitySimulation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The start screen, free driving, street props, pickups, the rescue service and the maps.</summary>
public class DrivingTests
{
    /// <summary>Starts the game, taps Start and waits out the loading overlay.</summary>
    private static GameHost StartDriving()
    {
        GameHost host = Isolated.StartGame();
        host.Run("click StartPanel/BtnStart");
        host.Run("tick 60");
        return host;
    }

    /// <summary>Starts driving, fastens the belt and selects D.</summary>
    private static GameHost StartDrivingInD()
    {
        GameHost host = StartDriving();
        host.Run("click ControlDialog/BtnSafety");
        host.Run("click ControlDialog/GearSelect/GearD");
        return host;
    }

    /// <summary>Starts driving with the steering mode chosen, belted in D with the gas down, then steers for half a second.</summary>
    private static GameHost DriveInDSteering(ControlMode mode, string steer)
    {
        GameHost host = Isolated.StartGame();
        // The guide is marked complete and the steering mode set before Start is clicked, so the
        // driving screen opens with both already in effect.
        PlayerPrefsTools.SetIsCompleteGuide(true);
        SaveDataManager.Instance.SetControlMode(mode);
        // One second of gas gets the car moving before the steer command, which then acts for 15
        // ticks, half a second.
        Do(host, "click StartPanel/BtnStart", "tick 60", "click ControlDialog/BtnSafety", "click ControlDialog/GearSelect/GearD", "down ControlDialog/BtnGas", "tick 30", steer, "tick 15");
        return host;
    }

    /// <summary>The car's heading in degrees from where it set off: below 0 it has turned left.</summary>
    private static float Heading()
    {
        Vector3 forward = VehicleManager.Instance.CurVehicleController.transform.forward;
        // Atan2 of x over z measures the yaw from +z: forward (0, 0, 1) gives 0 and (-1, 0, 0)
        // gives -90, a left turn.
        return (float)System.Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Each reads one number from the screen text: "speed 24.5 km/h" gives 24.5, "car (-130.0,
    /// 100.0)" gives the second coordinate 100, and a line holding only "12.0%" gives 12.
    /// </summary>
    private static float Speed(string screen) { return Number(screen, @"speed (-?[\d.]+) km/h"); }
    private static float CarZ(string screen) { return Number(screen, @"car \(-?[\d.]+, (-?[\d.]+)\)"); }
    private static float Durable(string screen) { return Number(screen, @"\n  ([\d.]+)%\n"); }
    private static string Money() { return GameHost.FindPath("ControlDialog/InfoMoney/TxtValue").GetComponent<Text>().text; }
    private static float DurablePercent() { return VehicleManager.Instance.CurVehicleImpact.CurSurplusDruablePercent; }

    private static CollectProp[] Pickups(CollectPropType type)
    {
        return Object.FindObjectsOfType<CollectProp>().Where(p => p.Type == type).ToArray();
    }

    /// <summary>Runs frames until a pickup of the type is on the street and returns it.</summary>
    private static CollectProp WaitForPickup(GameHost host, CollectPropType type)
    {
        // At most 3600 frames, two minutes; if no pickup came, First throws and the test fails.
        for (int i = 0; i < 3600 && Pickups(type).Length == 0; i++) host.Tick(1);
        return Pickups(type).First();
    }

    [Fact]
    public void StartPassesTheLoadingOverlayToTheDrivingScreenWithTheGuideOnAFirstRun()
    {
        Isolated.Run(() =>
        {
            GameHost host = Isolated.StartGame();
            // Panels appear as "[Name]" followed by indented texts and "> path" lines for what can
            // be clicked.
            Assert.Contains("[StartPanel]\n  Start\n  > StartPanel/BtnStart\n", host.Screen());
            Assert.Contains("[LoadingPanel]", host.Run("click StartPanel/BtnStart"));
            string screen = host.Run("tick 60");
            Assert.DoesNotContain("[LoadingPanel]", screen);
            Assert.DoesNotContain("[StartPanel]", screen);
            Assert.Contains("ControlDialog/BtnGas", screen);
            Assert.Contains("[GuidePanel]", screen);
            Assert.Contains("Welcome, new driver!", screen);
            Assert.Empty(Engine.Errors);
        });
    }

    [Fact]
    public void TheGasDrivesTheCarTheBrakeStopsItAndPHoldsIt()
    {
        Isolated.Run(() =>
        {
            GameHost host = StartDrivingInD();
            host.Run("down ControlDialog/BtnGas");
            string screen = host.Run("tick 60");
            Assert.InRange(Speed(screen), 20f, 30f);
            // The speed also shows as a whole number above km/h on the dashboard, and it must fall
            // in the same range.
            Assert.InRange(Number(screen, @"\n  (\d+)\n  km/h"), 20f, 30f);
            Assert.True(CarZ(screen) > 225f);
            host.Run("up ControlDialog/BtnGas");
            host.Run("down ControlDialog/BtnBrake");
            screen = host.Run("tick 60");
            Assert.Equal(0f, Speed(screen));
            host.Run("up ControlDialog/BtnBrake");
            host.Run("click ControlDialog/GearSelect/GearP");
            host.Run("down ControlDialog/BtnGas");
            string held = host.Run("tick 60");
            Assert.Contains("speed 0.0 km/h gear P", held);
            // In P the gas must not move the car: its z stays where the brake stopped it.
            Assert.Equal(CarZ(screen), CarZ(held));
        });
    }

    [Fact]
    public void GravitySteeringTurnsTheCarToTheSideThePhoneTiltsAsTheSteeringButtonsDo()
    {
        Isolated.Run(() =>
        {
            // Button steering runs in the first delegate and tilt steering in the second, each
            // from its own start, and both must turn left past -5 degrees.
            DriveInDSteering(ControlMode.ButtonSteer, "down ControlDialog/ControlModeButton/BtnLeft");
            Assert.True(Heading() < -5f);
        }, () =>
        {
            GameHost host = DriveInDSteering(ControlMode.GravitySensor, "tilt -0.5");
            Assert.True(Heading() < -5f);
            // Back at tilt 0 the heading must hold to one decimal over 15 ticks, then tilting
            // right must turn the car more than 5 degrees the other way.
            Do(host, "tilt 0");
            float ahead = Heading();
            Do(host, "tick 15");
            Assert.Equal(ahead, Heading(), 1);
            Do(host, "tilt 0.5", "tick 15");
            Assert.True(Heading() > ahead + 5f);
        });
    }

    [Fact]
    public void TheGasDrivesOnlyWithTheBeltFastenedForwardInDAndBackwardInR()
    {
        Isolated.Run(() =>
        {
            GameHost host = StartDriving();
            host.Run("click ControlDialog/GearSelect/GearD");
            host.Run("down ControlDialog/BtnGas");
            // Without the belt, D and the gas leave the car standing.
            Assert.Contains("speed 0.0 km/h gear D", host.Run("tick 30"));
            host.Run("click ControlDialog/BtnSafety");
            Assert.True(Speed(host.Run("tick 30")) > 5f);
            host.Run("up ControlDialog/BtnGas");
            host.Run("down ControlDialog/BtnBrake");
            host.Run("tick 60");
            host.Run("up ControlDialog/BtnBrake");
            // The z before reversing is read after the brake has stopped the car, so a smaller z
            // later means it went backwards, as the negative controller speed also shows.
            float z = CarZ(host.Run("click ControlDialog/GearSelect/GearR"));
            host.Run("down ControlDialog/BtnGas");
            string screen = host.Run("tick 30");
            Assert.True(VehicleManager.Instance.CurVehicleController.speed < -1f);
            Assert.True(CarZ(screen) < z);
        });
    }

    [Fact]
    public void DrivingIntoAStreetPropKnocksItOverWearsTheCarAndWarnsBelowTheLimit()
    {
        Isolated.Run(() =>
        {
            GameHost host = Isolated.StartGame();
            // Vehicle 1001 starts at 12 percent durability, shown as 12.0%; the crash must take
            // about 6 points off and bring up the warning.
            SaveDataManager.Instance.SaveDurableInfo(1001, 12f);
            host.Run("click StartPanel/BtnStart");
            host.Run("tick 60");
            host.Run("click ControlDialog/BtnSafety");
            host.Run("click ControlDialog/GearSelect/GearD");
            Transform barrier = PlayerData.Instance.CityConfig.transform.Find("ImpactItem/MetalBarrier1");
            // The car is put at (-111, 265), and 130 ticks of gas carry it to z 290 to 298 through
            // the barrier, which must then be a non-kinematic rigidbody tipped below 0.9 of
            // upright.
            Assert.Contains("\n  12.0%\n", host.Run("place -111 265"));
            host.Run("down ControlDialog/BtnGas");
            string screen = host.Run("tick 130");
            Assert.InRange(CarZ(screen), 290f, 298f);
            Assert.False(barrier.GetComponent<Rigidbody>().isKinematic);
            Assert.True(barrier.up.y < 0.9f, "the barrier still stands");
            Assert.InRange(Durable(screen), 5.5f, 6.5f);
            Assert.Contains("[WarnWindowPanel]", screen);

            // Knocked props are cleaned away once they lie still; put back, a new knock starts the wait anew.
            BaseImpactItem[] knocked = new[] { "Garbage2", "Mailbox1", "TrashBin1" }.Select(n => barrier.parent.Find(n).GetComponent<BaseImpactItem>()).ToArray();
            host.Run("up ControlDialog/BtnGas");
            // Two hundred ticks with the gas released let the knocked props lie still and be
            // cleared away.
            host.Run("tick 200");
            Assert.All(knocked, i => Assert.False(i.gameObject.activeSelf, i.name));
            PlayerData.Instance.CityConfig.RecoverImpactItem();
            foreach (BaseImpactItem item in knocked) item.OpenAutoClean();
            // One tick after OpenAutoClean the props are still active, so each new knock starts
            // its wait from zero instead of finishing the old one.
            host.Run("tick 1");
            Assert.All(knocked, i => Assert.True(i.gameObject.activeSelf, i.name));
        });
    }

    [Fact]
    public void TheCarWearsOnlyWhileMoving()
    {
        Isolated.Run(() =>
        {
            GameHost host = StartDrivingInD();
            // Standing still in D for 300 ticks, ten seconds, must leave durability at full.
            host.Run("place -140 220");
            host.Run("tick 300");
            Assert.Equal(1f, DurablePercent());
            host.Run("down ControlDialog/BtnGas");
            // Ten seconds at 15 / 150000 a second is 0.001; the lower bound 0.0009 allows for the
            // time spent below 1 m/s while speeding up.
            host.Run("tick 300");
            // 15 of 150000 a second while faster than 1 m/s
            Assert.InRange(1f - DurablePercent(), 0.0009f, 0.001f);
        });
    }

    [Fact]
    public void ABrokenDownCarKeepsAThirdOfItsDriveForceUntilARepairPickupMendsIt()
    {
        Isolated.Run(() =>
        {
            GameHost host = Isolated.StartGame();
            // Durability 0 is a broken car: the gas gives 5 to 9 km/h after two seconds, against
            // 20 to 30 in the healthy test, about a third.
            SaveDataManager.Instance.SaveDurableInfo(1001, 0f);
            host.Run("click StartPanel/BtnStart");
            host.Run("tick 60");
            host.Run("click ControlDialog/BtnSafety");
            host.Run("click ControlDialog/GearSelect/GearD");
            host.Run("down ControlDialog/BtnGas");
            Assert.InRange(Speed(host.Run("tick 60")), 5f, 9f);
            host.Run("up ControlDialog/BtnGas");
            CollectProp repair = WaitForPickup(host, CollectPropType.Repair);
            // Placing the car on the pickup collects it at once: the screen shows 10.0% with no
            // ticks in between, and full speed returns.
            host.Run(string.Format(CultureInfo.InvariantCulture, "place {0} {1}", repair.transform.position.x, repair.transform.position.z));
            Assert.Contains("\n  10.0%\n", host.Screen());
            host.Run("down ControlDialog/BtnGas");
            Assert.InRange(Speed(host.Run("tick 60")), 20f, 30f);
        });
    }

    [Fact]
    public void AMoneyPickupReachedAddsItsMoneyToTheMoneyShown()
    {
        Isolated.Run(() =>
        {
            GameHost host = StartDriving();
            // Money starts at 0; after the pickup is reached and 40 ticks pass, it shows 10 and no
            // money pickup is left on the street.
            Assert.Equal("0", Money());
            Vector3 p = WaitForPickup(host, CollectPropType.Money).transform.position;
            host.Run(string.Format(CultureInfo.InvariantCulture, "place {0} {1}", p.x, p.z));
            host.Run("tick 40");
            Assert.Equal("10", Money());
            Assert.Empty(Pickups(CollectPropType.Money));
        });
    }

    [Fact]
    public void APickupLeavesTheStreetThreeMinutesAfterItCame()
    {
        Isolated.Run(() =>
        {
            GameHost host = StartDriving();
            host.Run("place -400 -400");
            CollectProp first = WaitForPickup(host, CollectPropType.Money);
            // 5398 ticks is two frames short of 180 seconds, so the pickup is still there; two
            // more reach 5400, when it is gone.
            host.Tick(180 * 30 - 2);
            Assert.True(first != null);
            host.Tick(2);
            // first keeps its reference, so comparing it with null turns true only through the
            // engine object's equality, which treats a destroyed object as null.
            Assert.True(first == null);
        });
    }

    [Fact]
    public void NoMoreThanFivePickupsOfAKindAreOnTheStreet()
    {
        Isolated.Run(() =>
        {
            GameHost host = StartDriving();
            host.Run("place -400 -400");
            int most = 0;
            // Samples the money pickups once a second for 600 seconds; the highest count must be
            // exactly five, so the street fills up but never passes the cap.
            for (int i = 0; i < 600; i++)
            {
                host.Tick(30);
                most = System.Math.Max(most, Pickups(CollectPropType.Money).Length);
            }
            Assert.Equal(5, most);
        });
    }

    [Fact]
    public void RescueTowsTheCarToTheNearestPointAndCoolsDown()
    {
        Isolated.Run(() =>
        {
            GameHost host = StartDrivingInD();
            host.Run("place -125 150");
            host.Run("down ControlDialog/BtnGas");
            host.Run("tick 30");
            Assert.Contains("Call the rescue service?", host.Run("click ControlDialog/BtnRescue"));
            // The tow puts the car at (-130, 100), stopped in P, and the cooldown shows 00:29 at
            // once; a second call 60 ticks later is refused with the busy message and no confirm
            // dialog.
            string screen = host.Run("click MakeSurePanel/Window/BtnYes");
            Assert.Contains("car (-130.0, 100.0) speed 0.0 km/h gear P", screen);
            Assert.Contains("\n  00:29\n", screen);
            host.Run("tick 60");
            screen = host.Run("click ControlDialog/BtnRescue");
            Assert.Contains("The rescue service is busy. Try again in 30 seconds", screen);
            Assert.DoesNotContain("[MakeSurePanel]", screen);
        });
    }

    [Fact]
    public void TheRescueServiceIsFreeAgainAfterThirtySeconds()
    {
        Isolated.Run(() =>
        {
            GameHost host = StartDriving();
            host.Run("click ControlDialog/BtnRescue");
            host.Run("click MakeSurePanel/Window/BtnYes");
            // 890 ticks are ten short of 30 seconds: the timer already reads 00:00, but the
            // service stays blocked until the last ten frames pass.
            host.Tick(30 * 30 - 10);
            Assert.Contains("\n  00:00\n", host.Screen());
            Assert.False(VehicleManager.Instance.CanCallResuceService);
            host.Tick(10);
            Assert.Contains("\n  Rescue\n", host.Screen());
            Assert.Contains("Call the rescue service?", host.Run("click ControlDialog/BtnRescue"));
        });
    }

    [Fact]
    public void TheMiniMapModesSwitchAndTheCityMapOpensAndCloses()
    {
        Isolated.Run(() =>
        {
            GameHost host = StartDriving();
            Assert.Equal(MiniMapManager.MiniMapMode.Follow3D, MiniMapManager.Instance.CurMode);
            // One Right from Follow3D gives LookDownFollow2D, and two Lefts after it give
            // LookDown2D.
            host.Run("click ControlDialog/MiniMapDialog/BtnRight");
            Assert.Equal(MiniMapManager.MiniMapMode.LookDownFollow2D, MiniMapManager.Instance.CurMode);
            host.Run("click ControlDialog/MiniMapDialog/BtnLeft");
            host.Run("click ControlDialog/MiniMapDialog/BtnLeft");
            Assert.Equal(MiniMapManager.MiniMapMode.LookDown2D, MiniMapManager.Instance.CurMode);
            // The city map lists the player and a hospital and closes with its close button.
            Assert.Contains("[GobalMapDialog]\n  You\n  Hospital\n  > GobalMapDialog/BtnClose", host.Run("click ControlDialog/MiniMapDialog/BtnOpenMap"));
            Assert.DoesNotContain("[GobalMapDialog]", host.Run("click GobalMapDialog/BtnClose"));
        });
    }
}
