/*
 * Bat enemy controller that plays Attack on attacking, turns to face the player and enters the hit
 * state on any skill or attack damage.
 */
using UnityEngine;

public class BatController : EnemySkeletonController
{
    protected override void SetStateAttack()
    {
        enemyState = EnemyState.Attack;
        PlayAnimation("Attack");
    }

    protected override void SetDirection()
    {
        direction = GetDistanceToPlayer().normalized.x;

        // Facing flips 180 degrees around Y; a zero direction keeps the current facing.
        if (direction > 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (direction < 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    } 

    public override void DamagedBySkill(bool isSkill2)
    {
        SetStateBehit();
    }

    public override void DamagedByAttack()
    {
        SetStateBehit();
    }
}
