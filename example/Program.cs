using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game at MainMenu and reads typed input, one line at a time, until the input ends
/// or the game quits; then the game quits as closing its window would.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        StandInHost.PlayerPrefsPath = Path.Combine(home, "Program", "PlayerPrefs.txt");
        Game.Start();
        Console.WriteLine(Game.Screen());
        string line;
        while (!StandInHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Game.Handle(line));
        }
        if (!StandInHost.HasQuit)
        {
            Application.Quit();
        }
    }
}
