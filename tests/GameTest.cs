using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from a clean engine and drives the example's scenes with the
/// example's own commands.
/// </summary>
public abstract class GameTest
{
    static GameTest()
    {
        Scenes.Register();
    }

    protected GameTest()
    {
        EngineHost.Reset();
    }

    // Today as GameConstants stores it (yyyymmdd, local date), and the clock it counts lives with.
    protected static int Today => int.Parse(DateTime.Now.ToString("yyyyMMdd"));
    protected static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Frame();
    }

    // The map with today's gift taken and the game rated, so no popup waits on it.
    protected static void PlainMap()
    {
        Pref(GameConstantPlayerPrefs.LASTGIFTDAY, Today);
        Pref(GameConstantPlayerPrefs.ISRATED, 1);
        Load("SelectLevelScene");
    }

    // From the map, centred on the level, into the level.
    protected static void EnterLevel(int level)
    {
        Pref(GameConstantPlayerPrefs.LASTLYENTEREDLEVEL, level);
        PlainMap();
        Run("tap Level" + level, "click LevelSelectUIPanel ConfirmLevelAndPlay");
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    // What the commands print.
    protected static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static GameObject Find(string name) => EngineHost.FindAny(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static bool Active(string name) => Find(name).activeSelf;
    protected static string Text(string name) => Get<Text>(name).text;
    protected static Vector3 Position(string name) => Find(name).transform.position;

    protected static int Pref(GameConstantPlayerPrefs key) => PlayerPrefs.GetInt(key.ToString());
    protected static void Pref(GameConstantPlayerPrefs key, int value) => PlayerPrefs.SetInt(key.ToString(), value);
    protected static int Stars(int level) => PlayerPrefs.GetInt("IsLevel" + level + "Completed");
    protected static void Stars(int level, int stars) => PlayerPrefs.SetInt("IsLevel" + level + "Completed", stars);
}
