/*
 * Runs a per-frame state machine for the player. The current State picks which PlayerMovement
 * update runs, and timers advance it: Attacking or Dashing goes to Waiting and then FreeMoving;
 * Hurting_Moving goes to Hurting_Stopped and then Waiting; Dead_Moving goes to Dead_Stopped, where
 * the death screen is shown once. TryToDash, TryToAttack and TryToGetHurt start actions: each sets
 * the state, calls the matching Begin method, resets the shared actionTimer and mostly plays a
 * clip. StatsData supplies speeds, stamina and health. Hurt feedback raises tonemapper saturation
 * and fades it back through two chained coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HauntedPSX.RenderPipelines.PSX.Runtime;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerStateMachine : MonoBehaviour
{
    [SerializeField] private DeathScreenController deathScreenController;
    [SerializeField] private PauseScreenController pauseScreenController;

    [Header("Timers")]
    [SerializeField] private float waitingTime=0.25f;
    [SerializeField] private float attackingTime=1f;
    [SerializeField] private float dashTime=1f;
    [SerializeField] private float hurtingMovingTime=1f;
    [SerializeField] private float hurtingStoppedTime=1f;
    [SerializeField] private float deadMovingTime=1f;
    [SerializeField] private float deadStoppedTime=1f;

    [Space]
    [Header("Visual Effects")]
    [SerializeField] private float shakeOnDash=0.2f;

    [Space]
    [Header("Audio")]
    [SerializeField] private AudioClip hurtAudio;
    [SerializeField] private AudioClip deathAudio;
    [SerializeField] private AudioClip dashAudio;
    [SerializeField] private AudioClip attackAudio;
	[SerializeField] private AudioClip stepAudio;

    private State playerState;
    private PlayerMovement playerMovementScript;
    private float actionTimer;
    private StatsData statsData;
    private ThirdPersonCamera cameraScript;
    private float initAttackingTime;
    private float initDashTime;
    private bool hasDisplayedDeathScreen;
    private MusicPlayerScript musicPlayerScript;
    private AudioSource audioSource;
    private SpeedrunController speedrunController;

    /// <summary>
    /// Assigned only if the Saturation Volume profile contains a TonemapperVolume override.
    /// </summary>
    private TonemapperVolume toneMapper;

    private void Awake()
    {
        playerState=State.FreeMoving;
        playerMovementScript=GetComponent<PlayerMovement>();
        statsData=GetComponent<StatsData>();
        cameraScript = GameObject.FindWithTag("Camera System").GetComponent<ThirdPersonCamera>();
        initAttackingTime=attackingTime;
        initDashTime=dashTime;
        musicPlayerScript = GameObject.FindWithTag("Music Player").GetComponent<MusicPlayerScript>();
        audioSource=GetComponent<AudioSource>();
        speedrunController = GameObject.FindWithTag("Persistent Container").GetComponent<SpeedrunController>();
        var saturationVolume = GameObject.FindWithTag("Saturation Volume").GetComponent<UnityEngine.Rendering.Volume>();
        if(saturationVolume.profile.TryGet<TonemapperVolume>(out TonemapperVolume volumeTonemapper)){
            toneMapper=volumeTonemapper;
        }
    }

    private void Update()
    {
        switch(playerState){
            case State.FreeMoving:
                playerMovementScript.FreeMoveUpdate(statsData.GetWalkSpeed(),statsData.GetTurnSpeed());
                // Stamina recovers only while moving freely, not during actions or the Waiting
                // gap.
                statsData.RecoverStamina();
                break;
            case State.Attacking:
                playerMovementScript.AttackUpdate();
                // isTimerDone also advances the timer, so each state calls it exactly once per
                // frame. Example: attackingTime 1 at 60 fps lasts about 60 frames.
                if(isTimerDone(attackingTime)){
                    playerState=State.Waiting;
                    ResetTimer();
                }
                break;
            case State.Dashing:
                playerMovementScript.DashUpdate(statsData.GetDashSpeed(),statsData.GetTurnSpeed());
                if(isTimerDone(dashTime)){
                    playerState=State.Waiting;
                    ResetTimer();
                }
                break;
            // No method in this class sets Shielding; in that state nothing moves and no timer
            // runs.
            case State.Shielding:
                break;
            // Waiting calls no movement update, so the character gets neither movement nor gravity
            // during this gap.
            case State.Waiting:
                if(isTimerDone(waitingTime)){
                    playerState=State.FreeMoving;
                    ResetTimer();
                }
                break;
            case State.Hurting_Moving:
                playerMovementScript.HurtUpdate_Moving(statsData.GetTurnSpeed());
                if(isTimerDone(hurtingMovingTime)){
                    playerState=State.Hurting_Stopped;
                    ResetTimer();
                }
                break;
            case State.Hurting_Stopped:
                playerMovementScript.HurtUpdate_Stopped(statsData.GetTurnSpeed());
                if(isTimerDone(hurtingStoppedTime)){
                    playerState=State.Waiting;
                    ResetTimer();
                }
                break;
            case State.Dead_Moving:
                playerMovementScript.DeathUpdate_Moving(statsData.GetTurnSpeed());
                if(isTimerDone(deadMovingTime)){
                    playerState=State.Dead_Stopped;
                    ResetTimer();
                }
                break;
            case State.Dead_Stopped:
                playerMovementScript.DeathUpdate_Stopped(statsData.GetTurnSpeed());
                if(isTimerDone(deadStoppedTime)){
                    // The timer keeps growing after it passes deadStoppedTime, so this flag is
                    // what keeps the death screen from being shown more than once.
                    if(!hasDisplayedDeathScreen){
                        deathScreenController.Display();
                        hasDisplayedDeathScreen=true;
                    }
                }
                break;
            // Nothing in this class sets Cutscene. While in it, movement stops and TryToGetHurt
            // ignores damage.
            case State.Cutscene:
				break;
            default:
                playerState=State.FreeMoving;
                break;
        }
    }

    private void ResetTimer(){
        actionTimer=0;
    }

    private bool isTimerDone(float targetTime){
        // Adds the frame time before comparing, so the state lasts until the accumulated time
        // reaches targetTime.
        actionTimer+=Time.deltaTime;
        if(actionTimer>=targetTime){
            return true;
        }else{
            return false;
        }
    }

    public void TryToDash(InputAction.CallbackContext context)
    {
        // Only the performed phase acts; started and canceled callbacks are ignored.
        if(context.performed){
            // A dash needs free movement, no pause screen and enough stamina. Stamina is spent
            // only after all three checks pass.
            if(playerState==State.FreeMoving && !pauseScreenController.IsBeingDisplayed() && statsData.GetStamina() >= statsData.GetStaminaForDash()){
                playerState=State.Dashing;
                playerMovementScript.BeginDash();
                statsData.LoseStamina(statsData.GetStaminaForDash());
                ResetTimer();
                audioSource.pitch=1f;
                PlayAudio(dashAudio);
                cameraScript.AddShake(shakeOnDash);
            }
        }
    }

    public void TryToAttack(InputAction.CallbackContext context)
    {
        if(context.performed){
            if(playerState==State.FreeMoving && !pauseScreenController.IsBeingDisplayed() && statsData.GetStamina() >= statsData.GetStaminaForAttack()){
                playerState=State.Attacking;
                playerMovementScript.BeginAttack();
                statsData.LoseStamina(statsData.GetStaminaForAttack());
                ResetTimer();
            }
        }
    }

    public void TryToGetHurt(float attackDamage, float attackImpulse, Vector3 collisionPoint)
    {
        // Hits are ignored while dead, in a cutscene or in either hurt phase, which leaves the
        // player invulnerable through both phases. Attacking, dashing and waiting can still be
        // interrupted.
        if(playerState!=State.Dead_Moving && playerState!=State.Dead_Stopped && playerState!=State.Cutscene && playerState!=State.Hurting_Moving && playerState!=State.Hurting_Stopped){
            statsData.AddDamage(attackDamage);
            // The saturation flash plays on every accepted hit, including the fatal one.
            StartCoroutine("IncreaseHurtSaturation");
            if(statsData.isCreatureDead()){
                // The speedrun time is frozen and stored before the death sequence starts.
                speedrunController.StopTimer();
                speedrunController.SaveTimerToMemory();
                playerState=State.Dead_Moving;
                playerMovementScript.BeginDeath(attackImpulse,collisionPoint);
                ResetTimer();
                audioSource.pitch=1.1f;
                PlayAudio(deathAudio);
                musicPlayerScript.StartCoroutine("DropBattleMusic");
                DestroyEnemyHealthbars();
            }else{
                playerState=State.Hurting_Moving;
                playerMovementScript.BeginHurt(attackImpulse,collisionPoint);
                audioSource.pitch=1.1f;
                PlayAudio(hurtAudio);
                ResetTimer();
            }
        }
    }

    public void ModifyAttackingTime(float percent){
        // The change multiplies and compounds. Example: 1 second scaled by 0.8 twice gives 0.64.
        attackingTime=attackingTime*percent;
    }

    public void ModifyDashTime(float percent){
        dashTime=dashTime*percent;
    }

    public void RecoverHalfOfMissingLife(){
        float missingLife = statsData.GetMaxHealth() - statsData.GetHealth();
        // Half of the missing health, rounded down. Example: 10 missing recovers 5.
        float amountToRecover = missingLife / 2f;
        amountToRecover = Mathf.Floor(amountToRecover); // Round down to nearest whole number
        statsData.RecoverHealth(amountToRecover);
    }

    private void PlayAudio(AudioClip clip)
    {
        // All clips share one AudioSource, so a new clip cuts off the current one, and the pitch
        // set by the caller stays for later clips.
        audioSource.clip=clip;
        audioSource.Play();
    }

    // VISUALS

    private IEnumerator IncreaseHurtSaturation()
    {
        // Saturation rises from 0 to 0.5 over 0.15 seconds and holds until 0.3 seconds in total,
        // since the timer is not reset between the loops; the fade-out then starts.
        float timer = 0f;
        toneMapper.saturation.value=0f;
        while (timer < 0.15f){
            timer += Time.deltaTime;
            float t = timer/0.15f;
            toneMapper.saturation.value=Mathf.Lerp(0f,0.5f,t);
            yield return null; // Wait for the next frame
        }

        toneMapper.saturation.value=0.5f;
        while (timer < 0.3f){
            timer += Time.deltaTime;
            yield return null; // Wait for the next frame
        }
        StartCoroutine("DecreaseHurtSaturation");
    }

    private IEnumerator DecreaseHurtSaturation()
    {
        float timer = 0f;
        while (timer < 1f){
            timer += Time.deltaTime;
            float progress = timer/1f;
            // Cubic ease-in-out: progress 0.25 gives t 0.0625 and 0.75 gives 0.9375, so the fade
            // is slow at both ends over one second.
            float t = progress < 0.5 ? 4 * Mathf.Pow(progress, 3) : 1-Mathf.Pow(-2 * progress + 2, 3) / 2;
            toneMapper.saturation.value=Mathf.Lerp(0.5f,0f,t);
            yield return null; // Wait for the next frame
        }

        toneMapper.saturation.value=0f;
    }

    private void DestroyEnemyHealthbars()
    {
        GameObject[] enemyHealthbarsArray = GameObject.FindGameObjectsWithTag("Enemy Healthbar");
        foreach(GameObject bar in enemyHealthbarsArray){
            bar.GetComponent<EnemyHealthBarScript>().DestroySelf();
        }
    }

    public void PlayFootstepAudio(){
		// A random pitch between 0.8 and 1 varies repeated steps.
		float randomPitch=UnityEngine.Random.Range(0.8f,1f);
		audioSource.pitch=randomPitch;
        PlayAudio(stepAudio);
	}

    public void PlayAttackAudio(){
		audioSource.pitch = 0.8f;
        PlayAudio(attackAudio);
	}

    /// <summary>
    /// FreeMoving is the resting state; the _Moving and _Stopped pairs split knockback from
    /// recovery.
    /// </summary>
    private enum State{
        FreeMoving,
        Attacking,
        Dashing,
        Shielding,
        Waiting,
        Hurting_Moving,
        Hurting_Stopped,
        Dead_Moving,
        Dead_Stopped,
        Cutscene
    }
}
