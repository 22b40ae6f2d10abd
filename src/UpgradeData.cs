/*
 * Defines preset upgrades in three strengths plus trade-off combinations, groups them into pools
 * in Awake, and hands out one at random from a chosen pool. Each pool getter needs Awake to have
 * run, since the arrays start null. The same Upgrade instances are returned on every call, and
 * their properties have only getters, so the presets cannot be changed through them.
 */
using UnityEngine;

public class UpgradeData : MonoBehaviour
{
    // Basic upgrades:
    private Upgrade basicMaxHealthUpgrade = new Upgrade(25.0f, 25.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Increase your maximum health by 25 points.");
    /// <summary>
    /// The max health tiers also heal by the same amount. ApplyUpgrade raises the cap first, so the
    /// new points arrive filled.
    /// </summary>
    private Upgrade mediumMaxHealthUpgrade = new Upgrade(50.0f, 50.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Increase your maximum health by 50 points.");
    private Upgrade largeMaxHealthUpgrade = new Upgrade(75.0f, 75.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Increase your maximum health by 75 points.");

    /// <summary>
    /// RecoverHealth clamps to maxHealth, so the large heal of 100 at 80 of 100 health restores
    /// only 20.
    /// </summary>
    private Upgrade basicRecoverHealthUpgrade = new Upgrade(0.0f, 25.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Recover up to 25 health points.");
    private Upgrade mediumRecoverHealthUpgrade = new Upgrade(0.0f, 50.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Recover up to 50 health points.");
    private Upgrade largeRecoverHealthUpgrade = new Upgrade(0.0f, 100.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Recover up to 100 health points.");

    /// <summary>
    /// Only the cap rises; current stamina fills up to it through RecoverStamina.
    /// </summary>
    private Upgrade basicMaxStaminaUpgrade = new Upgrade(0.0f, 0.0f, 25.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Increase your maximum stamina a bit.");
    private Upgrade mediumMaxStaminaUpgrade = new Upgrade(0.0f, 0.0f, 50.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Increase your maximum stamina.");
    private Upgrade largeMaxStaminaUpgrade = new Upgrade(0.0f, 0.0f, 75.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Increase your maximum stamina a lot.");

    private Upgrade basicAttackDamageUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 10.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Increase your attack a bit.");
    private Upgrade mediumAttackDamageUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 20.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Increase your attack.");
    private Upgrade largeAttackDamageUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 30.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Increase your attack a lot.");

    /// <summary>
    /// These are added to attackImpulse, so the large tier takes the default of 2 to 7.
    /// </summary>
    private Upgrade basicAttackImpulseUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Your attacks push enemies a bit further away.");
    private Upgrade mediumAttackImpulseUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 2.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Your attacks push enemies further away.");
    private Upgrade largeAttackImpulseUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 5.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Your attacks push enemies much further away.");

    /// <summary>
    /// These are added to dashSpeed, so the large tier takes the default of 5 to 10.
    /// </summary>
    private Upgrade basicDashSpeedUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 0.0f, 0.0f, 0.0f, "Your dash is a bit faster.");
    private Upgrade mediumDashSpeedUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 2.0f, 0.0f, 0.0f, 0.0f, "Your dash is faster.");
    private Upgrade largeDashSpeedUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 5.0f, 0.0f, 0.0f, 0.0f, "Your dash is much faster.");

    /// <summary>
    /// For attack speed, values over 1 make attacks faster: 2.0 halves the attacking time, and
    /// 1.0 would leave it unchanged.
    /// </summary>
    private Upgrade basicAttackSpeedUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.2f, 0.0f, 0.0f, "Your attack is a bit faster.");
    /// <summary>
    /// At 1.5 the state machine gets 1 / 1.5, about 0.67 of the attacking time, and the animator
    /// plays at 1.5.
    /// </summary>
    private Upgrade mediumAttackSpeedUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.5f, 0.0f, 0.0f, "Your attack is faster.");
    private Upgrade largeAttackSpeedUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 2.0f, 0.0f, 0.0f, "Your attack is much faster.");

    /// <summary>
    /// For dash time, values over 1 lengthen the dash, so 2.0 gives twice the length.
    /// </summary>
    private Upgrade basicDashTimeUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.2f, 0.0f, "Your dash is a bit longer.");
    /// <summary>
    /// At 1.5 the dash lasts 1.5 times as long and its animation plays at 1 / 1.5, about 0.67
    /// speed.
    /// </summary>
    private Upgrade mediumDashTimeUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.5f, 0.0f, "Your dash is longer.");
    private Upgrade largeDashTimeUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 2.0f, 0.0f, "Your dash is much longer.");

