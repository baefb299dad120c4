using UnityEngine;

/// <summary>
/// Shared stats of one enemy kind; each spawn scales them by its own Entity.
/// </summary>
public class EnemySkeleton : ScriptableObject
{
    public float health;
    public float damage;
    public float armor;
    public float speed;
    public float rangeAttack;
    public int coin;
    public int soul;
    public float lifeSteal;
    public float silkSpeed;
    public float timeBindingPlayer;
}
