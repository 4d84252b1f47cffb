using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared prefs in a freshly loaded MainMenu of the example's scenes, plays
/// the host's commands and reads the scene and what was printed.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    static GameTest()
    {
        Scenes.Register();
    }

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Run("load MainMenu");
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    protected static GamePlay LoadLevel(int level)
    {
        Run("set GameConstantLocal.SelectedLevel " + level, "load GamePlay");
        return Find<GamePlay>();
    }
}
