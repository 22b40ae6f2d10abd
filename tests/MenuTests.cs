/*
 * Checks the main menu through typed input: Play and Continue load levels and set the timer, Exit
 * quits, and the marker moves one entry per held stick period, wrapping at both ends. Confirmation
 * comes on button release, which the last test drives through PressButton calls with performed and
 * canceled phases.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Harness
{
    [Fact]
    public void PlayResetsTheRunAndLoadsTheFirstLevel()
    {
        Start();
        // Leftovers from an earlier run that Play must clear.
        PlayerPrefs.SetInt("fast mode", 1);
        PlayerPrefs.SetInt("has used fast mode", 1);
        PlayerPrefs.SetInt("camera noclip", 1);
        PlayerPrefs.SetFloat("speedrun timer", 50f);
        Type("submit");
        // The reset happens on submit, before the level finishes loading a second later.
        Assert.Equal(0f, PlayerPrefs.GetFloat("speedrun timer"));
        Assert.Equal(0, PlayerPrefs.GetInt("fast mode") + PlayerPrefs.GetInt("has used fast mode") + PlayerPrefs.GetInt("camera noclip"));
        Type("wait 1");
        Assert.Equal("Level_1", Scene);
        Assert.InRange(Find<SpeedrunController>().GetTimer(), 0.9f, 1.1f);
    }

    [Fact]
    public void TheMarkerWrapsBothWaysOneStepPerHeldPeriod()
    {
        Start();
        // Holding up moves nothing in the first 0.25 s; by 0.35 s the marker has wrapped from Play
        // to Exit.
        Assert.Contains("menu: Play Button", Type("move 0 1", "wait 0.25"));
        Assert.Contains("menu: Exit Button", Type("wait 0.1"));
        Assert.Contains("menu: Play Button", Type("move 0 -1", "wait 0.35"));
        // Each further held period of about 0.3 s moves one step, and releasing stops it.
        Assert.Contains("menu: Continue Button", Type("wait 0.3"));
        Assert.Contains("menu: Continue Button", Type("move 0 0", "wait 1"));
    }

    [Fact]
    public void ContinueWithoutASavedLevelIsDimmedAndDoesNothing()
    {
        Start();
        // Without a saved level the button is drawn at alpha 130/255.
        Assert.Equal(130f / 255f, Object("Continue Button").GetComponent<Image>().color.a, 3);
        Type("move 0 -1", "wait 0.35", "move 0 0", "submit", "wait 1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ContinueResumesTheSavedLevelAndTimer()
    {
        Start();
        PlayerPrefs.SetString("current level", "Level_2");
        // Esc outside a level reloads the main menu, which then reads the saved level.
        Type("esc", "wait 0.1");
        Assert.Equal(1f, Object("Continue Button").GetComponent<Image>().color.a);
        Type("move 0 -1", "wait 0.35", "move 0 0", "submit", "wait 0.5");
        Assert.Equal("Level_2", Scene);
        Assert.True(Field<bool>(Find<SpeedrunController>(), "isRunning"));
    }

    [Fact]
    public void ExitSavesTheTimerAndQuits()
    {
        Start();
        // One step up from Play wraps to Exit.
        Type("move 0 1", "wait 0.35", "move 0 0", "submit");
        Assert.True(StandInHost.HasQuit);
        Assert.True(PlayerPrefs.HasKey("speedrun timer"));
    }

    [Fact]
    public void AMenuConfirmsOnlyOnReleaseAndOnlyWhenEnabled()
    {
        Start();
        MenuController menu = Find<MenuController>();
        UnityEngine.InputSystem.Keyboard keyboard = new UnityEngine.InputSystem.Keyboard();
        // A performed phase is a press and does not confirm, and the canceled phase sent while
        // disabled is ignored, so the timer is saved only after the enabled release.
        menu.PressButton(StandInHost.Context(UnityEngine.InputSystem.InputActionPhase.Performed, 1f, keyboard));
        menu.Disable();
        menu.PressButton(StandInHost.Context(UnityEngine.InputSystem.InputActionPhase.Canceled, 1f, keyboard));
        Assert.False(PlayerPrefs.HasKey("speedrun timer"));
        menu.Enable();
        menu.PressButton(StandInHost.Context(UnityEngine.InputSystem.InputActionPhase.Canceled, 1f, keyboard));
        Assert.True(PlayerPrefs.HasKey("speedrun timer"));
    }
}
