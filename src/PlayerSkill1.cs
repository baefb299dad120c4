/*
 * A trigger hitbox for skill 1: every Enemy-tagged collider entering it gets a freshly rolled
 * skill-1 damage through IEnemyDamagedBySkill, with false as the second argument.
 */
using UnityEngine;

public class PlayerSkill1 : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            IEnemyDamagedBySkill enemyDame = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemyDame.DamagedBySkill(PlayerManager.instance.CaculateDamageSKill(1),false);
        }
    }
}
