using UnityEngine;

public class EnemySkeletonManager : PoolObject, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    public float health;
    private float armor;
    private EnemySkeletonController controller;
    private Entity entity;
    private AudioSource m_AudioSource;

    protected void Awake()
    {
        controller = GetComponent<EnemySkeletonController>();
        entity = GetComponent<Entity>();
        m_AudioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Every spawn starts again from the data scaled by the Entity values of this spawn.
    /// </summary>
    protected void OnEnable()
    {
        health = controller.data.health * entity.scaleHP;
        armor = controller.data.armor * entity.scaleArmor;
    }

    public void DamagedByAttack(PlayerDamage playerDamage)
    {
        if (health > 0 && TakeDamage(playerDamage, true))
        {
            controller.DamagedByAttack();
        }
    }

    public void DamagedBySkill(PlayerDamage playerDamage, bool isSkill2)
    {
        if (health > 0 && TakeDamage(playerDamage, false))
        {
            controller.DamagedBySkill(isSkill2);
        }
    }

    /// <summary>
    /// Returns true while the enemy lives on. Armor takes a flat part of each hit, leaving at
    /// least 1; a damage of -1 takes all the health left.
    /// </summary>
    private bool TakeDamage(PlayerDamage playerDamage, bool isAttack)
    {
        float dmg = health;
        if (playerDamage.damage != -1)
        {
            dmg = playerDamage.damage - armor;
            if (dmg <= 0)
            {
                dmg = 1;
            }
        }
        health -= dmg;
        PlayerManager.instance.LifeSteal(dmg, transform.position, playerDamage.isCrit, isAttack);
        PoolManager.instance.ReuseHitSlash(transform.position);
        if (health > 0)
        {
            return true;
        }

        controller.SetStateDeath();
        SoundManager.instance.EnemyPlayDie(m_AudioSource);
        GamePlayManager.instance.EnemyDeath(transform.position, (int)(controller.data.coin * entity.scaleCoin), (int)(controller.data.soul * entity.scaleSoul), entity.isBoss);
        GamePlayManager.instance.IncToTalKillWave(entity.isBorn, entity.isBoss, gameObject);
        return false;
    }

    /// <summary>
    /// Takes a wave's leftover away: no reward, and passed as isInit so no kill is counted.
    /// </summary>
    public override void Death()
    {
        GamePlayManager.instance.IncToTalKillWave(true, entity.isBoss, gameObject);
        Destroy();
    }
}
