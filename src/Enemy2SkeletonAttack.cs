using UnityEngine;

/// <summary>
/// Атака чействий
/// </summary>
public class Enemy2SkeletonAttack : EnemySkeletonAttack
{
    // Start is called before the first frame update
    void Start()
    {
        // Damage is computed once at Start from the parent's data damage times its Entity damage
        // scale.
        EnemySkeletonController controller = transform.parent.GetComponent<EnemySkeletonController>();
        damage = controller.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
