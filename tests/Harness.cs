using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, with PlayerPrefs in memory only, and finds its objects.
/// </summary>
public abstract class Harness
{
    protected Harness()
    {
        StandInHost.PlayerPrefsPath = null;
        StandInHost.Output = System.IO.TextWriter.Null;
    }

    protected static void Start(string scene = "MainMenu") => Game.Start(scene);

    protected static string Type(params string[] lines)
    {
        string screen = "";
        foreach (string line in lines)
        {
            screen = Game.Handle(line);
        }
        return screen;
    }

    protected static T Find<T>() where T : Component => StandInHost.FindAll<T>().FirstOrDefault();

    protected static GameObject Object(string name) => GameObject.Find(name);

    protected static T Field<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
    }
}
