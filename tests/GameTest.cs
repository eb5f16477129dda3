/*
 * Base for the test classes: each instance gets a new temporary save folder and captured console
 * output, and the constructor resets statics an earlier test may have changed. Parallel runs are
 * off because these statics and the console are shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test boots the game as the example does, with its own save folder and log.</summary>
public abstract class GameTest
{
    protected readonly string save = Directory.CreateTempSubdirectory("game-test").FullName;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        Program.Android = false;
        GameServicesLib.promoDataUrl = string.Empty;
        Application.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    protected void Boot() { Program.Boot(save); }

    protected static void Do(params string[] lines)
    {
        // Lines run in the order given, each through Program.Execute.
        foreach (string line in lines) Program.Execute(line);
    }

    /// <summary>
    /// GameObject.Find returns null when no object has the name, and calling GetComponent on it
    /// then throws.
    /// </summary>
    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>
    /// Looked up on every access, so after a scene reload it gives the new LevelManager.
    /// </summary>
    protected static LevelManager Level { get { return Find<LevelManager>("LevelManager"); } }

    /// <summary>
    /// Inactive objects do not count.
    /// </summary>
    protected static bool Exists(string name) { return EngineLoop.Objects.Any(o => o.name == name && o.activeInHierarchy); }

    protected static GameObject Spawn(Transform prefab, Vector3 position)
    {
        return ((Transform)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity)).gameObject;
    }

    protected string Log { get { return log.ToString(); } }
}
