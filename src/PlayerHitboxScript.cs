using UnityEngine;

/// <summary>
/// Receives messages from Player trigger objects when Enemy hitboxes have entered.
/// </summary>
public class PlayerHitboxScript : MonoBehaviour
{
    private PlayerStateMachine playerStateMachine;

    // Called when this object is instantiated.
    private void Awake()
    {
        playerStateMachine = transform.parent.GetComponent<PlayerStateMachine>();
    }

    /// <summary>
    /// Calls playerStateMachine.TryToGetHurt() if a collider with the "Enemy Hurtbox" tag enters this collider.
    /// </summary>
    /// <param name="other">Collider that entered.</param>
    private void OnTriggerEnter(Collider other)
    {
        // Needs a HurtboxData on every collider with this tag, or reading it fails.
        if (other.CompareTag("Enemy Hurtbox"))
        {
            HurtboxData attackData = other.GetComponent<HurtboxData>();
            float attackDamage = attackData.GetAttackDamage();
            float attackImpulse = attackData.GetAttackImpulse();
            // Passes the attacker's world position, flattened to the ground plane, not a
            // normalized direction.
            Vector3 collisionPoint = other.transform.position;
            collisionPoint.y = 0;

            // The method name suggests the state machine can still refuse the hit.
            playerStateMachine.TryToGetHurt(attackDamage, attackImpulse, collisionPoint);
        }
    }
}
