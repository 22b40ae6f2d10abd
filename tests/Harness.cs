using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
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

    /// <summary>
    /// Starts a new game from the main menu's Play button, past the black panel.
    /// </summary>
    protected static void Play() => Type("submit", "wait 1.2");

    protected static string Type(params string[] lines)
    {
        string screen = "";
        foreach (string line in lines)
        {
            screen = Game.Handle(line);
        }
        return screen;
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static T Find<T>() where T : Component => StandInHost.FindAll<T>().FirstOrDefault();

    protected static GameObject Object(string name) => GameObject.Find(name);

    protected static GameObject Player => GameObject.FindWithTag("Player");

    protected static StatsData Stats => Player.GetComponent<StatsData>();

    protected static T Field<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
    }

    protected static string State(Component machine) => Field<object>(machine, machine is PlayerStateMachine ? "playerState" : "enemyState").ToString();

    /// <summary>
    /// Stands the player a distance before the target, facing it.
    /// </summary>
    protected static void PlaceBefore(GameObject target, float distance)
    {
        Vector3 position = target.transform.position;
        position.y = 0f;
        Player.transform.position = position - Vector3.forward * distance;
        Player.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
    }
}
