/*
 * Holds the player's live combat numbers, copying health, damage and armor from PlayerStats on
 * Start and starting a once-per-second regen coroutine when the recover rate is positive. Every
 * DamagedBy method follows one path: ignore the hit unless the state check passes, roll block or
 * reduction in CaculateDamageRecived, subtract in UpdateHealth, then either call Death or pick a
 * reaction on PlayerController. Outgoing hits are rolled in CaculateDamageAttack and
 * CaculateDamageSKill, landed hits go through LifeSteal, and experience goes through UpdateExp or
 * CheckUpgradeLevel into PlayerProfile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to run Awake is kept, and later copies leave it unchanged.
    /// </summary>
    public static PlayerManager instance;

    public Player data;
    public PlayerData playerData;

    PlayerController control;
    UIPlayerController uiControl;
    UIGamePlayManager uiManager;

    public float curHealth;
    public float damage;
    public float armor;
    /// <summary>
    /// Maximum health, which regen and life steal cap curHealth to and which every health-bar ratio
    /// divides by.
    /// </summary>
    float health;

    /// <summary>
    /// countBehit counts the current streak of normal hits, and timePending holds the Time.time of
    /// the last counted hit so a gap can reset the streak.
    /// </summary>
    int countBehit = 0;
    float timePending = 0;

    /// <summary>
    /// Makes the low-health damage bonus apply at most once, since nothing here clears it.
    /// </summary>
    bool isPassive3;
    public bool isLevelUp;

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
        CaculateParam();
    }

    /// <summary>
    /// The values are copied once, so later changes to PlayerStats fields do not reach this object
    /// unless this method runs again.
    /// </summary>
    void CaculateParam()
    {
        control = PlayerController.instance;
        uiControl = UIPlayerController.instance;
        uiManager = UIGamePlayManager.instance;
        playerData = PlayerStats.playerData;
        health = PlayerStats.instance.health;
        curHealth = health;
        damage = PlayerStats.instance.damage;
        armor = PlayerStats.instance.armor;
        if (PlayerStats.instance.perAutoRecoverHealth > 0)
        {
            StartCoroutine(RecoverHP());
        }
    }

    /// <summary>
    /// Adds the flat amount once per second while alive and below max, capped at max health.
    /// </summary>
    IEnumerator RecoverHP()
    {
        while (true)
        {
            // The loop never exits, so regen pauses while dead or at full health and resumes as
            // soon as health drops below max again.
            if (control.playerState != PlayerState.Death && curHealth < health)
            {
                curHealth += PlayerStats.instance.perAutoRecoverHealth;
                // Example: health 100, curHealth 98, rate 5 gives 103, which is capped to 100.
                if (curHealth > health)
                {
                    curHealth = health;
                }
                uiControl.UpdateHealthBar(curHealth / health);
                // The popup shows the full rate even when the cap cut the actual gain.
                uiManager.FloatingPopHealth(control.position, "+" + PlayerStats.instance.perAutoRecoverHealth);
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    public void DamagedByAttack(float damage)
    {
        // When checkState is false the hit has no effect at all: no damage, popup or reaction.
        bool checkState = !control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill);
        if (checkState)
        {
            float dmgRecived = CaculateDamageRecived(damage);
            // A blocked hit returns 0 and stops here, while any unblocked hit is at least 1, so
            // this branch runs for every unblocked hit.
            if (dmgRecived > 0)
            {
                UpdateHealth(dmgRecived);
                if (curHealth <= 0)
                {
                    control.Death();
                }
                else
                {
                    // The streak restarts when more than timeResetKnockDown seconds have passed
                    // since the last hit. Three quick hits count 1, 2 and 3 and each plays the
                    // normal reaction, and the fourth reaches 4, plays the skill reaction and
                    // resets the count to 0.
                    if (countBehit > 3 || Time.time - timePending > data.timeResetKnockDown)
                    {
                        countBehit = 0;
                    }
                    countBehit++;
                    if (countBehit < 4)
                    {
                        control.DamagedByAttack();
                    }
                    else
                    {
                        control.DamagedBySkill();
                        countBehit = 0;
                    }
                    // The timestamp moves on every counted hit, so the reset window measures the
                    // gap since the previous hit, not since the streak started.
                    timePending = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same gate and health handling as DamagedByAttack, but always plays the skill
    /// reaction on survival and leaves the hit streak untouched.
    /// </summary>
    public void DamagedBySkill(float damage)
    {
        bool checkState = !control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill);
        if (checkState)
        {
            float dmgRecived = CaculateDamageRecived(damage);
            if (dmgRecived > 0)
            {
                UpdateHealth(dmgRecived);
                if (curHealth <= 0)
                {
                    control.Death();
                }
                else
                {
                    control.DamagedBySkill();
                }
            }
        }
    }

    /// <summary>
    /// If the player survives, timeBinding is passed through to the controller's silk reaction.
    /// </summary>
    public void DamagedBySilk(float damage, float timeBinding)
    {
        bool checkState = !control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill);
        if (checkState)
        {
            float dmgRecived = CaculateDamageRecived(damage);
            if (dmgRecived > 0)
            {
                UpdateHealth(dmgRecived);
                if (curHealth <= 0)
                {
                    control.Death();
                }
                else
                {
                    control.DamagedBySilk(timeBinding);
                }
            }
        }
    }

    public void DamagedByDashBoss(float damage)
    {
        bool checkState = !control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill);
        if (checkState)
        {
            float dmgRecived = CaculateDamageRecived(damage);
            if (dmgRecived > 0)
            {
                UpdateHealth(dmgRecived);
                if (curHealth <= 0)
                {
                    control.Death();
                }
                else
                {
                    // A boss dash only interrupts an attacking player with a hit reaction, and in
                    // any other allowed state it knocks the player down.
                    if (control.playerState == PlayerState.Attack)
                    {
                        control.SetStateBehit();
                    }
                    else
                    {
                        control.SetStateKnockDown();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Boss normal attacks always use the behit state on survival, with no streak counting.
    /// </summary>
    public void DamagedByAttackBoss(float damage)
    {
        bool checkState = !control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill);
        if (checkState)
        {
            float dmgRecived = CaculateDamageRecived(damage);
            if (dmgRecived > 0)
            {
                UpdateHealth(dmgRecived);
                if (curHealth <= 0)
                {
                    control.Death();
                }
                else
                {
                    control.SetStateBehit();
                }
            }
        }
    }

    /// <summary>
    /// Boss skills always knock the player down on survival.
    /// </summary>
    public void DamagedBySkillBoss(float damage)
    {
        bool checkState = !control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill);
        if (checkState)
        {
            float dmgRecived = CaculateDamageRecived(damage);
            if (dmgRecived > 0)
            {
                UpdateHealth(dmgRecived);
                if (curHealth <= 0)
                {
                    control.Death();
                }
                else
                {
                    control.SetStateKnockDown();
                }
            }
        }
    }

    void UpdateHealth(float dmgRecived)
    {
        // curHealth is not clamped at zero and can go negative, and callers test for <= 0.
        curHealth -= dmgRecived;
        if (!isPassive3)
        {
            // Example: health 200 and curHealth 80 give 40, which triggers the bonus, so with
            // perRate 20 a damage of 50 becomes 60 for the rest of this object's life.
            var perHealth = (curHealth / health) * 100;
            if (perHealth <= 40)
            {
                isPassive3 = true;
                damage += (damage * PlayerProfile.listPassives.listPassives[2].perRate / 100);
            }
        }
        uiControl.UpdateHealthBar(curHealth / health);
    }

    float CaculateDamageRecived(float dmg)
    {
        float dmgRecived;
        // The int overload of Random.Range excludes the max, so this rolls 1 to 99: a rate of 0
        // never blocks and 99 or more always blocks.
        int perBlock = UnityEngine.Random.Range(1, 100);
        if (perBlock <= PlayerStats.instance.perDefenseSuccessRate)
        {
            dmgRecived = 0;
            uiManager.FloatingPopPlayerBlock(control.position, "BLOCK!");
        }
        else
        {
            // Example: dmg 100, perDecDmgRecived 20 and armor 10 give 100*80/100-10 = 70. With
            // armor 90 the result is -10, which is raised to 1.
            dmgRecived = dmg * (100 - PlayerStats.instance.perDecDmgRecived) / 100 - armor;
            if (dmgRecived <= 0)
            {
                dmgRecived = 1;
            }
            uiManager.FloatingPopPlayer(control.position, "-" + Mathf.Ceil(dmgRecived));
        }
        return dmgRecived;
    }


    public PlayerDamage CaculateDamageAttack()
    {
        PlayerDamage playerDmg = new PlayerDamage();
        // A successful one-hit roll returns damage -1 instead of a number and skips the crit roll.
        int perOneHit = UnityEngine.Random.Range(1, 100);
        if (perOneHit <= PlayerStats.instance.perOneHitKill)
        {
            playerDmg.damage = -1;
        }
        else
        {
            // curAttack is used as a 1-based index into dmgAttack. Example: damage 200 and an
            // entry of 120 give 200/100*120 = 240.
            playerDmg.damage = damage / 100 * data.dmgAttack[control.curAttack - 1];
            int perCrit = UnityEngine.Random.Range(1, 100);
            if (perCrit <= PlayerStats.instance.perRateCrit)
            {
                // A crit replaces the combo-scaled value with one computed from raw damage.
                // Example: damage 200 and perCritDmg 30 give 200*180/100 = 360.
                playerDmg.damage = damage * (150 + PlayerStats.instance.perCritDmg) / 100;
                playerDmg.isCrit = true;

            }
        }
        return playerDmg;
    }

    public PlayerDamage CaculateDamageSKill(int skill)
    {
        PlayerDamage playerDmg = new PlayerDamage();
        int perOneHit = UnityEngine.Random.Range(1, 100);
        if (perOneHit <= PlayerStats.instance.perOneHitKill)
        {
            playerDmg.damage = -1;
        }
        else
        {
            // Skill 1 adds a per-level bonus from dmgSkill1 indexed by curSkill1 (1-based), skill
            // 3 uses listSkills[3], and any other number, 2 included, uses listSkills[2].
            if (skill == 1)
            {
                playerDmg.damage = damage / 100 * (PlayerProfile.listSkills.listSkills[1].perDmg + data.dmgSkill1[control.curSkill1 - 1] + PlayerStats.instance.perIncSkillDmg);
            }
            else if (skill == 3)
            {
                playerDmg.damage = damage / 100 * (PlayerProfile.listSkills.listSkills[3].perDmg + PlayerStats.instance.perIncSkillDmg);
            }
            else
            {
                playerDmg.damage = damage / 100 * (PlayerProfile.listSkills.listSkills[2].perDmg + PlayerStats.instance.perIncSkillDmg);
            }
            int perCrit = UnityEngine.Random.Range(1, 100);
            if (perCrit <= PlayerStats.instance.perRateCrit)
            {
                // As in CaculateDamageAttack, a crit ignores the skill percentages computed above
                // and scales raw damage.
                playerDmg.damage = damage * (150 + PlayerStats.instance.perCritDmg) / 100;
                playerDmg.isCrit = true;
            }
        }
        return playerDmg;
    }

    public void LifeSteal(float damage, Vector3 pos, bool isCrit, bool isAttack)
    {

        // Only normal attacks below max health heal. Example: perLifeSteal 10 and damage 250 heal
        // 25, and the popup shows that amount even if the cap cuts it.
        if (PlayerStats.instance.perLifeSteal > 0)
        {
            if (isAttack && curHealth < health)
            {
                float dmgHP = PlayerStats.instance.perLifeSteal * damage / 100;
                curHealth += dmgHP;
                uiManager.FloatingPopHealth(control.position, "+" + Mathf.Ceil(dmgHP));
                if (curHealth > health)
                {
                    curHealth = health;
                }
                uiControl.UpdateHealthBar(curHealth / health);
            }
        }
        // The damage popup, combo count and hit sound happen on every call, whether or not life
        // steal applied.
        if (isCrit)
        {
            uiManager.FloatingPopEnemyCrit(pos, "-" + Mathf.Ceil(damage));
        }
        else
        {
            uiManager.FloatingPopEnemy(pos, "-" + Mathf.Ceil(damage));
        }

        GamePlayManager.instance.IncCombo();
        SoundManager.instance.EnemyPlayHit();
    }

    /// <summary>
    /// Handles at most one level per call: on reaching the requirement the stored exp is set to 0,
    /// so any excess is dropped.
    /// </summary>
    public void UpdateExp(int amount)
    {
        int exp = PlayerProfile.GetEXP();
        exp += amount;
        // Example: baseExp 100 at level 2 needs 100 + (100+2)*2 = 304.
        int nextReqExp = data.baseExp + (data.baseExp + playerData.level) * playerData.level;
        if (exp >= nextReqExp)
        {
            PlayerProfile.SetEXP(0);
            UpgradeLevel();
            uiControl.UpdateExpBar(0);
            // The field is only ever set to true here.
            isLevelUp = true;
        }
        else
        {
            PlayerProfile.SetEXP(exp);
            uiControl.UpdateExpBar((float)exp / nextReqExp);
        }
    }

    /// <summary>
    /// Each level adds 3 skill points and 15 gems, then saves the upgraded data and reports the new
    /// level through PlayerProfile.
    /// </summary>
    public void UpgradeLevel()
    {
        playerData.Upgrade();
        PlayerProfile.AddSkillPoint(3);
        PlayerProfile.AddGem(15);
        PlayerProfile.SavePlayer(playerData);
        PlayerProfile.UpdateFBCharacterLevel(playerData.level);
    }

    /// <summary>
    /// Unlike UpdateExp, this keeps the excess and can add several levels. Example: baseExp 100 at
    /// level 1 needs 201, so gaining 500 from 0 levels up once, leaves 299, and stops because level
    /// 2 needs 304.
    /// </summary>
    public void CheckUpgradeLevel(int amount)
    {
        // This local variable hides the isLevelUp field, so the field is not changed by this
        // method.
        bool isLevelUp = false;
        int exp = PlayerProfile.GetEXP();
        exp += amount;
        int nextReqExp = data.baseExp + (data.baseExp + playerData.level) * playerData.level;
        while (exp >= nextReqExp)
        {
            UpgradeLevel();
            isLevelUp = true;
            exp -= nextReqExp;
            // The requirement is recomputed after each level because it grows with
            // playerData.level.
            nextReqExp = data.baseExp + (data.baseExp + playerData.level) * playerData.level;
        }

        if (isLevelUp == true)
        {
            PlayerProfile.SetEXP(exp);
            uiManager.ShowLevelUp(true);
            uiManager.SetValueLevelUp(playerData);
        }
        else
        {
            PlayerProfile.SetEXP(exp);
        }
        // Reports the final level, the amount gained, the next requirement and the leftover exp
        // for the level display.
        uiManager.UpdateLevelEXP(playerData.level, amount, nextReqExp, exp);
    }

    public bool CheckHPMoreThan(float percent)
    {
        // The comparison is inclusive, so exactly the given percent returns true.
        float currHP = curHealth / health * 100;
        if (currHP >= percent)
        {
            return true;
        }
        return false;
    }
}
