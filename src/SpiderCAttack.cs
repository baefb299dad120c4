/*
 * Hits the player for the parent enemy's base damage times its entity damage scale.
 */
using UnityEngine;

/// <summary>
/// Атака паука с#1 
/// </summary>
public class SpiderCAttack : EnemySkeletonAttack
{
    /// <summary>
    /// Runs on every enable, so damage follows the current scale.
    /// </summary>
    void OnEnable()
    {
        EnemySkeletonController controller = transform.parent.GetComponent<EnemySkeletonController>();
        damage = controller.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
