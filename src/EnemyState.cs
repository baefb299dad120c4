/// <summary>
/// The states an enemy's behaviour moves through, from birth to death.
/// </summary>
public enum EnemyState
{
    Idle,
    Move,
    Attack,
    Behit,
    KnockDown,
    KnockUp,
    Borning,
    Death
}
