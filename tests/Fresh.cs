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

    public void Dispose() => Console.SetOut(console);
}
