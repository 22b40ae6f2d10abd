/*
 * Tests scene loading, the persistent container, the speedrun timer's save and reload, the credits
 * and the area title. Tests whose preferences must outlive a restart run inside WithPrefsFile,
 * which points the host at a temporary file that PlayerPrefs.Save writes and the next Start reads;
 * the others keep preferences in memory.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : Harness
{
    private static float PanelAlpha => GameObject.FindWithTag("BlackPanel").GetComponent<Image>().color.a;

    private static bool AreaMusicPlays => Object("Area Music Source").GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void ALoadCoversTheScreenSilencesMusicAndKeepsTheContainer()
    {
        Start("Level_1");
        GameObject container = GameObject.FindWithTag("Persistent Container");
        Player.transform.position = new Vector3(0f, 0f, 21f);
        // Walking to z 21 starts the battle music, so the load must silence both sources.
        Type("wait 0.6");
        Assert.True(Object("Battle Music Source").GetComponent<AudioSource>().isPlaying);
        Find<SceneLoaderScript>().ReturnToMainMenu();
        // The panel turns fully black in the call that starts the load and stays black when the
        // menu loads 0.4 s later.
        Assert.Equal(1f, PanelAlpha);
        Assert.False(AreaMusicPlays || Object("Battle Music Source").GetComponent<AudioSource>().isPlaying);
        Type("wait 0.4");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1f, PanelAlpha);
        Assert.Contains("music: Menu Theme 0.50", Game.Screen());
        // The panel then fades to clear within 0.8 s and reports it has finished.
        Type("wait 0.8");
        Assert.Equal(0f, PanelAlpha);
        Assert.True(GameObject.FindWithTag("BlackPanel").GetComponent<BlackPanelController>().HasFinishedPlaying());
        // The container survives the load as the same object, with no second one left.
        Assert.Same(container, GameObject.FindWithTag("Persistent Container"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Persistent Container"));
    }

    [Fact]
    public void TheTimerIsSavedAndReadBackAtTheNextStart()
    {
        WithPrefsFile(() =>
        {
            Start();
            Play();
            Type("wait 1");
            float timer = Find<SpeedrunController>().GetTimer();
            // Play's 1.2 s plus 1 s of waiting gives about 2.2 s.
            Assert.InRange(timer, 2.1f, 2.3f);
            Type("esc", "wait 0.5", "move 0 -1", "wait 0.1", "move 0 0", "submit", "wait 0.1");
            Assert.Equal("MainMenu", Scene);
            Type("move 0 1", "wait 0.35", "move 0 0", "submit");
            Assert.True(StandInHost.HasQuit);
            Start();
            // A fresh start reads the saved value back to within 0.001.
            Assert.Equal(timer, Find<SpeedrunController>().GetTimer(), 3);
        });
    }

    [Fact]
    public void CreditsShowTheFinalTimeMarkedWhenFastModeWasUsed()
    {
        WithPrefsFile(() =>
        {
            Start();
            PlayerPrefs.SetFloat("speedrun timer", 65.25f);
            PlayerPrefs.Save();
            Start("Credits");
            // 65.25 s prints as 0h 01m 05s 250ms.
            Assert.Contains("Time: 0h 01m 05s 250ms", Game.Screen());
            Assert.DoesNotContain("fast mode", Game.Screen());
            PlayerPrefs.SetInt("has used fast mode", 1);
            PlayerPrefs.Save();
            Start("Credits");
            Assert.Contains("Time: 0h 01m 05s 250ms (fast mode)", Game.Screen());
        });
    }

    [Fact]
    public void CreditsScrollThenLoadTheNamedScene()
    {
        Start("Credits");
        Transform credits = Object("Credits Text").transform;
        // The text scrolls from -600 to 600, passing 0 near 5 s and stopping at 10.1 s; the main
        // menu loads between 11.9 and 12.2 s.
        Assert.Equal(-600f, credits.localPosition.y);
        Type("wait 5");
        Assert.InRange(credits.localPosition.y, -5f, 5f);
        Type("wait 5.1");
        Assert.Equal(600f, credits.localPosition.y);
        Type("wait 1.8");
        Assert.Equal("Credits", Scene);
        Type("wait 0.3");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void TheAreaTitleSavesTheLevelShowsFadesAndGoes()
    {
        Start("Level_2");
        Assert.Equal("Level_2", PlayerPrefs.GetString("current level"));
        TextMeshProUGUI title = Object("Title Text").GetComponent<TextMeshProUGUI>();
        // The title is fully opaque at 4.9 s, near half alpha two seconds later and destroyed by
        // 9.1 s.
        Type("wait 4.9");
        Assert.Equal(255, title.faceColor.a);
        Type("wait 2");
        Assert.InRange(title.faceColor.a, 120, 135);
        Type("wait 2.2");
        Assert.Null(Object("Area Title"));
    }

    [Fact]
    public void ASecondContainerDestroysItselfAndTheSavedTimeIsReadOnAwake()
    {
        Start();
        PlayerPrefs.SetFloat("speedrun timer", 12f);
        // The reload keeps a single container, and its timer stays 0 because the value it read on
        // waking is not read again.
        Type("esc", "wait 0.1");
        Assert.Single(Resources.FindObjectsOfTypeAll<GameObject>(), o => o.name == "Persistent Container");
        Assert.Equal(0f, Find<SpeedrunController>().GetTimer());
        WithPrefsFile(() =>
        {
            Start();
            PlayerPrefs.SetFloat("speedrun timer", 12f);
            PlayerPrefs.Save();
            // A real restart does read the saved 12.
            Start();
            Assert.Equal(12f, Find<SpeedrunController>().GetTimer());
        });
    }

    /// <summary>
    /// Runs test with PlayerPrefs backed by a unique temporary file and deletes it afterwards, even
    /// when the test fails.
    /// </summary>
    private static void WithPrefsFile(System.Action test)
    {
        string path = Path.Combine(Path.GetTempPath(), "program-tests-" + System.Guid.NewGuid() + ".txt");
        StandInHost.PlayerPrefsPath = path;
        try
        {
            test();
        }
        finally
        {
            File.Delete(path);
        }
    }
}
