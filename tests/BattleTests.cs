using UnityEngine;
using Xunit;

public class BattleTests : Harness
{
    private static AudioSource Music(string source) => Object(source).GetComponent<AudioSource>();

    private static EnemyStateMachine Enemy(string name) => Object(name).GetComponent<EnemyStateMachine>();

    private static void EnterTheRoom() => Player.transform.position = new Vector3(0f, 0f, 21f);

    [Fact]
    public void EnteringARoomStartsItsBattleAndTheLastDeathEndsIt()
    {
        Start("Level_1");
        Find<FastModeController>().ToggleFastMode();
        Transform room = Object("Battle Room").transform;
        Assert.False(room.Find("Enter Door").gameObject.activeSelf);
        EnterTheRoom();
        Type("wait 0.02");
        Assert.True(room.Find("Enter Door").gameObject.activeSelf);
        Assert.False(Field<bool>(Player.GetComponent<PlayerMovement>(), "shouldUseFastSpeed"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy Healthbar").Length);
        Assert.Equal("Battle Theme", Music("Battle Music Source").clip.name);
        Type("wait 0.25");
        Assert.InRange(Music("Battle Music Source").volume, 0.23f, 0.27f);
        Type("wait 0.3");
        Assert.Equal(0.5f, Music("Battle Music Source").volume);
        Assert.Equal(0f, Music("Area Music Source").volume);
        Enemy("Grunt").TryToGetHurt(100f, 1f, Vector3.zero);
        Enemy("Charger").TryToGetHurt(100f, 1f, Vector3.zero);
        Type("wait 1.9");
        Assert.True(room.Find("Exit Door").gameObject.activeSelf);
        Type("wait 0.2");
        Assert.False(room.Find("Exit Door").gameObject.activeSelf);
        Assert.True(Field<bool>(Player.GetComponent<PlayerMovement>(), "shouldUseFastSpeed"));
        Assert.Equal("Area Theme", Music("Area Music Source").clip.name);
        Type("wait 1.5");
        Assert.InRange(Music("Area Music Source").volume, 0.23f, 0.27f);
        Type("wait 1.6");
        Assert.Equal(0.5f, Music("Area Music Source").volume);
        Assert.Equal(0f, Music("Battle Music Source").volume);
    }

    [Fact]
    public void ABattleStartsOnceAndEndsWhenTheCountReachesZero()
    {
        Start("Level_1");
        RoomController room = Find<RoomController>();
        int started = 0;
        room.OnBattleStarted += (sender, args) => started++;
        EnterTheRoom();
        Type("wait 0.1");
        Player.transform.position = Vector3.zero;
        Type("wait 0.1");
        EnterTheRoom();
        Type("wait 0.1");
        Assert.Equal(1, started);
        room.DecreaseNumberOfNpcs();
        Assert.True(Object("Exit Door") != null);
        room.DecreaseNumberOfNpcs();
        Assert.Null(Object("Exit Door"));
    }

    [Fact]
    public void EnemiesStandStillUntilSpawnedThenComeAndAttack()
    {
        Start("Level_1");
        Vector3 grunt = Object("Grunt").transform.position;
        Type("wait 1");
        Assert.Equal(grunt, Object("Grunt").transform.position);
        Player.transform.position = new Vector3(0f, 0f, 21f);
        Type("wait 1");
        Assert.True(Vector3.Distance(Object("Grunt").transform.position, Player.transform.position) < Vector3.Distance(grunt, Player.transform.position) - 1f);
        Assert.NotEqual("Spawn", State(Enemy("Charger")));
        Type("wait 3");
        Assert.True(Stats.GetHealth() < 100f);
    }

    [Fact]
    public void AChargerLoadsAndPerformsADash()
    {
        Start("Level_1");
        EnemyStateMachine charger = Enemy("Charger");
        charger.Spawn();
        Player.transform.position = charger.transform.position + new Vector3(0f, 0f, -0.5f);
        Type("wait 0.1");
        Assert.Equal("Dashing_Load", State(charger));
        Type("wait 1");
        Assert.Equal("Enemy Dash", charger.GetComponent<AudioSource>().clip.name);
        Assert.True(charger.transform.Find("Hurtbox").gameObject.activeSelf);
    }

    [Fact]
    public void EnemiesTurnAwayFromObstacles()
    {
        Start("Level_1");
        EnemyStateMachine grunt = Enemy("Grunt");
        grunt.transform.position = new Vector3(1.5f, 0f, 26f);
        grunt.homePosition = grunt.transform.position;
        StandInHost.Set(grunt, "returnHomePercent", -1f);
        Player.transform.position = new Vector3(1.5f, 0f, 20f);
        grunt.Spawn();
        Type("wait 0.5");
        Assert.True(grunt.transform.forward.x > 0.1f);
        grunt.transform.position = new Vector3(-1.5f, 0f, 26f);
        grunt.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        Player.transform.position = new Vector3(-1.5f, 0f, 20f);
        Type("wait 0.1");
        Assert.True(grunt.transform.forward.x < -0.1f);
    }

    [Fact]
    public void UnknownModesFallBackToZero()
    {
        Start("Level_1");
        EnemyStateMachine grunt = Enemy("Grunt");
        StandInHost.Set(grunt, "preferredAttackMode", 7);
        StandInHost.Set(grunt, "preferredMovementMode", 9);
        Player.transform.position = grunt.transform.position + new Vector3(0f, 0f, -3f);
        grunt.Spawn();
        Type("wait 0.1");
        Assert.Equal(0, Field<int>(grunt, "preferredMovementMode"));
        Player.transform.position = grunt.transform.position + new Vector3(0f, 0f, -0.5f);
        Type("wait 0.5");
        Assert.Equal(0, Field<int>(grunt, "preferredAttackMode"));
    }

    [Fact]
    public void AnAttackHurtsAnEnemyWhoseBarShrinksThenItDiesAndGoes()
    {
        Start("Level_1");
        GameObject grunt = Object("Grunt");
        PlaceBefore(grunt, 1.5f);
        Assert.Contains("enemies: 50%, 100%", Type("attack", "wait 0.1"));
        Assert.Equal("Enemy Hurt", grunt.GetComponent<AudioSource>().clip.name);
        Assert.Equal(50f, grunt.GetComponent<StatsData>().GetHealth());
        Type("attack", "wait 0.1");
        Assert.Equal(50f, grunt.GetComponent<StatsData>().GetHealth());
        Type("wait 3");
        PlaceBefore(grunt, 1.5f);
        Type("attack", "wait 0.1");
        Assert.Equal("Enemy Death", grunt.GetComponent<AudioSource>().clip.name);
        Assert.DoesNotContain("50%", Game.Screen());
        Assert.Equal(2, Field<int>(Find<RoomController>(), "numberOfNpcs"));
        Type("wait 2");
        Assert.Null(Object("Grunt"));
        Assert.Equal(1, Field<int>(Find<RoomController>(), "numberOfNpcs"));
    }

    [Fact]
    public void ABarAppearsOnTheFirstHitBeforeSpawnAndFollowsItsEnemy()
    {
        Start("Level_1");
        EnemyStateMachine charger = Enemy("Charger");
        charger.TryToGetHurt(25f, 1f, Vector3.zero);
        Assert.Equal("Hurting_Moving", State(charger));
        charger.Spawn();
        Assert.Equal("Hurting_Moving", State(charger));
        GameObject bar = GameObject.FindWithTag("Enemy Healthbar");
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy Healthbar"));
        Assert.Equal(6f, bar.transform.localScale.x);
        Type("look 500 0", "wait 0.1");
        Assert.True(charger.transform.position + Vector3.up * 2f == bar.transform.position);
        Assert.True(Object("Camera System").transform.forward == bar.transform.forward);
        Assert.Contains("enemies: 75%", Game.Screen());
    }

    [Fact]
    public void ThePortalBreaksOnceAndLoadsTheNextLevel()
    {
        Start("Level_1");
        PlaceBefore(Object("Next Level Portal"), 1.5f);
        Type("attack", "wait 0.1");
        Assert.True(Object("Next Level Portal").GetComponent<Animator>().GetBool("_break"));
        Type("wait 1.1");
        Assert.Equal("Level_2", Scene);
        Start("Level_3");
        PlaceBefore(Object("Next Level Portal"), 1.5f);
        Type("attack", "wait 1.1");
        Assert.Equal("Credits", Scene);
    }

    [Fact]
    public void AnObstacleBreaksOnceSinksAndHides()
    {
        Start("Level_1");
        GameObject obstacle = Object("Breakable Obstacle");
        GameObject mesh = obstacle.transform.Find("Mesh").gameObject;
        Assert.False(obstacle.transform.Find("Particles").gameObject.activeSelf);
        PlaceBefore(obstacle, 1.5f);
        Type("attack", "wait 0.1");
        Assert.True(obstacle.transform.Find("Particles").gameObject.activeSelf);
        Assert.True(obstacle.GetComponent<AudioSource>().isPlaying);
        Assert.True(Field<float>(Find<ThirdPersonCamera>(), "shake") > 0.3f);
        Type("wait 1.5");
        Assert.InRange(mesh.transform.position.y, -2.2f, -1.8f);
        Type("wait 1.6");
        Assert.False(mesh.activeSelf);
    }
}
