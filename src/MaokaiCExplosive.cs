/*
 * Explosion hit that recomputes damage from its parent's data and deals it to a player.
 */
using UnityEngine;

public class MaokaiCExplosive : EnemySkeletonAttack
{
    /// <summary>
    /// Runs on every enable, so scaleDamage changes apply at the next enable.
    /// </summary>
    private void OnEnable()
    {
        MaokaiCController maokaiCController = transform.parent.GetComponent<MaokaiCController>();
        Entity entity = transform.parent.GetComponent<Entity>();

        damage = maokaiCController.data.damage * entity.scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
