/*
 * Holds one fixed set of stat changes and its description for StatsData.ApplyUpgrade, where a zero
 * field means no change. The first six fields are amounts added to stats. attackingSpeed and
 * dashTime are multipliers, and walkSpeed is a fraction added to 1.
 */
using UnityEngine;

public class Upgrade
{
    // Respective values
    public float maxHealth { get; }
    public float recoverHealth { get; }
    public float maxStamina { get; }
    public float attackDamage { get; }
    public float attackImpulse { get; }
    public float dashSpeed { get; }
    public float attackingSpeed { get; }
    public float dashTime { get; }
    public float walkSpeed { get; }

    // Description
    public string description { get; }

    /// <summary>
    /// The arguments follow the property order, and UpgradeData's positional calls rely on it.
    /// </summary>
    public Upgrade(float maxHealthVal, float recoverHealthVal, float maxStaminaVal, float attackDamageVal, float attackImpulseVal, float dashSpeedVal, float attackingSpeedPercent, float dashTimePercent, float walkSpeedPercent, string descriptiontext)
    {
        maxHealth = maxHealthVal;
        recoverHealth = recoverHealthVal;
        maxStamina = maxStaminaVal;
        attackDamage = attackDamageVal;
        attackImpulse = attackImpulseVal;
        dashSpeed = dashSpeedVal;
        attackingSpeed = attackingSpeedPercent;
        dashTime = dashTimePercent;
        walkSpeed = walkSpeedPercent;

        description = descriptiontext;
    }
}
