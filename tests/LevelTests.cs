/*
 * Drives levels and the pause screen by typing input lines into the game loop, then reads scene
 * objects, private fields and saved preferences to check the camera rig, pausing, fast mode, area
 * progression, the controls helper and upgrades. Each test calls Start first, so it begins from a
 * freshly started scene, and several start again partway to check that a setting is read when a
 * level loads. Waits are simulated seconds, so each asserted range bounds how far motion, fades
 * and menus have got in that time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Harness
{
    private static Transform CameraSystem => Object("Camera System").transform;

    /// <summary>
    /// Distance of the main pivot from a point 1.5 units up, the head height the zoom pivot is
    /// checked against below; a wall between camera and player shrinks it.
    /// </summary>
    private static float CameraDistance => Vector3.Distance(Object("Cam Main Pivot").transform.localPosition, Vector3.up * 1.5f);

    [Fact]
    public void TheCameraFollowsOrbitsWithinPitchLimitsAndLooksAtTheHead()
    {
        Start("Level_1");
        // Walks briefly so the rig has something to follow, then pitches hard down, and 2 s lets
        // it settle against the lower limit.
        Type("move 0 1", "wait 0.5", "move 0 0", "look 0 -500", "wait 2");
        Assert.True(CameraSystem.position == Player.transform.position);
        // A forward.y near -0.905 is about 65 degrees below horizontal, so the huge look input is
        // clamped there rather than turning over.
        Assert.InRange(CameraSystem.forward.y, -0.91f, -0.90f);
        Type("look 0 500", "wait 3");
        // The upper limit is shallower: a forward.y near 0.34 is about 20 degrees above
        // horizontal.
        Assert.InRange(CameraSystem.forward.y, 0.33f, 0.35f);
        Type("look 500 0", "wait 0.5");
        Assert.True(CameraSystem.forward.x > 0.5f);
        Transform zoom = Object("Cam Zoom Pivot").transform;
        // The zoom pivot must look along the line to a point 1.5 units above the player's feet,
        // within 0.01.
        Vector3 toHead = (Player.transform.position + Vector3.up * 1.5f - zoom.position).normalized;
        Assert.True(Vector3.Distance(zoom.forward, toHead) < 0.01f);
    }

    [Fact]
    public void TheCameraShakesOnHitsAndTheShakeDecays()
    {
        Start("Level_1");
        Stats.AddDamage(1f);
        // 0.02 s is about one frame, enough for the hit to move the shake pivot off its origin.
        Type("wait 0.02");
        Assert.NotEqual(Vector3.zero, Object("Cam Shake Pivot").transform.localPosition);
        Type("wait 0.2");
        // Within 0.22 s the shake value is exactly zero and the pivot is back at its origin, not
        // just close to it.
        Assert.Equal(0f, Field<float>(Find<ThirdPersonCamera>(), "shake"));
        Assert.True(Object("Cam Shake Pivot").transform.localPosition == Vector3.zero);
    }

    [Fact]
    public void WallsPullTheCameraInUnlessNoclipIsOn()
    {
        Start("Level_1");
        // Reference distance with nothing behind the camera, taken before the player is moved.
        float free = CameraDistance;
        // The test expects this spot to put a wall behind the camera, pulling it more than one
        // unit closer once settled.
        Player.transform.position = new Vector3(0f, 0f, -17f);
        Type("wait 2");
        Assert.True(CameraDistance < free - 1f);
        // The noclip command stores its setting as 1 and lets the camera go back to the full
        // distance.
        Type("noclip", "wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("camera noclip"));
        Assert.Equal(free, CameraDistance, 2);
        Start("Level_1");
        // This part sets the preference before the level loads, to check it is read on load and
        // not only when toggled.
        PlayerPrefs.SetInt("camera noclip", 1);
        Type("esc", "wait 0.1");
        Find<SceneLoaderScript>().StartCoroutine("LoadSceneAsync", "Level_1");
        Player.transform.position = new Vector3(0f, 0f, -17f);
        Type("wait 2");
        // Set again after the first wait, by which the reload started above has placed the player
        // anew.
        Player.transform.position = new Vector3(0f, 0f, -17f);
        Type("wait 2");
        Assert.Equal(free, CameraDistance, 2);
        // Typing noclip now turns it off, so the wall pulls the camera in again.
        Type("noclip", "wait 2");
        Assert.True(CameraDistance < free - 1f);
        Start("Level_1");
        // This part moves the wall behind the camera at the spawn point instead of moving the
        // player.
        Object("Wall").transform.position = new Vector3(0f, 4f, -3.5f);
        Type("wait 2");
        Assert.True(CameraDistance < free - 1f);
    }

    [Fact]
    public void PauseFreezesTimeAndContinueResumesIt()
    {
        Start();
        Play();
        SpeedrunController timer = Find<SpeedrunController>();
        // Esc freezes time, stops the speedrun timer and saves its value in the same call.
        Assert.Contains("Level_1 (time frozen)", Type("esc"));
        Assert.False(Field<bool>(timer, "isRunning"));
        Assert.Equal(timer.GetTimer(), PlayerPrefs.GetFloat("speedrun timer"));
        // The pause menu marker shows between 0.2 and 0.4 s after esc, not at once.
        Assert.DoesNotContain("menu:", Type("wait 0.2"));
        Assert.Contains("menu: Continue Button", Type("wait 0.2"));
        // Submitting Continue keeps the Paused screen up for up to 0.2 s more before time and the
        // timer resume.
        Assert.Contains("Paused", Type("submit", "wait 0.2"));
        Assert.DoesNotContain("Paused", Type("wait 0.2"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Field<bool>(timer, "isRunning"));
    }

    [Fact]
    public void PauseWaitsForTheBlackPanelAndQuitsToTheMenu()
    {
        Start();
        // Esc 0.5 s after Play, while the black panel still covers the load, does not pause, so
        // timeScale stays 1.
        Type("submit", "wait 0.5", "esc");
        Assert.Equal(1f, Time.timeScale);
        // Once the panel is gone, esc pauses, one step down selects the quit entry, and submit
        // restores timeScale at once, 0.1 s before the main menu is loaded.
        Type("wait 1", "esc", "wait 0.5", "move 0 -1", "wait 0.1", "move 0 0", "submit");
        Assert.Equal(1f, Time.timeScale);
        Type("wait 0.1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void TheFastModeButtonTogglesTheSettingLabelNoclipAndSpeed()
    {
        Start();
        Play();
        PlayerMovement movement = Player.GetComponent<PlayerMovement>();
        Assert.Contains("Fast Mode: Off", Type("esc", "wait 0.5"));
        // One step down from Continue reaches the fast mode entry, and submitting flips its label
        // in the same call.
        Assert.Contains("Fast Mode: On", Type("move 0 -1", "wait 0.35", "move 0 0", "submit"));
        Assert.Equal(1, PlayerPrefs.GetInt("fast mode") + PlayerPrefs.GetInt("has used fast mode") - PlayerPrefs.GetInt("camera noclip"));
        Assert.True(Field<bool>(movement, "shouldUseFastSpeed"));
        // Toggling back clears fast mode and noclip but keeps the has-used flag, which the credits
        // read to mark the time.
        Assert.Contains("Fast Mode: Off", Type("submit"));
        Assert.Equal(0, PlayerPrefs.GetInt("fast mode") + PlayerPrefs.GetInt("camera noclip"));
        Assert.Equal(1, PlayerPrefs.GetInt("has used fast mode"));
        Assert.False(Field<bool>(movement, "shouldUseFastSpeed"));
    }

    [Fact]
    public void APseudobattleAreaStopsFastMovement()
    {
        Start("Level_1");
        Find<FastModeController>().ToggleFastMode();
        Assert.True(Field<bool>(Player.GetComponent<PlayerMovement>(), "shouldUseFastSpeed"));
        // This point lies in a pseudobattle area; within 0.1 s, entering it turns fast speed off
        // without any exception.
        Player.transform.position = new Vector3(-8f, 0f, -8f);
        Type("wait 0.1");
        Assert.False(Field<bool>(Player.GetComponent<PlayerMovement>(), "shouldUseFastSpeed"));
        Assert.Empty(StandInHost.Exceptions);
    }

    [Fact]
    public void NextAreasAlternateRiseInLevelAndSpawnTheirEnemies()
    {
        Start("Level_1");
        Player.transform.position = new Vector3(3f, 0f, 3f);
        // The first next removes the starting area, puts the player at the origin, switches to the
        // arena music and spawns the enemy room as a child of the arena.
        Type("next", "wait 0.1");
        Assert.Null(Object("Starting Area"));
        Assert.NotNull(Object("Arena L1(Clone)"));
        Assert.True(Player.transform.position == Vector3.zero);
        Assert.Contains("Arena Theme", Game.Screen());
        Assert.Null(Object("Enemy Spawner"));
        Assert.Equal(Object("Arena L1(Clone)").transform, Object("Enemy Room(Clone)").transform.parent);
        Type("next", "wait 0.1");
        Assert.NotNull(Object("Corridor L1(Clone)"));
        // Areas alternate arena and corridor, and the level number rises after each corridor: L1,
        // then L2, then L3.
        Type("next", "wait 0.1", "next", "wait 0.1");
        Assert.NotNull(Object("Corridor L2(Clone)"));
        Type("next", "wait 0.1");
        Assert.NotNull(Object("Arena L3(Clone)"));
        // Three nexts typed with no waits between them still leave a level-3 corridor.
        Type("next", "next", "next", "wait 0.1");
        Assert.NotNull(Object("Corridor L3(Clone)"));
    }

    [Fact]
    public void TheControlsHelperShowsTheLastDevicesSprite()
    {
        Start();
        Image image = Object("Controls Helper").GetComponent<Image>();
        // Before any input the helper shows the joystick sprite held in its field.
        Assert.Same(Field<Sprite>(Find<ControlsHelperScript>(), "joystickSprite"), image.sprite);
        Type("look 1 0", "wait 0.02");
        Assert.Equal("Keyboard Controls", image.sprite.name);
        Type("dash pad", "wait 0.02");
        Assert.Equal("Joystick Controls", image.sprite.name);
        // A move line counts as keyboard input, switching back from the pad sprite.
        Type("move 0 0", "wait 0.02");
        Assert.Equal("Keyboard Controls", image.sprite.name);
    }

    [Fact]
    public void EscOutsideALevelSavesTheTimerAndPOnlyActsInTheEditor()
    {
        Start("Credits");
        Find<SpeedrunController>().StartTimer();
        // Credits is not a level, so esc goes to the main menu and saves about one second of
        // timer.
        Type("wait 1", "esc", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
        Assert.InRange(PlayerPrefs.GetFloat("speedrun timer"), 0.9f, 1.1f);
        Start();
        Play();
        // Outside the editor p does nothing.
        Assert.DoesNotContain("time frozen", Type("p"));
        StandInHost.IsEditor = true;
        // With the editor flag on, esc is not expected to freeze time here, while p is.
        Assert.DoesNotContain("time frozen", Type("esc"));
        Assert.Contains("time frozen", Type("p"));
    }

    [Fact]
    public void UpgradesChangeExactlyTheirStats()
    {
        Start("Level_1");
        UpgradeData upgrades = Find<UpgradeData>();
        PlayerStateMachine machine = Player.GetComponent<PlayerStateMachine>();
        Animator animator = Player.GetComponent<Animator>();
        // Each Draw retries the random picker until an upgrade changing the wanted stat turns up.
        Stats.ApplyUpgrade(Draw(upgrades.GetRandomUpgrade_Large, u => u.attackingSpeed != 0f));
        // One large attack-speed upgrade leaves attack time at 0.5 and the animation multiplier at
        // 2, with max health untouched.
        Assert.Equal(0.5f, Field<float>(machine, "attackingTime"));
        Assert.Equal(2f, animator.GetFloat("_attackSpeedMultiplier"));
        Assert.Equal(100f, Stats.GetMaxHealth());
        Stats.ApplyUpgrade(Draw(upgrades.GetRandomUpgrade_Combination, u => u.dashTime != 0f && u.walkSpeed != 0f));
        Assert.Equal(0.2f, Field<float>(machine, "dashTime"), 4);
        Assert.Equal(15f, Stats.GetWalkSpeed());
        Assert.Equal(3f, animator.GetFloat("_walkSpeedMultiplier"));
        Stats.ApplyUpgrade(Draw(upgrades.GetRandomUpgrade_Combination, u => u.walkSpeed != 0f && u.dashSpeed != 0f));
        // The next upgrade takes walk speed from 15 to 11.25, a quarter less.
        Assert.Equal(11.25f, Stats.GetWalkSpeed());
        // With 50 of 100 health lost, raising max health to 125 raises current health by the same
        // 25, to 75, rather than filling it.
        Stats.AddDamage(50f);
        Stats.ApplyUpgrade(Draw(upgrades.GetRandomUpgrade_Basic, u => u.maxHealth != 0f));
        Assert.Equal(125f, Stats.GetMaxHealth());
        Assert.Equal(75f, Stats.GetHealth());
    }

    /// <summary>
    /// Calls pick up to 100 times and returns the first upgrade wanted accepts, or null if none
    /// did.
    /// </summary>
    private static Upgrade Draw(System.Func<Upgrade> pick, System.Predicate<Upgrade> wanted)
    {
        for (int i = 0; i < 100; i++)
        {
            Upgrade upgrade = pick();
            if (wanted(upgrade))
            {
                return upgrade;
            }
        }
        return null;
    }

    [Fact]
    public void TheSceneryFollowsScrollsAndFacesTheCamera()
    {
        Start("Level_1");
        // Looks around and waits 10.1 s so the water texture has scrolled and the rig has turned
        // before the checks.
        Type("look 300 100", "wait 10.1");
        Player.transform.position = new Vector3(4f, 3f, -2f);
        Type("wait 0.02");
        // The sky copies the player's x and z but stays at y 0 while the player is raised.
        Assert.True(Object("Sky").transform.position == new Vector3(4f, 0f, -2f) && Player.transform.position.y > 2f);
        Vector2 offset = Object("Water").GetComponent<Renderer>().material.GetTextureOffset("_MainTex");
        Assert.InRange(offset.x, 0f, 0.02f);
        // The offset has moved about half a texture on y and almost none on x.
        Assert.InRange(offset.y, 0.5f, 0.51f);
        // The billboard takes the camera system's forward exactly.
        Assert.True(Object("Billboard").transform.forward == Object("Camera System").transform.forward);
    }
}
