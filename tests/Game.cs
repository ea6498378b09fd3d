using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene of the example's table on a fresh engine and data folder, and runs frames.</summary>
static class Game
{
    public static string Data;

    public static void Fresh()
    {
        Data = Path.Combine(Path.GetTempPath(), "cube-tests", Guid.NewGuid().ToString("N"));
        Engine.Reset(Data);
        Engine.ClearScenes();
        Scenes.Register();
    }

    /// <summary>Fresh engine, prefs set by the caller's action, then the scene loaded and started.</summary>
    public static void Load(string scene, Action prefs = null)
    {
        Fresh();
        prefs?.Invoke();
        Go(scene);
    }

    /// <summary>Loads a scene on the running engine, as a button would, and lets it start.</summary>
    public static void Go(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    public static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>Runs frames until the condition holds; fails after the time limit.</summary>
    public static void Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (done()) return;
            Engine.Step();
        }
        Assert.True(done(), "condition not met in " + seconds + " s");
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static void NoErrors() => Assert.DoesNotContain(Debug.logs, l => l != null && l.StartsWith("ERROR"));
}
