using UnityEngine;
using Xunit;

public class StatsTests : Harness
{
    [Fact]
    public void StaminaRecoversWhileMovingFreelyAndTheHudFollows()
    {
        Start("Level_1");
        Type("wait 1", "dash", "wait 1.5");
        StatsData stats = Find<StatsData>();
        // A range rather than an exact value, since stamina is still partway through recovering
        // here.
        Assert.InRange(stats.GetStamina(), 74f, 76f);
        Type("wait 5");
        Assert.Equal(100f, stats.GetStamina());
        // The screen text must also show the full value, not just the stats data.
        Assert.Contains("texts: 100, 100", Game.Screen());
    }
}
