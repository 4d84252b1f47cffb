using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Example host: does the engine's part for the game's scripts. It registers the scenes, starts in
/// MainMenu and plays the commands read from standard input, one a line, until the input ends or
/// the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        Commands.Run("load MainMenu");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
