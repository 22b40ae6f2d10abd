/*
 * Passes damage to the EnemyStateMachine on the parent object when a player hurtbox enters this
 * trigger. The damage and impulse come from the hurtbox's HurtboxData.
 */
using UnityEngine;

public class EnemyHitboxScript : MonoBehaviour
{
    private EnemyStateMachine enemyStateMachine;

    private void Awake()
    {
        enemyStateMachine = transform.parent.GetComponent<EnemyStateMachine>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Any other collider entering the trigger is ignored.
        if(other.CompareTag("Player Hurtbox"))
        {
            HurtboxData otherHurtboxData = other.GetComponent<HurtboxData>();
            float damage = otherHurtboxData.GetAttackDamage();
            float impulse = otherHurtboxData.GetAttackImpulse();

            // The hurtbox's world position with its height zeroed. TryToGetHurt receives that point
            // as it is.
            Vector3 collisionPoint = other.transform.position;
            collisionPoint.y = 0f;
            enemyStateMachine.TryToGetHurt(damage, impulse, collisionPoint);
        }
    }
}
