using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the host's own start, in a fresh save folder, and drives it with the
/// host's commands.
/// </summary>
public static class TestGame
{
    public static string DataPath { get; private set; }

    /// <summary>A first start of the game: no saved data.</summary>
    public static void Start()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Restart();
    }

    /// <summary>The program started again on the same saved data.</summary>
    public static void Restart()
    {
        EngineHost.Log = TextWriter.Null;
        // The old run's objects go first: their OnDestroy may reach PlayerData.instance, which would load the old save.
        EngineHost.Reset();
        // What a new process starts without: the game's and the billing plug-in's static state.
        typeof(PlayerData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UIController.controlState = UIControlState.Entry;
        GaragePanel.garagePanelType = GaragePanelType.Attribute;
        foreach (string name in new[] { "ActionProductPurchased", "ActionBillingSetupFinished", "ActionProductConsumed" })
        {
            typeof(AndroidInAppPurchaseManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        HostGame.Start(DataPath);
    }

    /// <summary>Runs host commands; returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        var host = new Commands(output);
        foreach (string command in commands)
        {
            host.Execute(command);
        }
        return output.ToString();
    }

    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject go in EngineHost.Objects)
        {
            if (go.name == name && (found == null || go.activeInHierarchy && !found.activeInHierarchy))
            {
                found = go;
            }
        }
        Assert.True(found != null, "no object named " + name);
        return found;
    }

    public static bool Active(string name)
    {
        return Find(name).activeInHierarchy;
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    /// <summary>The entry screen tapped: the main menu is open.</summary>
    public static void ToMainMenu()
    {
        Run("call UIController.OnTouchStartBegin", "call UIController.OnTouchStartEnd", "seconds 1");
    }
}
