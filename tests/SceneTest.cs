using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's world is static, like the game's singletons: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test drives the example's scenes as a person would and reads what they print; no script
/// may throw on the way.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Equal(0, Player.errors);
    }

    protected string Output { get { return output.ToString(); } }

    protected static string Scene { get { return Application.loadedLevelName; } }

    protected static T Get<T>(string name) where T : Component
    {
        return Host.Find(name).GetComponent<T>();
    }
}
