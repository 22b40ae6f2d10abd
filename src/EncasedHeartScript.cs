/*
 * On the first player hurtbox contact, plays the heart's break animation and waits one second. It
 * then restores half of the player's missing life through PlayerStateMachine and destroys the
 * object one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EncasedHeartScript : MonoBehaviour
{
    private PlayerStateMachine playerStateMachine;
    private Animator animator;
    private bool hasBeenUsed;

    private void Awake()
    {
        playerStateMachine = GameObject.FindWithTag("Player").GetComponent<PlayerStateMachine>();
        animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(!other.CompareTag("Player Hurtbox"))
            return;

        if(!hasBeenUsed)
        {
            // Set before the coroutine starts, so contacts during the animation and wait are
            // ignored.
            hasBeenUsed = true;
            StartCoroutine("Break");
        }
    }

    private IEnumerator Break()
    {
        // Any pending trigger is cleared first, so this call sets it exactly once.
        animator.ResetTrigger("_break");
        animator.SetTrigger("_break");

        float timer = 0f;
        while(timer < 1f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        playerStateMachine.RecoverHalfOfMissingLife();
        Destroy(gameObject, 1f);
    }
}
