using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    private PlayerManager manager;
    void Start()
    {
        manager = PlayerManager.instance;
    }
    /// <summary>
    /// Any collider tagged Enemy must carry an IEnemyDamagedByAttack component, otherwise slave is
    /// null and the call throws.
    /// </summary>
    private void OnTriggerEnter(Collider col) {
        if(col.gameObject.tag=="Enemy"){
            IEnemyDamagedByAttack slave = col.gameObject.GetComponent<IEnemyDamagedByAttack>();

            slave.DamagedByAttack(manager.CaculateDamageAttack());
        }
    }
}
