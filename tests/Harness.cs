// Test helpers: each test starts the game on a scene with its own PlayerPrefs file and plays console commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Harness : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Harness()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        Scenes.Register();
        Console.SetOut(output);
    }

    // Starts on a scene; saved values given as key=value (ints) are set first.
    protected void Start(string scene, params string[] saved)
    {
        foreach (var s in saved)
            PlayerPrefs.SetInt(s.Split('=')[0], int.Parse(s.Split('=')[1]));
        Engine.Start(scene);
    }

    // Plays commands; returns what they printed.
    protected string Play(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var c in commands) output.Write(Commands.Run(c));
        return output.ToString().Substring(from);
    }

    // Start, then a tap at (x, y) while time is slowed at the launcher.
    protected string Jump(float x, float y)
    {
        return Play("click Start", "wait 2.8", FormattableString.Invariant($"tap {x} {y}"));
    }

    protected string Screen() { return Commands.Run("show"); }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
