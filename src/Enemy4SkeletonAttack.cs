using UnityEngine;

/// <summary>
/// Атака с#1 
/// </summary>
public class Enemy4SkeletonAttack : EnemySkeletonAttack
{
    // Start is called before the first frame update
    void Start()
    {
        // Damage is fixed at Start: parent data damage multiplied by the parent Entity's
        // scaleDamage.
        EnemySkeletonController controller = transform.parent.GetComponent<EnemySkeletonController>();
        damage = controller.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
