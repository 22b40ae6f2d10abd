/*
 * Runs an enemy as a timed state machine, calling one EnemyMovement step each frame for the
 * current state and switching states on reach checks, random rolls and elapsed time. It waits in
 * Spawn until Spawn() is called, then cycles through Idle, moving, attacking or dashing, and a
 * short Waiting pause. It owns the goal point, either the player or the home position, and passes
 * it to EnemyMovement whenever it changes. Hits arrive through TryToGetHurt, which adds damage to
 * StatsData and starts the hurt or death chain; the death chain ends by telling the parent
 * RoomController and destroying the object.
 */
using UnityEngine;

public class EnemyStateMachine : MonoBehaviour
{
    /// <summary>
    /// Read in Idle when the goal is in reach; any other value is reset to 0 and the enemy stays
    /// Idle for that frame.
    /// </summary>
    [Tooltip("0: regular attack, 1: dash")] [SerializeField] private int preferredAttackMode = 0;
    /// <summary>
    /// Any value other than 0, 1 or 2 is reset to 0 the next time FreeMove runs.
    /// </summary>
    [Tooltip("0: walk, 1: dash, 2: walk & dash randomly")] [SerializeField] private int preferredMovementMode = 0;
    [SerializeField] private bool isBoss = false;
    [SerializeField] private GameObject healthbarPrefab;

    [Header("Enemy Characteristics")]
    [SerializeField] private float reachRange = 0.8f;
    /// <summary>
    /// Chance from 0 to 100 that each Idle pass sends the enemy home instead of at the player; 30
    /// gives about three in ten.
    /// </summary>
    [SerializeField] private float returnHomePercent = 30.0f;

    [Space]
    [Header("Audio")]
    [SerializeField] private AudioClip hurtAudio;
    [SerializeField] private AudioClip deathAudio;
    [SerializeField] private AudioClip dashAudio;
    [SerializeField] private AudioClip attackAudio;
    [SerializeField] private AudioClip stepAudio;

    [Space]
    [Header("Overrides")]
    [SerializeField] private bool overrideAttackImpulse = false;

    // States
    private enum State
    {
        FreeMove,
        Idle,
        Attacking,
        Dashing_Load,
        Dashing_Perform,
        Shielding,
        Waiting,
        Hurting_Moving,
        Hurting_Stopped,
        Dead_Moving,
        Dead_Stopped,
        Spawn,
    }
    private State enemyState = State.Spawn;
    private EnemyMovement enemyMovementScript;
    /// <summary>
    /// Only isTimerDone advances it, and every way into Idle zeroes it, so a timed state entered
    /// from Idle or FreeMove starts at zero.
    /// </summary>
    private float actionTimer;

    [Space]
    [Header("Timers")]
    [SerializeField] private float waitingTime = 0.25f;
    [SerializeField] private float attackingTime = 1.0f;
    [SerializeField] private float loadDashTime = 1.0f;
    [SerializeField] private float dashTime = 1.0f;
    [SerializeField] private float hurtingMovingTime = 1.0f;
    [SerializeField] private float hurtingStoppedTime = 1.0f;
    [SerializeField] private float deadMovingTime = 1.0f;
    [SerializeField] private float deadStoppedTime = 1.0f;

    private StatsData statsData;

    /// <summary>
    /// Set to the spawn position in Awake; it is the goal when the enemy returns home.
    /// </summary>
    public Vector3 homePosition;

    private enum TargetType 
    { 
        PlayerPos,
        HomePos,
    }
    private TargetType targetType = TargetType.PlayerPos;
    private Vector3 targetPosition;

    private GameObject player;

    [Space]
    [Header("Healthbar Info")]
    [SerializeField] private float healthbarHeight = 2.0f;
    private EnemyHealthBarScript healthbarScript;
    private bool hasDisplayedHealthbar = false;

    [SerializeField] private float newAttackImpulse = 3.0f;

    private RoomController roomController;

    private AudioSource audioSource;
    private float initPitch;

    void Awake()
    {
        enemyState = State.Spawn;
        enemyMovementScript = GetComponent<EnemyMovement>();

        statsData = GetComponent<StatsData>();

        player = GameObject.FindWithTag("Player");

        homePosition = transform.position;
        SetTargetType(TargetType.PlayerPos);

        // Expects the object's parent to carry a RoomController, which DestroySelf reports to.
        roomController = transform.parent.GetComponent<RoomController>();

        audioSource = GetComponent<AudioSource>();
        // Saved so hurt and death sounds can undo the pitch set by the footstep, attack and dash
        // sounds.
        initPitch = audioSource.pitch;
    }

