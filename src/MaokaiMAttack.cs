/*
 * Hit component that sets its damage once in Start from its parent's data, then deals it to a
 * player.
 */
using UnityEngine;

public class MaokaiMAttack : EnemySkeletonAttack
{
    private void Start()
    {
        MaokaiMController maokaiMController = transform.parent.GetComponent<MaokaiMController>();
        Entity entity = transform.parent.GetComponent<Entity>();

        // Damage 10 with scaleDamage 2 gives 20.
        damage = maokaiMController.data.damage * entity.scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
