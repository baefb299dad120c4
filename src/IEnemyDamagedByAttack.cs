/// <summary>
/// Implemented by enemies that take damage from the hero's normal attack.
/// </summary>
public interface IEnemyDamagedByAttack
{
    void DamagedByAttack(PlayerDamage playerDamage);
}