    private void Update()
    {
        switch (enemyState)
        {
            case State.Spawn:
                break;
            
            case State.Idle:
                enemyMovementScript.StandBy(statsData.GetTurnSpeed());

                // Takes a snapshot of the player's position; only FreeMove refreshes it.
                SetTargetType(TargetType.PlayerPos);

                if (isTargetInsideRange())
                {
                    switch (preferredAttackMode)
                    {
                        case 0:
                            enemyMovementScript.BeginAttack();
                            enemyState = State.Attacking;
                            break;

                        case 1:
                            enemyMovementScript.BeginDash();
                            enemyState = State.Dashing_Load;
                            break;

                        default:
                            preferredAttackMode = 0;
                            break;
                    }
                    
                    // This break leaves the outer switch, so an enemy within reach skips the
                    // wandering choice below.
                    break;
                }

                if (Random.Range(0.0f, 100.0f) <= returnHomePercent)
                {
                    enemyState = State.FreeMove;
                    SetTargetType(TargetType.HomePos);
                }
                else
                {
                    enemyState = State.FreeMove;
                    SetTargetType(TargetType.PlayerPos);
                }

                // The integer roll gives a one-in-five chance to replace the FreeMove choice with
                // a dash toward the goal just picked.
                if (preferredMovementMode == 2 && Random.Range(0, 5) == 0)
                {
                    enemyMovementScript.BeginDash();
                    enemyState = State.Dashing_Load;
                }
                break;

            case State.FreeMove:
                // Refreshes the goal every frame so a player goal follows the player.
                UpdateTargetType();

                // Walking goes on only while both goal and player are out of reach; reaching
                // either one makes the enemy stand still and wait.
                if (!isTargetInsideRange() && !isPlayerInsideRange())
                {
                    switch (preferredMovementMode)
                    {
                        case 0:
                            enemyMovementScript.Walk(statsData.GetWalkSpeed(), statsData.GetTurnSpeed());
                            break;

                        case 1:
                            enemyMovementScript.BeginDash();
                            enemyState = State.Dashing_Load;
                            break;

                        case 2:
                            enemyMovementScript.Walk(statsData.GetWalkSpeed(), statsData.GetTurnSpeed());
                            break;
                        
                        default:
                            preferredMovementMode = 0;
                            break;
                    }
                }
                else
                {
                    enemyMovementScript.StandBy(statsData.GetTurnSpeed());
                    enemyState = State.Waiting;
                }
                break;
            
            case State.Attacking:
                enemyMovementScript.AttackUpdate();

                if (isTimerDone(attackingTime))
                {
                    enemyState = State.Idle;
                    ResetTimer();
                }
                break;

            case State.Dashing_Load:
                enemyMovementScript.DashLoadUpdate(statsData.GetTurnSpeed());

                if (isTimerDone(loadDashTime))
                {
                    enemyState = State.Dashing_Perform;
                    ResetTimer();
                }
                break;
            
            case State.Dashing_Perform:
                enemyMovementScript.DashUpdate(statsData.GetDashSpeed(), statsData.GetTurnSpeed());

                // isTimerDone runs first, so the timer advances even on the frame the player comes
                // into reach.
                if (isTimerDone(dashTime) || isPlayerInsideRange())
                {
                    enemyState = State.Waiting;
                    ResetTimer();
                }
                break;

            case State.Shielding:
                break;
            
            case State.Waiting:
                // Waiting is the shared pause after moving, dashing and being hurt, before Idle
                // picks the next action.
                if (isTimerDone(waitingTime))
                {
                    enemyState = State.Idle;
                    ResetTimer();
                }
                break;

            case State.Hurting_Moving:
                enemyMovementScript.HurtUpdate_Moving(statsData.GetTurnSpeed());

                if (isTimerDone(hurtingMovingTime))
                {
                    enemyState = State.Hurting_Stopped;
                    ResetTimer();
                }
                break;

            case State.Hurting_Stopped:
                enemyMovementScript.HurtUpdate_Stopped(statsData.GetTurnSpeed());

                if (isTimerDone(hurtingStoppedTime))
                {
                    enemyState = State.Waiting;
                    ResetTimer();
                }
                break;

            case State.Dead_Moving:
                enemyMovementScript.DeathUpdate_Moving(statsData.GetTurnSpeed());

                if (isTimerDone(deadMovingTime))
                {
                    enemyState = State.Dead_Stopped;
                    ResetTimer();
                }
                break;

            case State.Dead_Stopped:
                enemyMovementScript.DeathUpdate_Stopped(statsData.GetTurnSpeed());

                if (isTimerDone(deadStoppedTime))
                {
                    DestroySelf();
                }
                break;

            default:
                enemyState = State.Idle;
                break;
        }
    }

    private void ResetTimer()
    {
        actionTimer = 0.0f;
    }

