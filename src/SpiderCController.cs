/*
 * Drives a spider enemy through its states: it spawns in Borning, turns Idle on first ground
 * contact, and turns from KnockDown to KnockUp on landing.
 */
using UnityEngine;

/// <summary>
/// Контроллер сфелетона паука с#1 милика
/// </summary>

public class SpiderCController : EnemySkeletonController
{
    protected override void SetStateAttack()
    {
       enemyState = EnemyState.Attack;
       PlayAnimation("Attack");
    }

    protected override void SetDirection()
    {
        // Only the sign of x matters; a player to the right gives a 180° yaw, and at exactly zero
        // the facing is unchanged.
        direction = GetDistanceToPlayer().normalized.x;
        if (direction > 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180, 0);
        }
        if (direction < 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }
    protected override void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            if (enemyState == EnemyState.KnockDown)
            {
                enemyState = EnemyState.KnockUp;
                PlayAnimation("KnockUp");
            }
            else if (enemyState == EnemyState.Borning)
            {
                enemyState = EnemyState.Idle;
                PlayAnimation("Idle");
            }
        }
    }
    protected override void Init()
    {
        base.Init();
        // Assigned after base.Init, so it replaces any state that call sets.
        enemyState = EnemyState.Borning;
        
    }
}
