// Starts the game the way the example program does, with its own saved-values file, and drives
// it with the example's commands. The engine is static, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    readonly StringWriter output = new StringWriter();

    /// <summary>Saved values may be set in seed before the scene loads, as a past run would have left them.</summary>
    public GameRun(int scene = Scenes.Loading, Action seed = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        Engine.Reset();
        Engine.Out = output;
        seed?.Invoke();
        Player.Start(scene);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands)
            Player.Execute(c);
        return output.ToString().Substring(from);
    }

    public string Output => output.ToString();

    public void Dispose()
    {
        Engine.Reset();
        Engine.Out = Console.Out;
        File.Delete(prefsFile);
    }
}
