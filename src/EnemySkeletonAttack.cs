using UnityEngine;

public class EnemySkeletonAttack : MonoBehaviour
{
    public float damage;

    protected void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            AttackPlayer(col.GetComponent<PlayerManager>());
        }
    }

    /// <summary>
    /// Empty here; an override decides what a hit on the hero does.
    /// </summary>
    protected virtual void AttackPlayer(PlayerManager player)
    {
    }
}
