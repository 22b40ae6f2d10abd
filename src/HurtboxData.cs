/*
 * Passes on attack damage and impulse from the StatsData on the parent object, so this child
 * object can report its owner's values.
 */
using UnityEngine;

public class HurtboxData : MonoBehaviour
{
    private StatsData statsData;

    private void Awake()
    {
        statsData = transform.parent.GetComponent<StatsData>();
    }

    public float GetAttackDamage()
    {
        return statsData.GetAttackDamage();
    }

    public float GetAttackImpulse()
    {
        return statsData.GetAttackImpulse();
    }
}
