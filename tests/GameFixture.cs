using System;
using System.IO;
using GamePlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, with saved values in a folder of the test's own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected Host Host;

    protected Host Start()
    {
        Host = new Host(SaveDir);
        return Host;
    }

    public void Dispose()
    {
        if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
    }
}
