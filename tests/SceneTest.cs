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
        // The location service is reached only through a proxy that a test names itself.
        Environment.SetEnvironmentVariable("http_proxy", null);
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

    protected MainCubeController ship;
    protected TrackManager track;

    /// <summary>
    /// A run as the example builds it, with an empty track: the test places the capsules and gems
    /// it needs, as TrackManager places them.
    /// </summary>
    protected void StartRun(string scene, params (string key, int value)[] prefs)
    {
        Host.Reset();
        foreach (var pref in prefs) PlayerPrefs.SetInt(pref.key, pref.value);
        Player.LoadLevel(scene);
        ship = Get<MainCubeController>("mainCube");
        track = Get<TrackManager>("trackManager");
        EmptyTrack();
        Host.Wait(0.1f);
    }

    // The track is generated from one unit past the start position, so none is made before this one.
    protected static void EmptyTrack()
    {
        GameManager.instance.startAtPosition = 1000f;
    }

    protected CubeController Capsule(int lane, int colour, float ahead = 0.1f)
    {
        CubeController cube = ((GameObject)UnityEngine.Object.Instantiate(track.cubePrefab)).GetComponent<CubeController>();
        cube.lane = lane;
        cube.tposition = ship.tposition + ahead;
        cube.mainCube = ship;
        cube.spline = track.spline;
        Material material = (Material)UnityEngine.Object.Instantiate(cube.GetSharedMaterial());
        cube.SetColorIndex(colour, material);
        return cube;
    }

    protected GemController Gem(int lane)
    {
        GemController gem = ((GameObject)UnityEngine.Object.Instantiate(track.gemsPrefabs[0])).GetComponent<GemController>();
        gem.lane = lane;
        gem.tposition = ship.tposition + 0.1f;
        gem.mainCube = ship;
        gem.transform.position = track.spline.GetPositionAtTime(gem.tposition);
        gem.transform.rotation = track.spline.GetRotationAtTime(gem.tposition);
        return gem;
    }

    protected bool Lost { get { return Host.Find("losePanel") != null; } }
}
