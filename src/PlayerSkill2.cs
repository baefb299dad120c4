/*
 * Works like the skill 1 hitbox but rolls skill 2 and passes true as the second argument. It
 * caches PlayerManager.instance in Start instead of reading the static on every hit.
 */
using UnityEngine;

public class PlayerSkill2 : MonoBehaviour
{
    PlayerManager manager;
    private void Start()
    {
        manager = PlayerManager.instance;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            IEnemyDamagedBySkill enemyDame = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemyDame.DamagedBySkill(manager.CaculateDamageSKill(2),true);
        }
    }
}
