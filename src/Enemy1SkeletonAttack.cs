using UnityEngine;

/// <summary>
/// ĐŁćŕ ńôęĺëĺňŕ 1 ôĺéńňâčé
/// </summary>
public class Enemy1SkeletonAttack : EnemySkeletonAttack
{
    // Start is called before the first frame update
    void Start()
    {
        // Damage is read once in Start from the parent's controller data and Entity scale, so
        // later changes to either are not picked up.
        EnemySkeletonController controller = transform.parent.GetComponent<EnemySkeletonController>();
        damage = controller.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
