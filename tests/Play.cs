using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example host does and feeds it the host's input lines, so each test
/// runs through the scene builders, the data in Assets/Resources and the scripts as they join.
/// </summary>
static class Play
{
    /// <summary>
    /// A fresh install: the stand-in cleared, no prefs, a seeded Random, the scenes registered.
    /// </summary>
    public static void Fresh()
    {
        StandIn.Reset();
        // The game mode is static and outlives a reset, as it outlives scene loads.
        typeof(GameManager).GetProperty("GameMode").GetSetMethod(true).Invoke(null, new object[] { GameMode.Normal });
        Random.InitState(7);
        Scenes.Register();
    }

    /// <summary>
    /// Boots from the first scene, as Unity does, and lets the fade and the first load run.
    /// </summary>
    public static void Boot()
    {
        StandIn.StartScene(Scenes.BootScene);
        StandIn.Run(1f);
    }

    /// <summary>
    /// A returning player past the tutorial level: boots into the main menu.
    /// </summary>
    public static void ToMainMenu()
    {
        Fresh();
        TutorialManager.Blocks[TutorialKey.TutorialLevelCompleted].ForceFinish();
        MountainsAdministrator.MountainsData[0].Restock();
        Boot();
    }

    /// <summary>
    /// Runs the example host's input lines: key names, "click path", "wait seconds",
    /// "background", "foreground".
    /// </summary>
    public static void Input(params string[] lines)
    {
        foreach (string line in lines) Program.Execute(line);
    }

    public static T Find<T>(string path) where T : Component
    {
        GameObject go = StandIn.Find(path);
        Assert.True(go != null, "nothing at " + path);
        return go.GetComponent<T>();
    }
}