    /// <summary>
    /// At 0.2, walk speed 100 becomes 120 and turn speed 1 becomes 1.2; each further walk upgrade
    /// multiplies again.
    /// </summary>
    private Upgrade basicWalkSpeedUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.2f, "You walk a bit faster.");
    private Upgrade mediumWalkSpeedUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.5f, "You walk faster.");
    private Upgrade largeWalkSpeedUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, "You walk much faster.");

    /// <summary>
    /// Each tier lists the same nine kinds in the same order, so a random pick gives each kind a
    /// one in nine chance.
    /// </summary>
    private Upgrade[] basicUpgradesArray;

    private Upgrade[] mediumUpgradesArray;

    private Upgrade[] largeUpgradesArray;

    // Combination upgrades:
    private Upgrade combinationOneUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 30.0f, 0.0f, 0.0f, 0.5f, 0.0f, 0.0f, "Your attack is more powerful, but also slower.");
    /// <summary>
    /// Walk speed drops to 0.75 times here, since StatsData multiplies by 1 + (-0.25).
    /// </summary>
    private Upgrade combinationTwoUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.5f, 0.0f, 0.0f, -0.25f, "Your dash is faster, but your walk speed is slower.");
    /// <summary>
    /// Lowering max health by 50 leaves current health where it is; only a later RecoverHealth call
    /// clamps it to the lower cap.
    /// </summary>
    private Upgrade combinationThreeUpgrade = new Upgrade(-50.0f, 0.0f, 0.0f, 50.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Your attack is much more powerful, but your maximum health is lower.");
    /// <summary>
    /// Dash time 0.2 cuts the dash to a fifth and plays its animation five times as fast, while
    /// walk speed 2.0 makes walking three times as fast.
    /// </summary>
    private Upgrade combinationFourUpgrade = new Upgrade(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.2f, 2.0f, "Your walk speed is much faster, but your dash is very short.");
    /// <summary>
    /// ApplyUpgrade adds -40, so the default attack damage of 50 falls to 10.
    /// </summary>
    private Upgrade combinationFiveUpgrade = new Upgrade(0.0f, 0.0f, 50.0f, -40.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, "Your maximum stamina is higher, but your attack deals less damage.");

    /// <summary>
    /// There are five combinations, so each has a one in five chance. The first uses attack speed
    /// 0.5, which doubles the attacking time and halves the attack animation speed.
    /// </summary>
    private Upgrade[] combinationUpgradesArray;

    void Awake()
    {
        basicUpgradesArray = new Upgrade[]{
            basicMaxHealthUpgrade,
            basicRecoverHealthUpgrade,
            basicMaxStaminaUpgrade,
            basicAttackDamageUpgrade,
            basicAttackImpulseUpgrade,
            basicDashSpeedUpgrade,
            basicAttackSpeedUpgrade,
            basicDashTimeUpgrade,
            basicWalkSpeedUpgrade
        };

        mediumUpgradesArray = new Upgrade[]{
            mediumMaxHealthUpgrade,
            mediumRecoverHealthUpgrade,
            mediumMaxStaminaUpgrade,
            mediumAttackDamageUpgrade,
            mediumAttackImpulseUpgrade,
            mediumDashSpeedUpgrade,
            mediumAttackSpeedUpgrade,
            mediumDashTimeUpgrade,
            mediumWalkSpeedUpgrade
        };

        largeUpgradesArray = new Upgrade[]{
            largeMaxHealthUpgrade,
            largeRecoverHealthUpgrade,
            largeMaxStaminaUpgrade,
            largeAttackDamageUpgrade,
            largeAttackImpulseUpgrade,
            largeDashSpeedUpgrade,
            largeAttackSpeedUpgrade,
            largeDashTimeUpgrade,
            largeWalkSpeedUpgrade
        };

        combinationUpgradesArray = new Upgrade[]{
            combinationOneUpgrade,
            combinationTwoUpgrade,
            combinationThreeUpgrade,
            combinationFourUpgrade,
            combinationFiveUpgrade
        };
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1. The
    /// other three getters work the same way on their own pools.
    /// </summary>
    public Upgrade GetRandomUpgrade_Basic()
    {
        int index = Random.Range(0, basicUpgradesArray.Length);

        return basicUpgradesArray[index];
    }

    public Upgrade GetRandomUpgrade_Medium()
    {
        int index = Random.Range(0, mediumUpgradesArray.Length);

        return mediumUpgradesArray[index];
    }

    public Upgrade GetRandomUpgrade_Large()
    {
        int index = Random.Range(0, largeUpgradesArray.Length);

        return largeUpgradesArray[index];
    }

    public Upgrade GetRandomUpgrade_Combination()
    {
        int index = Random.Range(0, combinationUpgradesArray.Length);

        return combinationUpgradesArray[index];
    }
}
