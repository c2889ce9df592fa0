using System;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part (the kept Managers object, the scenes, the frame loop) and reads
/// commands from standard input. The first argument, if any, is the folder for the saved data.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        HostGame.Start(args.Length > 0 ? args[0] : null);
        Console.WriteLine("started: scene " + EngineHost.CurrentScene + " (type commands; see README.md)");
        new Commands(Console.Out).Run(Console.In);
    }
}

public static class HostGame
{
    /// <summary>Builds the kept Managers object and loads the entry scene, as the player starts the game.</summary>
    public static void Start(string dataPath)
    {
        EngineHost.Reset();
        if (dataPath != null)
        {
            EngineHost.SetDataPath(dataPath);
        }
        Scenes.Register();
        Scenes.BuildManagers();
        EngineHost.LoadScene("Entry");
        EngineHost.Frame();
    }
}
