// The host's part, playing the engine's role: starts a scene, then reads commands, one a line:
//   wait SECONDS        run frames of 1/60 s
//   click NAME          press and release on the named object of the live scene
//   touch left|right    a touch on that half of the screen
//   show [NAME]         the scene and its texts (and the ship in a run), or one object's details
// Options: SCENE (default Splash), --gps LATITUDE LONGITUDE (the GPS device's position).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string scene = "Splash";
        Host.Reset();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--gps")
            {
                Input.location.SetPosition(float.Parse(args[i + 1], CultureInfo.InvariantCulture), float.Parse(args[i + 2], CultureInfo.InvariantCulture));
                i += 2;
            }
            else scene = args[i];
        }
        Player.LoadLevel(scene);
        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null) Host.Command(line.Trim());
    }
}

public static class Host
{
    public const float Step = 1f / 60f;

    /// <summary>A fresh world whose scenes the example builds.</summary>
    public static void Reset()
    {
        Player.Reset();
        Player.sceneBuilder = Scenes.Build;
    }

    public static void Start(string scene)
    {
        Reset();
        Player.LoadLevel(scene);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Step) && !Player.quit; i++) Player.Frame(Step);
    }

    /// <summary>The active object of that name in the live scene, or null.</summary>
    public static GameObject Find(string name)
    {
        foreach (UnityEngine.Object t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
            if (t.name == name) return ((Transform)t).gameObject;
        return null;
    }

    /// <summary>Presses on the object in one frame and releases in the next.</summary>
    public static bool Click(string name)
    {
        GameObject go = Find(name);
        if (go == null || !OnScreen(go.transform))
        {
            Console.WriteLine(go == null ? "no object " + name + " here" : name + " is off the screen");
            return false;
        }
        Player.Click(go);
        Wait(2 * Step);
        return true;
    }

    public static void Touch(bool left)
    {
        Player.Touch(left ? Screen.width / 4 : Screen.width * 3 / 4);
        Wait(Step);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
        else if (words.Length == 2 && words[0] == "click") Click(words[1]);
        else if (words.Length == 2 && words[0] == "touch" && (words[1] == "left" || words[1] == "right")) Touch(words[1] == "left");
        else if (words.Length == 1 && words[0] == "show") Console.Write(Show());
        else if (words.Length == 2 && words[0] == "show") Console.Write(Show(words[1]));
        else if (words.Length > 0) Console.WriteLine("commands: wait SECONDS | click NAME | touch left|right | show [NAME]");
    }

    /// <summary>The scene, each active text, the time of day and, in a run, the ship.</summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder("scene " + Application.loadedLevelName + "\n");
        if (UnityEngine.Object.FindObjectOfType(typeof(TutorialManager))) s.Append("tutorial step " + TutorialManager.currentLevel + "\n");
        foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
            if (OnScreen(t.transform)) s.Append("text " + t.name + ": " + t.text.Replace("\n", "\\n") + "\n");
        DayTimeColorManager day = DayTimeColorManager.instance;
        if (day) s.Append("time of day: " + (day.isNight ? "night" : "day") + ", sky " + day.colorNow.sky + "\n");
        MainCubeController ship = (MainCubeController)UnityEngine.Object.FindObjectOfType(typeof(MainCubeController));
        if (ship)
        {
            s.AppendFormat(CultureInfo.InvariantCulture, "ship lane {0}, position {1:F2}, gems {2}, multiplier {3}, stuck:",
                ship.lane, ship.tposition, ship.gemsTaken, ship.multiplier);
            foreach (CubeController cube in UnityEngine.Object.FindObjectsOfType(typeof(CubeController)))
                if (cube.isSticked && Vector3.Distance(cube.transform.position, ship.transform.position) < 0.01f) s.Append(" lane " + Math.Round(cube.cubeMesh.localPosition.x) + " colour " + cube.colorIndex + ";");
            s.Append("\n");
        }
        return s.ToString();
    }

    // Hidden upgrade panels and the tutorial's messages other than the current step's stand off the screen.
    static bool OnScreen(Transform t)
    {
        TutorialManager tutorial = (TutorialManager)UnityEngine.Object.FindObjectOfType(typeof(TutorialManager));
        TutorialMessage step = tutorial ? tutorial.stepsMessages[Math.Min(TutorialManager.currentLevel, tutorial.stepsMessages.Length - 1)] : null;
        for (; t != null; t = t.parent)
        {
            UpgradeHud panel = t.GetComponent<UpgradeHud>();
            TutorialMessage message = t.GetComponent<TutorialMessage>();
            if ((panel != null && panel.hidden) || (message != null && message != step)) return false;
        }
        return true;
    }

    /// <summary>One object's place, activity, text and material.</summary>
    public static string Show(string name)
    {
        GameObject go = Find(name);
        if (go == null) return "no object " + name + " here\n";
        Transform t = go.transform;
        StringBuilder s = new StringBuilder(name + ": position " + t.localPosition + ", scale " + t.localScale + "\n");
        TextMesh text = go.GetComponent<TextMesh>();
        if (text != null) s.Append("  text " + text.text.Replace("\n", "\\n") + ", colour " + text.color + "\n");
        Renderer r = go.GetComponent<Renderer>();
        if (r != null)
        {
            s.Append("  renderer " + (r.enabled ? "on" : "off") + ", " + r.sharedMaterial + "\n");
        }
        return s.ToString();
    }
}
