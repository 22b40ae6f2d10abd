/*
 * Moves a CharacterController-driven character relative to the camera pivot's flattened axes, and
 * keeps the Animator's walking, idle and turn-blend parameters in step with that movement.
 * PlayerStateMachine calls a Begin method once when an action starts, then the matching Update
 * method every frame. The Begin methods set the shared fields dashDirection, impulse,
 * targetPosition and walkDirection, which the Update methods read. Every Update method except
 * DashUpdate ends in ApplyGravityAndMove. Fast-mode speed is recomputed whenever a battle room
 * starts or ends a battle, or the fast-mode toggle fires.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    [Space]
    [Header("Debug Options")]
    [SerializeField] private bool isDebug;
    [SerializeField] private Transform debugTargetSphereTransform;

    private InputDealer inputDealer;
    private CharacterController characterController;

    /// <summary>
    /// World point the character turns toward in RotateTowardsTarget; each movement mode sets it in
    /// its own way.
    /// </summary>
    private Vector3 targetPosition;
    /// <summary>
    /// Velocity in units per second handed to ApplyGravityAndMove. AttackUpdate and the hurt and
    /// death updates never rebuild it, so its y keeps dropping by gravity every frame (-20, -40,
    /// -60 with gravity 20) until a Begin method or FreeMoveUpdate assigns it again.
    /// </summary>
    private Vector3 walkDirection;
    private Animator animator;
    private Transform cameraPivotTransform;

    private GameObject[] roomArray;
    private bool isInBattle;
    private FastModeController fastModeController;
    private bool shouldUseFastSpeed;

    [Header("Free Movement")]
    [SerializeField] private float turnTolerance = 1f;
    [SerializeField] private float gravity = 20f;

    [Space]
    [Header("Other Parameters")]
    [SerializeField] private float animationBlendSpeed = 1f;
    [SerializeField] private float fastModeSpeedMultiplier = 5f;

    private Vector3 dashDirection;
    private float impulse;
    /// <summary>
    /// Turn blend for the animator: 0.5 means straight ahead, and it drifts toward 0 or 1 while
    /// turning one way or the other.
    /// </summary>
    private float animationBlend = 0.5f;

    private void Awake()
    {
        inputDealer=GameObject.FindWithTag("Input Dealer").GetComponent<InputDealer>();
        targetPosition=transform.position;
        characterController=GetComponent<CharacterController>();
        // The pivot is found by this child path under the object tagged Camera System, so renaming
        // either child breaks the lookup.
        cameraPivotTransform=GameObject.FindWithTag("Camera System").transform.Find("Cam Main Pivot/Cam Zoom Pivot");
        if(isDebug){
            debugTargetSphereTransform.gameObject.SetActive(true);
        }else{
            debugTargetSphereTransform.gameObject.SetActive(false);
        }
        animator=GetComponent<Animator>();
        animator.SetBool("_isWalking",false);
        animator.SetBool("_isIdle",true);
        // Subscribes to every object tagged Battle Room that exists at Awake; OnDestroy removes
        // the same handlers.
        roomArray=GameObject.FindGameObjectsWithTag("Battle Room");
        foreach(GameObject room in roomArray){
            RoomController roomControllerScript=room.GetComponent<RoomController>();
            roomControllerScript.OnBattleStarted+=RoomController_OnBattleStarted;
            roomControllerScript.OnBattleEnded+=RoomController_OnBattleEnded;
        }
        fastModeController = GameObject.FindWithTag("Persistent Container").GetComponent<FastModeController>();
        fastModeController.OnFastModeToggled+=FastModeController_OnFastModeToggled;
        // Must run after the animator is assigned, because ConfigureFastSpeed writes an animator
        // float.
        ConfigureFastSpeed();
    }

    public void FreeMoveUpdate(float walkSpeed,float turnSpeed){
        Vector2 WASD_Input=inputDealer.GetWasdInput();
        if(WASD_Input!=Vector2.zero){
            animator.SetBool("_isIdle",false);
            animator.SetBool("_isWalking",true);
            // The pivot's axes are flattened onto the ground and renormalized, so camera pitch
            // does not shorten or tilt the movement.
            Vector3 mainCameraForward = new Vector3(cameraPivotTransform.forward.x, 0f, cameraPivotTransform.forward.z).normalized;
            Vector3 mainCameraRight = new Vector3(cameraPivotTransform.right.x, 0f, cameraPivotTransform.right.z).normalized;
            // Example: input (1,0) puts the target one unit to the camera's right of the
            // character.
            targetPosition = transform.position + WASD_Input.x * mainCameraRight + WASD_Input.y * mainCameraForward;
            if(isDebug){
                debugTargetSphereTransform.position=targetPosition;
            }
            // The character moves along its own forward and is steered by rotation, so it curves
            // toward the input direction rather than snapping to it.
            RotateTowardsTarget(turnSpeed);
            if(shouldUseFastSpeed){
                // Example: walkSpeed 3 with the multiplier at 5 gives 15 units per second.
                walkDirection=transform.forward*walkSpeed*fastModeSpeedMultiplier;
            }else{
                walkDirection=transform.forward*walkSpeed;
            }
        }else{
            animator.SetBool("_isWalking",false);
            animator.SetBool("_isIdle",true);
            animationBlend=0.5f;
            walkDirection=Vector3.zero;
        }
        ApplyGravityAndMove();
    }

    private void RotateTowardsTarget(float turnSpeed){
        Vector2 playerForward = new Vector2(transform.forward.x, transform.forward.z);
        // Angle in degrees, on the x/z plane, from the direction to the target to the current
        // forward; its sign picks the yaw direction. Within plus or minus turnTolerance, no turn
        // is made.
        float signedAngle = Vector2.SignedAngle(new Vector2(targetPosition.x - transform.position.x, targetPosition.z - transform.position.z), playerForward);
        if(signedAngle<-turnTolerance){
            // Yaw per frame is turnSpeed times frame time. Example: 180 at 60 fps turns 3 degrees
            // per frame.
            transform.Rotate(0f,-turnSpeed * Time.deltaTime,0f);
            animationBlend-=animationBlendSpeed*Time.deltaTime;
            animationBlend=Mathf.Clamp(animationBlend,0f,1f);
        }else if(signedAngle>turnTolerance){
            transform.Rotate(0f,turnSpeed * Time.deltaTime,0f);
            animationBlend+=animationBlendSpeed*Time.deltaTime;
            animationBlend=Mathf.Clamp(animationBlend,0f,1f);
        }else{
            // When roughly aligned, the blend eases back toward 0.5. The clamp to the half it came
            // from makes it stop exactly at 0.5 instead of overshooting.
            if(animationBlend<0.5){
                animationBlend+=animationBlendSpeed*Time.deltaTime;
                animationBlend=Mathf.Clamp(animationBlend,0f,0.5f);
            }else if (animationBlend>0.5){
                animationBlend-=animationBlendSpeed*Time.deltaTime;
                animationBlend=Mathf.Clamp(animationBlend,0.5f,1f);
            }
        }
        animator.SetFloat("_walkDirBlend",animationBlend);
    }

    public void BeginDash(){
        // Resetting first clears a trigger that may still be pending, so only this call's trigger
        // remains set.
        animator.ResetTrigger("_dash");
        animator.SetTrigger("_dash");
        walkDirection=Vector3.zero;
        Vector2 WASD_Input=inputDealer.GetWasdInput();
        // With no meaningful input, the dash defaults to camera-forward.
        if(WASD_Input.magnitude<0.1f){
            WASD_Input=new Vector2(0f,1f);
        }
        Vector3 mainCameraForward = new Vector3(cameraPivotTransform.forward.x, 0f, cameraPivotTransform.forward.z).normalized;
        Vector3 mainCameraRight = new Vector3(cameraPivotTransform.right.x, 0f, cameraPivotTransform.right.z).normalized;
        // Camera right and forward are perpendicular unit vectors, so the dash vector's length
        // equals the input magnitude, which then scales the dash speed.
        dashDirection = WASD_Input.x * mainCameraRight + WASD_Input.y * mainCameraForward;
    }

    public void DashUpdate(float dashSpeed,float turnSpeed){
        // The dash moves the controller directly, and no gravity is applied during it.
        characterController.Move(dashDirection*dashSpeed*Time.deltaTime);
        PrepareExitAnimation();
        // Aiming the target one dash vector ahead makes the character turn to face the dash at
        // triple turn speed.
        targetPosition=transform.position+dashDirection;
        RotateTowardsTarget(turnSpeed*3f);
    }

    public void BeginAttack(){
        animator.ResetTrigger("_attack");
        animator.SetTrigger("_attack");
        walkDirection=Vector3.zero;
    }

    public void AttackUpdate(){
        PrepareExitAnimation();
        ApplyGravityAndMove();
    }

    public void BeginHurt(float attackImpulse, Vector3 collisionPoint){
        animator.ResetTrigger("_hurt");
        animator.SetTrigger("_hurt");
        // Knockback points away from the hit on the ground plane. If the hit lies straight above
        // or below, Normalize yields zero and there is no push.
        dashDirection=transform.position-collisionPoint;
        dashDirection.y=0;
        dashDirection.Normalize();
        // The character turns to face the point it was hit from.
        targetPosition=collisionPoint;
        impulse=attackImpulse;
        walkDirection=Vector3.zero;
    }

    public void HurtUpdate_Moving(float turnSpeed){
        // Knockback moves at impulse units per second. This is a separate Move from the gravity
        // one below, so two moves happen per frame.
        characterController.Move(dashDirection*impulse*Time.deltaTime);
        PrepareExitAnimation();
        RotateTowardsTarget(turnSpeed*3f);
        ApplyGravityAndMove();
    }

    public void HurtUpdate_Stopped(float turnSpeed){
        PrepareExitAnimation();
        RotateTowardsTarget(turnSpeed*3f);
        ApplyGravityAndMove();
    }

    public void BeginDeath(float attackImpulse, Vector3 collisionPoint){
        animator.ResetTrigger("_die");
        animator.SetTrigger("_die");
        dashDirection=transform.position-collisionPoint;
        dashDirection.y=0;
        dashDirection.Normalize();
        targetPosition=collisionPoint;
        impulse=attackImpulse;
        walkDirection=Vector3.zero;
    }

    /// <summary>
    /// Unlike the hurt updates, death never calls PrepareExitAnimation, so the walking and idle
    /// bools stay as they were.
    /// </summary>
    public void DeathUpdate_Moving(float turnSpeed){
        characterController.Move(dashDirection*impulse*Time.deltaTime);
        RotateTowardsTarget(turnSpeed*3f);
        ApplyGravityAndMove();
    }

    public void DeathUpdate_Stopped(float turnSpeed){
        RotateTowardsTarget(turnSpeed*3f);
        ApplyGravityAndMove();
    }

    private void PrepareExitAnimation(){
        // Sets walking or idle from the current input so the animator leaves the action clip into
        // the matching locomotion state. The blend is reset to 0.5 either way.
        Vector2 WASD_Input=inputDealer.GetWasdInput();
        if(WASD_Input!=Vector2.zero){
            animator.SetBool("_isIdle",false);
            animator.SetBool("_isWalking",true);
            animationBlend=0.5f;
        }else{
            animator.SetBool("_isWalking",false);
            animator.SetBool("_isIdle",true);
            animationBlend=0.5f;
        }
    }

    private void ApplyGravityAndMove(){
        // Gravity is subtracted without frame time and then scaled by frame time in Move. With
        // gravity 20, a freshly rebuilt walkDirection falls at 20 units per second.
        walkDirection.y=walkDirection.y-gravity;
        characterController.Move(walkDirection*Time.deltaTime);
    }

    private void ConfigureFastSpeed(){
        // Fast speed applies only outside battle and only when the "fast mode" pref is 1; a
        // missing key counts as off.
        if(!isInBattle && PlayerPrefs.HasKey("fast mode") && PlayerPrefs.GetInt("fast mode")==1){
            shouldUseFastSpeed=true;
            // Example: the default multiplier 5 sets the animation speed multiplier to 2.
            animator.SetFloat("_walkSpeedMultiplier",fastModeSpeedMultiplier/2.5f);
        }else{
            shouldUseFastSpeed=false;
            animator.SetFloat("_walkSpeedMultiplier",1f);
        }
    }

    private void RoomController_OnBattleStarted(object sender, System.EventArgs e){
        isInBattle=true;
        ConfigureFastSpeed();
    }

    private void RoomController_OnBattleEnded(object sender, System.EventArgs e){
        isInBattle=false;
        ConfigureFastSpeed();
    }

    private void FastModeController_OnFastModeToggled(object sender, System.EventArgs e){
        ConfigureFastSpeed();
    }

    public void StopFastMovement(){
        // Marks the player as in battle so fast speed turns off. Only a later battle-ended event
        // sets it back to false.
        isInBattle=true;
        ConfigureFastSpeed();
    }

    private void OnDestroy()
    {
        foreach(GameObject room in roomArray){
            // Rooms destroyed before this object compare equal to null and are skipped.
            if(room!=null){
                RoomController roomControllerScript=room.GetComponent<RoomController>();
                roomControllerScript.OnBattleStarted-=RoomController_OnBattleStarted;
                roomControllerScript.OnBattleEnded-=RoomController_OnBattleEnded;
            }
        }
        fastModeController.OnFastModeToggled-=FastModeController_OnFastModeToggled;
    }
}
