using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the host does, on a fresh engine and a fresh save folder.
/// </summary>
public abstract class GameTest
{
    protected GameHost Host;

    protected GameTest()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Engine.Reset();
        Host = new GameHost();
    }

    /// <summary>Starts a second run on the same save, as a player reopening the game would.</summary>
    protected void Restart()
    {
        Engine.Reset();
        Host = new GameHost();
        Host.Start();
    }
}
