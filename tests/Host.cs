using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine, PlayerPrefs and the scripts keep static state, as they do in one game process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's part in the tests: the scene's objects and the frames.
/// </summary>
static class Host
{
    public static void AddToScene<T>(string name) where T : MonoBehaviour, new()
    {
        if (GameObject.Find(name) == null)
            new GameObject(name).AddComponent<T>();
    }

    public static void RunFrames()
    {
        for (int frames = 0; MainLoop.RunFrame(); frames++)
            Assert.True(frames < 100, "frames never settle");
    }

    /// <summary>
    /// What the action logs through Debug.Log.
    /// </summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
