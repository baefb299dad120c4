/// <summary>
/// Implemented by enemies that take skill damage; isSkill2 marks the second skill.
/// </summary>
public interface IEnemyDamagedBySkill
{
    void DamagedBySkill(PlayerDamage playerDamage, bool isSkill2);
}
