/*
 * Keeps one creature's health, stamina, movement and combat stats, read through getters and
 * changed through damage, stamina and upgrade methods. Awake fills health and stamina to their
 * maxima and finds the camera rig so hits can shake it. Only on the object tagged Player does it
 * also fetch the state machine and animator that the attack-speed, dash-time and walk-speed
 * upgrades drive. ApplyUpgrade routes each nonzero field of an Upgrade to its matching method.
 */
using UnityEngine;

public class StatsData : MonoBehaviour
{
    [Header("Values")]
    [SerializeField]
    private float maxHealth = 100.0f;
    [SerializeField]
    private float walkSpeed = 100.0f;
    [SerializeField]
    private float turnSpeed = 1.0f;
    [SerializeField]
    private float attackDamage = 50.0f;
    [SerializeField]
    private float attackImpulse = 2.0f;
    [SerializeField]
    private float dashSpeed = 5.0f;

    [Space]
    [Header("Stamina (only player)")]
    [SerializeField]
    private float maxStamina = 100.0f;
    [SerializeField]
    private float staminaRecoverySpeed = 20.0f;
    [SerializeField]
    private float staminaForAttack = 50.0f;
    [SerializeField]
    private float staminaForDash = 30.0f;

    [SerializeField]
    private float shakeOnHit = 0.2f;

    [Space]
    [Header("Other")]
    [SerializeField]
    private bool godMode = false;

    private float health;
    /// <summary>
    /// LoseStamina and RecoverStamina keep this between 0 and maxStamina.
    /// </summary>
    private float stamina;
    private ThirdPersonCamera cameraScript;

    // References needed for upgrading variables only the player has:
    private PlayerStateMachine playerStateMachine;
    /// <summary>
    /// Both stay null on objects not tagged Player, so UpgradeAttackingSpeed, UpgradeDashTime and
    /// UpgradeWalkSpeed need the player's StatsData.
    /// </summary>
    private Animator playerAnimator;

    // Init values for upgrades:
    private float initMaxHealth;
    private float initMaxStamina;
    private float initStaminaRecoverySpeed;
    private float initWalkSpeed;
    private float initTurnSpeed;
    private float initAttackDamage;
    private float initAttackImpulse;
    private float initDashSpeed;

    void Awake()
    {
        health = maxHealth;
        stamina = maxStamina;
        // Every creature with this component needs an object tagged Camera System carrying
        // ThirdPersonCamera, since AddDamage shakes it.
        cameraScript = GameObject.FindWithTag("Camera System").GetComponent<ThirdPersonCamera>();

        if (gameObject.CompareTag("Player"))
        {
            playerStateMachine = GetComponent<PlayerStateMachine>();
            playerAnimator = GetComponent<Animator>();
        }

        // Init values:
        initMaxHealth = maxHealth;
        initMaxStamina = maxStamina;
        initStaminaRecoverySpeed = staminaRecoverySpeed;
        initWalkSpeed = walkSpeed;
        initTurnSpeed = turnSpeed;
        initAttackDamage = attackDamage;
        initAttackImpulse = attackImpulse;
        initDashSpeed = dashSpeed;
    }

    public float GetMaxHealth()
    {
        return maxHealth;
    }

    public float GetHealth()
    {
        return health;
    }

    public float GetMaxStamina()
    {
        return maxStamina;
    }

    public float GetStamina()
    {
        return stamina;
    }

    public float GetStaminaForAttack()
    {
        return staminaForAttack;
    }

    public float GetStaminaForDash()
    {
        return staminaForDash;
    }

    public float GetWalkSpeed()
    {
        return walkSpeed;
    }

    public float GetTurnSpeed()
    {
        return turnSpeed;
    }

    public float GetAttackDamage()
    {
        return attackDamage;
    }

    public float GetAttackImpulse()
    {
        return attackImpulse;
    }

    public float GetDashSpeed()
    {
        return dashSpeed;
    }

    /// <summary>
    /// The cost is taken even when it is larger than what is left: stamina 20 minus a dash cost of
    /// 30 ends at 0, not -10.
    /// </summary>
    public void LoseStamina(float value)
    {
        stamina -= value;

        if (stamina < 0.0f)
        {
            stamina = 0.0f;
        }
    }

