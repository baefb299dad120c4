using UnityEngine;

/// <summary>
/// Атака паука м#1 
/// </summary>
public class SpiderMAttack : EnemySkeletonAttack
{
    // Start is called before the first frame update
    void Start()
    {
        // Damage is set once at Start from the parent's data damage scaled by its Entity
        // scaleDamage.
        EnemySkeletonController controller = transform.parent.GetComponent<EnemySkeletonController>();
        damage = controller.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
