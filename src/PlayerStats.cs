/*
 * Combines the four equipped items' options, the passive rates, the skill cooldowns and the base
 * player data into final stat fields, once in Start through UpdatePlayerStats. Other scripts such
 * as PlayerManager read the public fields. Options are read by fixed position, so the same index
 * means different stats on different items: option 0 is total damage on the sword but armor per
 * level on the armor.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    public static PlayerStats instance;
    /// <summary>
    /// Must be assigned before UpdatePlayerStats runs, because the damage, armor and health
    /// formulas read its base values and level.
    /// </summary>
    public static PlayerData playerData;

    public float damage;
    public float perDecDmgRecived;
    public float perIncSkillDmg;
    public float incDmgLevel;

    public float perLifeSteal;
    public float perOneHitKill;
    public float perTotalDmg;
    public float perDecCoolDown;
    public float perCritDmg;
    public float perRateCrit;

    public float armor;
    public float incArmorLevel;
    public float incArmorPercent;

    public float health;
    public float incHPHealth;
    public float incHPHealthLevel;
    public float perDefenseSuccessRate;

    public float perAutoRecoverHealth;
    public float perIncGoldKillEnemy;
    public float perExpGain;
    public float perTotalCoinReward;

    public float timeCoolDownDash;
    public float timeCoolDownSkill1;
    public float timeCoolDownSkill2;
    public float timeCoolDownSkill3;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdatePlayerStats();
    }


    public void UpdatePlayerStats()
    {
        BaseItem sword = ItemsManager.instance.curSword;
        BaseItem armor = ItemsManager.instance.curArmor;
        BaseItem ring = ItemsManager.instance.curRing;
        BaseItem pendant = ItemsManager.instance.curPendant;

        //Sword
        perTotalDmg = sword.options[0].value;
        // Crit rate sums the sword option, the first passive's rate and the ring's own perRateCrit
        // field.
        perRateCrit = sword.options[1].value + PlayerProfile.listPassives.listPassives[0].perRate + ring.perRateCrit;
        perCritDmg = sword.options[2].value;
        // Exp gain and coin reward use option slots 3 and 4 on all four items.
        perExpGain = sword.options[3].value + armor.options[3].value + ring.options[3].value + pendant.options[3].value;
        perTotalCoinReward = sword.options[4].value + armor.options[4].value + ring.options[4].value + pendant.options[4].value;
        perLifeSteal = sword.options[5].value;
        perOneHitKill = sword.options[6].value;

        //Armor
        incArmorLevel = armor.options[0].value;
        incArmorPercent = armor.options[1].value;
        incHPHealth = armor.options[2].value;
        perDefenseSuccessRate = armor.options[5].value + PlayerProfile.listPassives.listPassives[1].perRate;
        perDecDmgRecived = armor.options[6].value;

        //Ring
        perIncSkillDmg = ring.options[0].value;
        incDmgLevel = ring.options[5].value;
        perDecCoolDown = ring.options[2].value + pendant.options[2].value;
        //Pendant

        incHPHealthLevel = pendant.options[0].value;
        perAutoRecoverHealth = pendant.options[5].value;
        perIncGoldKillEnemy = pendant.options[6].value + ring.options[6].value;

        // Example: base 50, sword 30, incDmgLevel 2 at level 5 give 90, and perTotalDmg 20 then
        // gives 90*120/100 = 108.
        damage = (playerData.damage + sword.damage + incDmgLevel * playerData.level) * (100 + perTotalDmg) / 100;
        // this. is needed because the local armor item hides the field of the same name.
        this.armor = (playerData.armor + armor.armor + incArmorLevel * playerData.level) * (100 + incArmorPercent) / 100;
        // Health takes the armor's flat bonus and the pendant's per-level bonus, then scales them
        // by the pendant's perIncHealth.
        health = (playerData.health + incHPHealth + incHPHealthLevel* playerData.level) * (100 + pendant.perIncHealth) / 100;

        // listSkills index 0 is the dash and 1 to 3 are the skills. Example: a 10 s cooldown with
        // perDecCoolDown 25 becomes 7.5 s, and a reduction of 100 makes it 0.
        timeCoolDownDash = PlayerProfile.listSkills.listSkills[0].timeCoolDown * (100 - perDecCoolDown) / 100 ;
        timeCoolDownSkill1 = PlayerProfile.listSkills.listSkills[1].timeCoolDown * (100 - perDecCoolDown) / 100 ;
        timeCoolDownSkill2 = PlayerProfile.listSkills.listSkills[2].timeCoolDown * (100 - perDecCoolDown) / 100 ;
        timeCoolDownSkill3 = PlayerProfile.listSkills.listSkills[3].timeCoolDown * (100 - perDecCoolDown) / 100 ;

    }
}
