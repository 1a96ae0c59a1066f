using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine and fresh PlayerPrefs, and can read what was logged.</summary>
public abstract class Fresh : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Fresh()
    {
        PlayerPrefs.DeleteAll();
        EngineLoop.Reset();
        PauseGame.IsNextLevelButtonClick = false;
        Console.SetOut(log);
    }

    protected string Log => log.ToString();

    /// <summary>Starts the game from the host and types the commands, as a player would.</summary>
    protected static void Start(params string[] commands)
    {
        Host.Start();
        Type(commands);
    }

    protected static void Type(params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    protected static bool Shown(string name) => GameObject.Find(name);

    public void Dispose() => Console.SetOut(console);
}
