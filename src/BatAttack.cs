/*
 * Hit component on a child of the bat that sets its damage once in Start, then deals it to a
 * player.
 */
using UnityEngine;

public class BatAttack : EnemySkeletonAttack
{
    private void Start()
    {
        BatController batController = transform.parent.GetComponent<BatController>();
        Entity entity = transform.parent.GetComponent<Entity>();

        // Percentage of scaled health: health 100, scaleHP 1.5 and lifeSteal 20 give 30.
        damage = batController.data.health * entity.scaleHP * batController.data.lifeSteal / 100f;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
