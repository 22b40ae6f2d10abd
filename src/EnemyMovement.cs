/*
 * Moves and turns an enemy through its CharacterController and drives its Animator, running one
 * per-frame step that another component picks: walk, stand, dash wind-up, dash, attack, and hurt
 * or death knockback. Callers set a goal point through SetTargetPosition, and each step reads it
 * to steer. The Begin methods fire animator triggers and fill shared state (dashDirection,
 * impulse, the dash flag) that the matching update methods then use every frame. Turning goes
 * through RotateCharacter, which checks two forward rays against the obstacle layer before turning
 * toward the goal.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class EnemyMovement : MonoBehaviour
{
    [Header("Free Movement")]
    
    [SerializeField] private float turnTolerance = 1.0f;
    /// <summary>
    /// Taken off the vertical speed on each Walk and StandBy call, not added up, so the enemy falls
    /// at a constant gravity units per second: 20 at 50 fps is 0.4 units per frame.
    /// </summary>
    [SerializeField] private float gravity = 20.0f;
    [SerializeField] private float obstacleTolerance = 1.0f;

    [Space]
    [Header("Debug Options")]
    
    [SerializeField] private bool isDebug = false;
    /// <summary>
    /// Must be assigned even with isDebug off, because Awake calls SetActive on it in both
    /// branches.
    /// </summary>
    [SerializeField] private Transform debugTargetSphereTransform;

    private GameObject player;
    private CharacterController characterController;

    private Vector3 targetPosition;
    private Vector3 walkDirection;

    private Animator animator;

    /// <summary>
    /// Shared by dash and knockback: DashLoadUpdate sets it toward the goal, and BeginHurt and
    /// BeginDeath overwrite it with a flat direction away from the hit.
    /// </summary>
    private Vector3 dashDirection;
    private float impulse;

    [Space]
    [Header("Other Parameters")]
    
    [SerializeField] private float animationBlendSpeed = 1.0f;
    /// <summary>
    /// Moves toward 0 while turning left and toward 1 while turning right, and eases back to 0.5
    /// when facing the goal; it feeds the _walkDirBlend parameter.
    /// </summary>
    private float animationBlend = 0.5f;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player");

        targetPosition = transform.position;

        characterController = GetComponent<CharacterController>();

        // Create obstacle mask
        obstacleMask = LayerMask.GetMask("Obstacles");
        characterRadius = characterController.radius;

        if (isDebug)
        {
            debugTargetSphereTransform.gameObject.SetActive(true);
        }
        else
        {
            debugTargetSphereTransform.gameObject.SetActive(false);
        }

        animator = GetComponent<Animator>();
        animator.SetBool("_isIdle", true);
        animator.SetBool("_isWalking", false);
    }

    public void Walk(float walkSpeed, float turnSpeed)
    {
        animator.SetBool("_isIdle", false);
        animator.SetBool("_isWalking", true);

        UpdateDebugSphere();

        // Rotation of self
        RotateCharacter(turnSpeed);

        // Movement of self
        walkDirection = transform.forward * walkSpeed;
        // walkDirection is rebuilt on every call, so only the current heading and walkSpeed count;
        // the move is scaled by Time.deltaTime.
        walkDirection.y -= gravity;
        characterController.Move(walkDirection * Time.deltaTime);
    }

    public void StandBy(float turnSpeed)
    {
        animator.SetBool("_isWalking", false);
        animator.SetBool("_isIdle", true);
        animationBlend = 0.5f;

        walkDirection = Vector3.zero;

        UpdateDebugSphere();

        // Rotation of self
        RotateCharacter(turnSpeed);

        walkDirection.y -= gravity;
        characterController.Move(walkDirection * Time.deltaTime);
    }

    private int obstacleMask;
    private float characterRadius;

    // Checks for obstacles
    private void RotateCharacter(float turnSpeed)
    {
        // Each ray starts one radius plus obstacleTolerance to the side and reaches five radii
        // forward on the Obstacles layer only; with radius 0.5 and tolerance 1 that is 1.5 units
        // out and 2.5 units ahead.
        bool willCollideLeft = Physics.Raycast(transform.position - transform.right * (characterRadius + obstacleTolerance), transform.forward, characterRadius * 5, obstacleMask);
        bool willCollideRight = Physics.Raycast(transform.position + transform.right * (characterRadius + obstacleTolerance), transform.forward, characterRadius * 5, obstacleMask);

        if (willCollideLeft)
        {
            AvoidObstacle(1, turnSpeed);
        }
        
        // A left hit turns right and a right hit turns left; if both hit, the two equal turns
        // cancel this frame. Turning toward the goal runs only when neither ray hits.
        if (willCollideRight)
        {
            AvoidObstacle(0, turnSpeed);
        }
        else if (!willCollideLeft)
        {
            // Do not avoid anything and just rotate towards target
            RotateTowardsTarget(turnSpeed);
        }
    }

    private void RotateTowardsTarget(float turnSpeed)
    {
        Vector2 selfDirVec = new Vector2(transform.forward.x, transform.forward.z);
        // Angle on the ground plane from the goal direction to the facing, in degrees; facing +z
        // with the goal on +x gives +90, so the branch below yaws right.
        float angle = Vector2.SignedAngle(
            new Vector2(targetPosition.x - transform.position.x, 
            targetPosition.z - transform.position.z),
            selfDirVec);

        if (angle < -turnTolerance)
        {
            transform.Rotate(0, -turnSpeed * Time.deltaTime, 0);
                
            animationBlend -= animationBlendSpeed * Time.deltaTime;
            animationBlend = Mathf.Clamp(animationBlend, 0.0f, 1.0f);
        }
        else if (angle > turnTolerance)
        {
            transform.Rotate(0, turnSpeed * Time.deltaTime, 0);
                
            animationBlend += animationBlendSpeed * Time.deltaTime;
            animationBlend = Mathf.Clamp(animationBlend, 0.0f, 1.0f);
        }
        else 
        {
            // Eases the blend back toward 0.5 and clamps so it stops there; at blend speed 1 and
            // 50 fps it moves 0.02 per frame, so 25 frames from 1.
            if (animationBlend < 0.5)
            {
                animationBlend += animationBlendSpeed * Time.deltaTime;
                animationBlend = Mathf.Clamp(animationBlend, 0.0f, 0.5f);
            }
            else if (animationBlend > 0.5)
            {
                animationBlend -= animationBlendSpeed * Time.deltaTime;
                animationBlend = Mathf.Clamp(animationBlend, 0.5f, 1.0f);
            }
        }

        animator.SetFloat("_walkDirBlend", animationBlend);
    }

    /// <summary>
    /// Direction 0 yaws left and any other value yaws right, at turnSpeed degrees per second.
    /// </summary>
    private void AvoidObstacle(int direction, float turnSpeed)
    {
        if (direction == 0)
        {
            transform.Rotate(0, -turnSpeed * Time.deltaTime, 0);
        }
        else
        {
            transform.Rotate(0, turnSpeed * Time.deltaTime, 0);
        }
    }

    public void BeginDash()
    {
        hasDashBeenActivated = false;
        walkDirection = Vector3.zero;
    }

    public void DashLoadUpdate(float turnSpeed)
    {
        // The goal is then parked one unit ahead on this line and the enemy does not move while
        // winding up, so the direction stays fixed to where the goal was on the first wind-up
        // frame.
        dashDirection = targetPosition - transform.position;
        dashDirection.Normalize();

        UpdateDebugSphere();

        targetPosition = transform.position + dashDirection;

        RotateCharacter(turnSpeed * 3.0f);
    }

    public void DashUpdate(float dashSpeed, float turnSpeed)
    {
        if (!hasDashBeenActivated)
        {
            hasDashBeenActivated = true;

            animator.ResetTrigger("_dash");
            animator.SetTrigger("_dash");
        }
        
        characterController.Move(dashDirection * dashSpeed * Time.deltaTime);

        UpdateDebugSphere();

        // Keeps the goal one unit ahead on the dash line so RotateCharacter aims along the dash.
        SetTargetPosition(transform.position + dashDirection);

        RotateCharacter(turnSpeed * 3.0f);
    }

    public void BeginAttack()
    {
        animator.ResetTrigger("_attack");
        animator.SetTrigger("_attack");
        walkDirection = Vector3.zero;
    }

    public void AttackUpdate()
    {

    }

    /// <summary>
    /// The flat direction away from the hit drives the slide at attackImpulse units per second in
    /// HurtUpdate_Moving, while the goal at the hit point makes the enemy turn to face it.
    /// </summary>
    public void BeginHurt(float attackImpulse, Vector3 collisionPoint)
    {
        animator.ResetTrigger("_hurt");
        animator.SetTrigger("_hurt");

        dashDirection = transform.position - collisionPoint;
        dashDirection.y = 0;
        dashDirection.Normalize();

        SetTargetPosition(collisionPoint);

        impulse = attackImpulse;

        walkDirection = Vector3.zero;
    }

    public void HurtUpdate_Moving(float turnSpeed)
    {
        characterController.Move(dashDirection * impulse * Time.deltaTime);
        RotateTowardsTarget(turnSpeed * 3.0f);
    }

    public void HurtUpdate_Stopped(float turnSpeed)
    {
        RotateTowardsTarget(turnSpeed * 3.0f);
    }

    public void BeginDeath(float attackImpulse, Vector3 collisionPoint)
    {
        animator.ResetTrigger("_die");
        animator.SetTrigger("_die");

        dashDirection = transform.position - collisionPoint;
        dashDirection.y = 0;
        dashDirection.Normalize();

        SetTargetPosition(collisionPoint);

        impulse = attackImpulse;

        walkDirection = Vector3.zero;
    }

    public void DeathUpdate_Moving(float turnSpeed)
    {
        characterController.Move(dashDirection * impulse * Time.deltaTime);
        RotateTowardsTarget(turnSpeed * 3.0f);
    }

    public void DeathUpdate_Stopped(float turnSpeed)
    {
        RotateTowardsTarget(turnSpeed * 3.0f);
    }

    private void UpdateDebugSphere()
    {
        if (isDebug)
        {
            debugTargetSphereTransform.position = targetPosition;
        }
    }

    public void SetTargetPosition(Vector3 target)
    {
        targetPosition = target;
    }

    /// <summary>
    /// Set by the first DashUpdate after BeginDash so _dash fires once per dash.
    /// </summary>
    private bool hasDashBeenActivated;
}
