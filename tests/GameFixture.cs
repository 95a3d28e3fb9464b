using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataServerStandIn;
using GamePlayer;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does: the data server stand-in on a loopback port reached through
/// http_proxy, the host's tables, scene 0, and saved values in a folder of the test's own.
/// </summary>
public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        DataServer.Start(Tables.DataDirectory());
        Environment.SetEnvironmentVariable("http_proxy", DataServer.ProxyUrl);
        Environment.SetEnvironmentVariable("https_proxy", DataServer.ProxyUrl);
    }

    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected Host Host;
    /// <summary>What the game prints while the test runs.</summary>
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(Output);
    }

    /// <summary>Starts (or restarts) the game and runs the given seconds of frames.</summary>
    protected Host Start(float seconds = 0f)
    {
        Stop();
        Host = new Host(SaveDir);
        if (seconds > 0f) Engine.Run(seconds);
        return Host;
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected List<string> Run(params string[] lines)
    {
        return lines.SelectMany(l => Host.Execute(l)).ToList();
    }

    /// <summary>A player who has finished the tutorial run: the game opens on the main menu.</summary>
    protected Host StartReturningUser()
    {
        Start(3f);
        DAO.TutorialRunCompleted = 1;
        DAO.Instance.LOCAL.SaveAll(true);
        return Start(4f);
    }

    /// <summary>From the main menu into the locker room, as its play button does.</summary>
    protected void EnterLockerRoom()
    {
        Run("send MainMenu_Actions OnPlayClicked", "wait 4");
    }

    /// <summary>
    /// Saves a player's record (see PlayerData.mEncode): the fitness, counted from now so that none
    /// is recovered yet, and a max-fitness bonus; level 1, no perks but the player's own.
    /// </summary>
    protected static void SaveRecord(int playerId, int fitness, int bonus = 0)
    {
        DAO.SetPlayerData(playerId, fitness + "|" + bonus + "|0|" + DateTime.Now.Ticks + "|1|0|" + playerId + "|NONE|0|NONE|0|NONE|0|0");
    }

    /// <summary>Quits the game; a test fails when the game logged an error while it ran.</summary>
    void Stop()
    {
        if (Host == null) return;
        Host.Stop();
        Assert.Empty(Engine.Errors);
    }

    public void Dispose()
    {
        try { Stop(); }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("DATA_SERVER_COUNTRY", null);
            Environment.SetEnvironmentVariable("DEBUG_BUILD", null);
            if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
        }
    }
}
