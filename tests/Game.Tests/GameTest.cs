using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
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
