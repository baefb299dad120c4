using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    private PlayerManager manager;
    void Start()
    {
        manager = PlayerManager.instance;
    }
    /// <summary>
    /// Any collider tagged Enemy must carry an IEnemyDamagedByAttack component, otherwise enemy is
    /// null and the call throws.
    /// </summary>
    private void OnTriggerEnter(Collider col) {
        if(col.gameObject.tag=="Enemy"){
            IEnemyDamagedByAttack enemy = col.gameObject.GetComponent<IEnemyDamagedByAttack>();

            enemy.DamagedByAttack(manager.CaculateDamageAttack());
        }
    }
}
