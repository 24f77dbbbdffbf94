using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh on the example's scenes, with its own PlayerPrefs file, and
/// drives it with the example's commands.
/// </summary>
public abstract class Host
{
    protected readonly string Prefs = Path.GetTempFileName();
    protected readonly StringWriter Log = new StringWriter();

    protected Host()
    {
        File.Delete(Prefs);
        Console.SetOut(Log);
        Start();
    }

    /// <summary>A new start of the game, as the next run of the example: PlayerPrefs are read back.</summary>
    protected void Start(int width = 2340, int height = 1080)
    {
        GameTools.GamePaused = false;
        Scenes.Start(Prefs, width, height);
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Program.Run(line);
    }

    /// <summary>Starts level 1 from the menu.</summary>
    protected static void Play()
    {
        Run("click Levels", "click 0", "frames 1");
    }

    protected static GameObject Object(string name) => Player.Objects.Last(g => g.name == name);

    protected static T Get<T>(string name) where T : Component => Object(name).GetComponent<T>();
}
