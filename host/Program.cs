// The start: does the Unity player's part. It points the engine stand-in at the save folder and the
// game's resources, calls IL.ILMain.Main() as the engine would, then runs the player loop in real
// time until the process is stopped.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Zero;

public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".study-card-game");
        Directory.CreateDirectory(Application.persistentDataPath);
        Runtime.Ins.localResDir = Path.Combine(AppContext.BaseDirectory, "res");

        PlayerLoop.Reset();
        IL.ILMain.Main();

        var stop = new CancellationTokenSource();
        Console.CancelKeyPress += (_, e) =>
        {
            e.Cancel = true;
            stop.Cancel();
        };
        PlayerLoop.RunRealTime(stop.Token);
    }
}
