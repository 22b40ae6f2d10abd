/*
 * Exercises the player through typed input and direct calls on its stats and state machine, then
 * reads the machine's private state, animator parameters, the clip on its audio source and the
 * HUD. Movement, dash and attack are checked by where the player ends up after simulated waits,
 * and stamina and health by the values the stats object reports. From a full 100, a dash costs 30
 * stamina and an attack 50.
 */
using HauntedPSX.RenderPipelines.PSX.Runtime;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class PlayerTests : Harness
{
    private static PlayerStateMachine Machine => Player.GetComponent<PlayerStateMachine>();

    private static Animator PlayerAnimator => Player.GetComponent<Animator>();

    /// <summary>
    /// Name of the clip on the player's audio source, or null when none is set.
    /// </summary>
    private static string PlayerSound => Player.GetComponent<AudioSource>().clip?.name;

    [Fact]
    public void WalkingFollowsTheCameraTurnsAndSteps()
    {
        Start("Level_1");
        Type("move 0 1", "wait 1");
        // One second walking forward covers about five units along z.
        Assert.InRange(Player.transform.position.z, 4.8f, 5.1f);
        Assert.Equal(0f, Player.transform.position.x, 3);
        Assert.Equal(0.5f, PlayerAnimator.GetFloat("_walkDirBlend"));
        Assert.Equal("Player Step", PlayerSound);
        Type("move 1 0", "wait 0.1");
        Assert.True(PlayerAnimator.GetBool("_isWalking"));
        // After 0.1 s of holding right the player has only partly turned; by 0.6 s later it faces
        // +x.
        Assert.InRange(Player.transform.forward.x, 0.5f, 0.6f);
        Assert.True(PlayerAnimator.GetFloat("_walkDirBlend") > 0.5f);
        Type("wait 0.5", "move 0 0", "wait 0.1");
        Assert.True(PlayerAnimator.GetBool("_isIdle"));
        Assert.Equal(1f, Player.transform.forward.x, 2);
    }

    [Fact]
    public void FastModeOutsideBattleMultipliesTheWalk()
    {
        Start("Level_1");
        Find<FastModeController>().ToggleFastMode();
        // The first 1.5 s walk is not measured; the half second after it must cover 12 to 12.6
        // units.
        Type("move 0 -1", "wait 1.5", "move 0 0");
        Vector3 start = Player.transform.position;
        Type("move 0 -1", "wait 0.5", "move 0 0");
        Assert.InRange(start.z - Player.transform.position.z, 12f, 12.6f);
        Assert.Equal(2f, PlayerAnimator.GetFloat("_walkSpeedMultiplier"));
    }

    [Fact]
    public void ADashSpendsStaminaMovesAlongTheCameraThenLocksOut()
    {
        Start("Level_1");
        Type("dash");
        // The dash spends stamina and sets its sound in the same call.
        Assert.Equal(70f, Stats.GetStamina());
        Assert.Equal("Player Dash", PlayerSound);
        Type("wait 0.1");
        Assert.True(Field<float>(Find<ThirdPersonCamera>(), "shake") > 0f);
        Type("wait 0.95");
        // By 1.05 s the dash has carried the player about 12 units along z, and the machine holds
        // in Waiting until about 1.3 s.
        Assert.InRange(Player.transform.position.z, 11.9f, 12.3f);
        Assert.Equal("Waiting", State(Machine));
        Type("wait 0.25");
        Assert.Equal("FreeMoving", State(Machine));
    }

    [Fact]
    public void DashAndAttackAreRefusedWithoutStaminaWhilePausedOrBusy()
    {
        Start("Level_1");
        // 25 stamina is below both the 30 a dash costs and the 50 an attack costs, so neither
        // starts.
        Stats.LoseStamina(75f);
        Type("dash", "attack");
        Assert.Equal(25f, Stats.GetStamina());
        Assert.Equal("FreeMoving", State(Machine));
        Start();
        Play();
        // While paused neither action spends stamina.
        Type("esc", "dash", "attack");
        Assert.Equal(100f, Stats.GetStamina());
        Start("Level_1");
        // At 1 s the attack still holds the machine, so the dash is refused and stamina stays at
        // the 50 the attack left.
        Type("attack", "wait 1", "dash");
        Assert.Equal(50f, Stats.GetStamina());
    }

    [Fact]
    public void AnAttackSpendsStaminaShowsTheHurtboxAndLocksInput()
    {
        Start("Level_1");
        Type("attack");
        Assert.Equal(50f, Stats.GetStamina());
        Assert.True(PlayerAnimator.GetBool("_attack"));
        Type("wait 0.02");
        // The hurtbox is on within about a frame and off by 0.52 s, and the machine waits until
        // about 1.22 s before moving freely.
        Assert.True(Player.transform.Find("Hurtbox").gameObject.activeSelf);
        Assert.Equal("Player Attack", PlayerSound);
        Type("wait 0.5");
        Assert.False(Player.transform.Find("Hurtbox").gameObject.activeSelf);
        Type("wait 0.7");
        Assert.Equal("Waiting", State(Machine));
        Type("wait 0.1");
        Assert.Equal("FreeMoving", State(Machine));
    }

    [Fact]
    public void TheHudFollowsHealthAndStamina()
    {
        Start("Level_1");
        Stats.AddDamage(12.5f);
        Stats.LoseStamina(30f);
        string screen = Type("wait 0.1");
        // 12.5 damage leaves 87.5, shown as 88; stamina reads 72, two above the 70 left right
        // after the loss.
        Assert.Contains("texts: 88, 72", screen);
        // Bar widths are twice the value: 175 for 87.5 health and about 144 for 72 stamina.
        Assert.Equal(175f, ((RectTransform)Object("Health Bar").transform).sizeDelta.x);
        Assert.InRange(((RectTransform)Object("Stamina Bar").transform).sizeDelta.x, 141f, 145f);
        Assert.Equal(100f, ((RectTransform)Object("Attack Indicator").transform).sizeDelta.x);
        Assert.Equal(60f, ((RectTransform)Object("Dash Indicator").transform).sizeDelta.x, 3);
        Stats.UpgradeMaxHealth(100f);
        // Raising max health to 200 lets recovery go past the old cap of 100.
        Stats.RecoverHealth(200f);
        Assert.Contains("texts: 200, ", Type("wait 0.1"));
    }

    [Fact]
    public void AnEnemyHurtboxHurtsPushesFlashesAndSounds()
    {
        Start("Level_1");
        GameObject enemy = Object("Grunt");
        // Placing the grunt 1.6 units ahead with its hurtbox on lands one hit within 0.1 s.
        enemy.transform.position = new Vector3(0f, 0f, 1.6f);
        enemy.transform.Find("Hurtbox").gameObject.SetActive(true);
        Type("wait 0.1");
        Assert.Equal(66f, Stats.GetHealth());
        Assert.Equal("Hurting_Moving", State(Machine));
        Assert.Equal("Player Hurt", PlayerSound);
        // The hit pushes the player back along -z, away from the enemy.
        Assert.True(Player.transform.position.z < -0.1f);
        Object("Saturation Volume").GetComponent<Volume>().profile.TryGet(out TonemapperVolume tonemapper);
        Assert.True(tonemapper.saturation.value > 0.2f);
        enemy.transform.Find("Hurtbox").gameObject.SetActive(false);
        Type("wait 0.1");
        // Re-arming the hurtbox 0.1 s later does no more damage; health stays at 66.
        enemy.transform.Find("Hurtbox").gameObject.SetActive(true);
        Type("wait 0.1");
        Assert.Equal(66f, Stats.GetHealth());
        Type("wait 1.5");
        // The saturation flash is back to zero 1.7 s after the hit.
        Assert.Equal(0f, tonemapper.saturation.value);
    }

    [Fact]
    public void DeathStopsTheRunAndShowsTheDeathScreen()
    {
        Start();
        Play();
        // Walking forward 3.9 s reaches a battle area, whose music plays at 0.50.
        Type("move 0 1", "wait 3.9", "move 0 0", "wait 1");
        Assert.Contains("Battle Theme 0.50", Game.Screen());
        // 99 damage leaves 1 health, so the 10-point hurt below is fatal.
        Stats.AddDamage(99f);
        Machine.TryToGetHurt(10f, 1f, Vector3.zero);
        Assert.Equal("Player Death", PlayerSound);
        Assert.False(Field<bool>(Find<SpeedrunController>(), "isRunning"));
        // Death stops the timer, saves its value and removes enemy healthbars in the same call.
        Assert.Equal(Find<SpeedrunController>().GetTimer(), PlayerPrefs.GetFloat("speedrun timer"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy Healthbar"));
        // The music drops to 0.25 after 1.5 s, the death text shows by 4 s, and the menu only by 7
        // s.
        Type("wait 1.5");
        Assert.Contains("Battle Theme 0.25", Game.Screen());
        Type("wait 2.5");
        Assert.Contains("You Died", Game.Screen());
        Assert.DoesNotContain("menu:", Game.Screen());
        Assert.Contains("menu: Give Up Button", Type("wait 3"));
    }

    [Fact]
    public void TheDeathMenuGivesUpOrRetriesOnlyOnceShown()
    {
        Start();
        Play();
        Machine.TryToGetHurt(100f, 1f, Vector3.zero);
        // The menu is enabled by hand, yet a submit at 5 s, before the menu is shown, leaves the
        // level as it is.
        Object("Death Menu Manager").GetComponent<MenuController>().Enable();
        Type("wait 5", "submit", "wait 0.1");
        Assert.Equal("Level_1", Scene);
        Find<SpeedrunController>().StopTimer();
        // One step down from Give Up selects the entry that restarts the timer and reloads the
        // level at full health.
        Type("wait 1.5", "move 0 -1", "wait 0.1", "move 0 0", "submit");
        Assert.True(Field<bool>(Find<SpeedrunController>(), "isRunning"));
        Type("wait 0.1");
        Assert.Equal(100f, Stats.GetHealth());
        Machine.TryToGetHurt(100f, 1f, Vector3.zero);
        // After 6.5 s the menu is shown, and the default Give Up returns to the main menu.
        Type("wait 6.5", "submit", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void TheEncasedHeartHealsHalfTheMissingHealthOnce()
    {
        Start("Level_1");
        Stats.AddDamage(11f);
        GameObject heart = Object("Encased Heart");
        heart.transform.position = new Vector3(0f, 1f, 1.5f);
        // The attack's hit lands between 0.9 and 1.1 s, taking health from 89 to 94 with 11
        // missing.
        Type("attack", "wait 0.9");
        Assert.Equal(89f, Stats.GetHealth());
        Type("wait 0.2");
        Assert.Equal(94f, Stats.GetHealth());
        // A second attack finds the heart gone and heals nothing more.
        Type("wait 1", "attack", "wait 1.5");
        Assert.Null(Object("Encased Heart"));
        Assert.Equal(94f, Stats.GetHealth());
    }

    [Fact]
    public void StatsKeepStaminaAndHealthWithinTheirLimits()
    {
        Start("Level_1");
        // Losing more stamina than is left stops at 0, and six seconds refill it to exactly 100.
        Stats.LoseStamina(130f);
        Assert.Equal(0f, Stats.GetStamina());
        Type("wait 6");
        Assert.Equal(100f, Stats.GetStamina());
        Stats.AddDamage(10f);
        // Recovery stops at max health, and damage equal to the remaining health kills.
        Stats.RecoverHealth(100f);
        Assert.Equal(100f, Stats.GetHealth());
        Stats.AddDamage(100f);
        Assert.True(Stats.isCreatureDead());
    }

    [Fact]
    public void GodModeTakesNoHealthButStillShakes()
    {
        Start("Level_1");
        // Sets the private godMode field through the host before the hit.
        StandInHost.Set(Stats, "godMode", true);
        Stats.AddDamage(50f);
        Assert.Equal(100f, Stats.GetHealth());
        Assert.Equal(0.2f, Field<float>(Find<ThirdPersonCamera>(), "shake"));
    }
}
