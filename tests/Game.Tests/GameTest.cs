using System;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test's scenarios as separate starts of the game program on one fresh save folder. The
/// game keeps its singletons in static fields, so each start loads its own copy of the engine, the
/// game, the host and these tests, as a new process would.
/// </summary>
public static class Isolated
{
    private class GameLoadContext : AssemblyLoadContext
    {
        public GameLoadContext() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName name)
        {
            if (name.Name == "UnityEngine" || name.Name == "Game" || name.Name == "Host" || name.Name == "Game.Tests")
            {
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
            return null;
        }
    }

    /// <summary>Each scenario is one start of the game; the lambdas must capture nothing.</summary>
    public static void Run(params Action[] starts)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "English");
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            foreach (Action start in starts)
            {
                GameLoadContext context = new GameLoadContext();
                Assembly copy = context.LoadFromAssemblyName(typeof(Isolated).Assembly.GetName());
                MethodInfo method = start.Method;
                Type type = copy.GetType(method.DeclaringType.FullName);
                object target = start.Target == null ? null : type.GetField("<>9").GetValue(null);
                try
                {
                    type.GetMethod(method.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                finally
                {
                    context.Unload();
                }
            }
        }
        finally
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }

    /// <summary>Starts the game as the host does and returns the host, at the start screen.</summary>
    public static GameHost StartGame()
    {
        GameHost host = new GameHost();
        host.Start();
        return host;
    }
}

/// <summary>What a player does at the host's console, for the tests that play the game.</summary>
public static class Play
{
    /// <summary>Starts the game with the tutorial done and the given coins, and drives.</summary>
    public static GameHost Drive(int money = 0)
    {
        GameHost host = Isolated.StartGame();
        PlayerPrefsTools.SetIsCompleteGuide(true);
        SaveDataManager.Instance.AddMoney(money);
        Do(host, "click StartPanel/BtnStart", "tick 60");
        return host;
    }

    /// <summary>Runs the commands and returns the last screen; each must reach its object.</summary>
    public static string Do(GameHost host, params string[] commands)
    {
        string screen = null;
        foreach (string command in commands)
        {
            screen = host.Run(command);
            Assert.False(screen.StartsWith("no such object") || screen.StartsWith("not reached") || screen.StartsWith("unknown command"), command + "\n" + screen);
            Assert.Empty(Engine.Errors);
        }
        return screen;
    }

    /// <summary>Ticks until the screen matches the pattern.</summary>
    public static string Until(GameHost host, string pattern)
    {
        string screen = host.Screen();
        for (int i = 0; i < 9000 && !Regex.IsMatch(screen, pattern); i++) screen = host.Run("tick 1");
        Assert.Matches(pattern, screen);
        return screen;
    }

    /// <summary>Places the car at a marker of the map line, as driving there would.</summary>
    public static string DriveTo(GameHost host, string marker)
    {
        Match at = Regex.Match(host.Screen(), Regex.Escape(marker) + @" \((-?\d+), (-?\d+)\)");
        Assert.True(at.Success, marker + "\n" + host.Screen());
        return Do(host, "place " + at.Groups[1] + " " + at.Groups[2], "tick 10");
    }

    public static float Number(string screen, string pattern)
    {
        return float.Parse(Regex.Match(screen, pattern).Groups[1].Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Plays the treatment as a player reading the dial: taps each spot's colour while the pointer
    /// is over it, until the mini-game closes. Returns the screens, one a command.
    /// </summary>
    public static string Treat(GameHost host)
    {
        string screen = Until(host, "pointer"), all = "";
        int next = 0;
        for (int frame = 0; frame < 9000 && screen.Contains("[MedicalPanel]"); frame++)
        {
            Match dial = Regex.Match(screen, @"pointer (-?\d+)\.\.(-?\d+)(.*)");
            if (dial.Success)
            {
                int left = int.Parse(dial.Groups[1].Value), right = int.Parse(dial.Groups[2].Value);
                MatchCollection spots = Regex.Matches(dial.Groups[3].Value, @"(\w+) (\d+)\.\.(\d+)");
                if (left < 0) next = 0;
                while (next < spots.Count && left > int.Parse(spots[next].Groups[3].Value)) next++;
                if (next < spots.Count && right > int.Parse(spots[next].Groups[2].Value))
                {
                    string button = "MedicalPanel/Btn" + spots[next++].Groups[1];
                    all += Do(host, "down " + button, "up " + button);
                }
            }
            all += screen = host.Run("tick 1");
        }
        Assert.DoesNotContain("[MedicalPanel]", screen);
        return all;
    }
}
