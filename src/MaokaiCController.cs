using UnityEngine;

/// <summary>
/// The maokai child blows up on the hero; its blast is the MaokaiCExplosive child.
/// </summary>
public class MaokaiCController : EnemySkeletonController
{
    protected override void SetStateAttack()
    {
        base.SetStateAttack();
        SoundManager.instance.EnemyPlayExplosion(GetComponent<AudioSource>());
    }
}