    /// <summary>
    /// Scaled by Time.deltaTime, so calling it every frame restores staminaRecoverySpeed points per
    /// second, 20 by default, up to maxStamina.
    /// </summary>
    public void RecoverStamina()
    {
        stamina += staminaRecoverySpeed * Time.deltaTime;
        stamina = Mathf.Clamp(stamina, 0.0f, maxStamina);
    }

    /// <summary>
    /// In god mode health is untouched but the camera still shakes. Health has no lower clamp and
    /// can go below zero.
    /// </summary>
    public void AddDamage(float damage)
    {
        if (godMode == false)
        {
            health -= damage;
        }

        cameraScript.AddShake(shakeOnHit);
    }

    /// <summary>
    /// Zero or negative health counts as dead, so damage past zero still registers.
    /// </summary>
    public bool isCreatureDead()
    {
        if (health > 0.0f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only the cap moves. Current health stays as it is until RecoverHealth, which clamps to the
    /// new cap.
    /// </summary>
    public void UpgradeMaxHealth(float value)
    {
        maxHealth += value;
    }

    public void RecoverHealth(float value)
    {
        health += value;

        if (health > maxHealth)
        {
            health = maxHealth;
        }
    }

    /// <summary>
    /// Current stamina is not raised; RecoverStamina fills it toward the new cap over time.
    /// </summary>
    public void UpgradeMaxStamina(float value)
    {
        maxStamina += value;
    }

    public void UpgradeAttackDamage(float value)
    {
        attackDamage += value;
    }

    public void UpgradeAttackImpulse(float value)
    {
        attackImpulse += value;
    }

    public void UpgradeDashSpeed(float value)
    {
        dashSpeed += value;
    }

    /// <summary>
    /// The value is a speed multiplier: 2 halves attacking time and doubles animation speed. It
    /// replaces the animator value instead of stacking, and zero would divide by zero.
    /// </summary>
    public void UpgradeAttackingSpeed(float percent)
    {
        playerStateMachine.ModifyAttackingTime(1.0f / percent);
        playerAnimator.SetFloat("_attackSpeedMultiplier", percent);
    }

    /// <summary>
    /// The factor goes to the state machine as is and its inverse to the animator, so 2.0 doubles
    /// the dash length and plays the animation at 0.5 speed.
    /// </summary>
    public void UpgradeDashTime(float percent)
    {
        playerStateMachine.ModifyDashTime(percent);
        playerAnimator.SetFloat("_dashSpeedMultiplier", 1.0f / percent);
    }

    /// <summary>
    /// Walk and turn speed grow by 1 + value, so 0.2 makes 100 into 120; the walk animation speeds
    /// up by the same 1 + value.
    /// </summary>
    public void UpgradeWalkSpeed(float percent)
    {
        walkSpeed *= 1.0f + percent;
        turnSpeed *= 1.0f + percent;
        playerAnimator.SetFloat("_walkSpeedMultiplier", 1.0f + percent);
    }

    /// <summary>
    /// Zero fields are skipped, which keeps the multiplier upgrades from ever getting a zero
    /// factor. Max health is raised before healing, so at 100 of 100 health an upgrade of 25 and 25
    /// lifts the cap to 125 and then heals to 125.
    /// </summary>
    public void ApplyUpgrade(Upgrade upgrade)
    {
        if (upgrade.maxHealth != 0.0f) { UpgradeMaxHealth(upgrade.maxHealth); }
        if (upgrade.recoverHealth != 0.0f) { RecoverHealth(upgrade.recoverHealth); }
        if (upgrade.maxStamina != 0.0f) { UpgradeMaxStamina(upgrade.maxStamina); }
        if (upgrade.attackDamage != 0.0f) { UpgradeAttackDamage(upgrade.attackDamage); }
        if (upgrade.attackImpulse != 0.0f) { UpgradeAttackImpulse(upgrade.attackImpulse); }
        if (upgrade.dashSpeed != 0.0f) { UpgradeDashSpeed(upgrade.dashSpeed); }
        if (upgrade.attackingSpeed != 0.0f) { UpgradeAttackingSpeed(upgrade.attackingSpeed); }
        if (upgrade.dashTime != 0.0f) { UpgradeDashTime(upgrade.dashTime); }
        if (upgrade.walkSpeed != 0.0f) { UpgradeWalkSpeed(upgrade.walkSpeed); }
    }
}