    /// <summary>
    /// Adds this frame's time before comparing, so the active state must call it once per frame;
    /// waitingTime 0.25 at 50 fps is met on the 13th call, at 0.26.
    /// </summary>
    private bool isTimerDone(float targetTime)
    {
        actionTimer += Time.deltaTime;

        if (actionTimer >= targetTime)
        {
            return true;
        }

        return false;
    }

    private bool isTargetInsideRange()
    {
        if (Vector3.Distance(transform.position, targetPosition) <= reachRange)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool isPlayerInsideRange()
    {
        if (Vector3.Distance(transform.position, player.transform.position) <= reachRange)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// A health bar is created on the first hit even if that hit is ignored. While hurt or dead,
    /// further hits are ignored for hurtingMovingTime plus hurtingStoppedTime.
    /// </summary>
    public void TryToGetHurt(float attackDamage, float attackImpulse, Vector3 collisionPoint)
    {
        SpawnHealthbar();
        
        if (enemyState != State.Dead_Moving 
            && enemyState != State.Dead_Stopped
            && enemyState != State.Hurting_Moving
            && enemyState != State.Hurting_Stopped
        )
        {
            statsData.AddDamage(attackDamage);

            if (overrideAttackImpulse)
            {
                attackImpulse = newAttackImpulse;
            }

            if (statsData.isCreatureDead())
            {
                enemyState = State.Dead_Moving;
                enemyMovementScript.BeginDeath(attackImpulse, collisionPoint);
                // SpawnHealthbar at the top makes sure healthbarScript is set before this call.
                healthbarScript.DestroySelf();

                audioSource.pitch = initPitch;
                PlayAudio(deathAudio);
            }
            else
            {
                enemyState = State.Hurting_Moving;
                enemyMovementScript.BeginHurt(attackImpulse, collisionPoint);

                audioSource.pitch = initPitch;
                PlayAudio(hurtAudio);
            }

            // Zeroed so the hurt or death chain starts its timer fresh, whatever state was cut
            // off; a hit during Spawn also leaves Spawn this way.
            ResetTimer();
        }
    }

    private void DestroySelf()
    {
        roomController.DecreaseNumberOfNpcs();
        Destroy(gameObject);
    }

    /// <summary>
    /// Both target methods pass the goal to EnemyMovement so the two components steer to the same
    /// point; the default arms only catch out-of-range enum values.
    /// </summary>
    private void SetTargetType(TargetType newTargetType)
    {
        targetType = newTargetType;

        switch (targetType)
        {
            case TargetType.PlayerPos:
                targetPosition = player.transform.position;
                break;
            
            case TargetType.HomePos:
                targetPosition = homePosition;
                break;

            default:
                targetType = TargetType.PlayerPos;
                targetPosition = player.transform.position;
                break;
        }

        enemyMovementScript.SetTargetPosition(targetPosition);
    }

    private void UpdateTargetType()
    {
        switch (targetType)
        {
            case TargetType.PlayerPos:
                targetPosition = player.transform.position;
                break;
            
            case TargetType.HomePos:
                targetPosition = homePosition;
                break;

            default:
                targetType = TargetType.PlayerPos;
                targetPosition = player.transform.position;
                break;
        }

        enemyMovementScript.SetTargetPosition(targetPosition);
    }

    public void Spawn()
    {
        // Acts only from Spawn, so repeat calls or calls after a hit change nothing.
        if (enemyState == State.Spawn)
        {
            SpawnHealthbar();
            enemyState = State.Idle;
        }
    }

    private void SpawnHealthbar()
    {
        if (!hasDisplayedHealthbar)
        {
            GameObject healthbar = Instantiate(healthbarPrefab, transform.position, transform.rotation);
            // With false as the second argument, the pose given to Instantiate is kept as local
            // values under the enemy's parent.
            healthbar.transform.SetParent(transform.parent, false);

            healthbarScript = healthbar.GetComponent<EnemyHealthBarScript>();
            healthbarScript.Spawn(
                statsData, 
                healthbarHeight,
                isBoss
            );

            hasDisplayedHealthbar = true;
        }
    }

    private void PlayAudio(AudioClip clip)
    {
        // Swapping the clip and playing restarts the shared source, so a new sound cuts off one
        // still playing.
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void PlayFootstepAudio()
    {
        float randomPitch = Random.Range(0.7f, 0.9f);
        audioSource.pitch = randomPitch;
        PlayAudio(stepAudio);
    }

    public void PlayAttackAudio()
    {
        audioSource.pitch = 0.7f;
        PlayAudio(attackAudio);
    }

    public void PlayDashAudio()
    {
        audioSource.pitch = 0.6f;
        PlayAudio(dashAudio);
    }
}
