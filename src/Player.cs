/*
 * Holds the hero's tuning values as a ScriptableObject asset that PlayerController reads for move
 * and dash speed, combo timing and forward attack distance, plus the enums that drive its state
 * machine. PlayerData is a serializable record of upgradable stats.
 */
using UnityEngine;
using UnityEngine.UI;

public enum MoveState{
    Right,Left
};
public enum PlayerState{
    Idle,Move,Attack,Dash,Skill,Behit,KnockDown,KnockUp,Death,Binding,Entrance
};
public enum SkillState{
    Skill1,Skill2,Skill3
};
public class Player : ScriptableObject
{
    [Header("------------------BASE-------------------")]
    public float dmgBase;
    public float health;
    public float armor;
    public int baseExp;
    public float speedMove;
    public float speedDash;
    public float timeResetCombo;
    public float timeMissionCombo;
    public float timeResetKnockDown;
    public float timeCoolDownDash;
    public float timeCoolDownSkill1;
    public float timeCoolDownSkill2;
    public float timeCoolDownSkill3;
    public float distanceFowardAttack;

    
    [Header("-----------------DAMAGE------------------")]

    
    [Header("ATTACK")]
    public float[] dmgAttack;
    
    [Header("SKILL1")]
    public float[] dmgSkill1;
    
    [Header("SKILL2")]
    public float dmgSkill2;
    
    [Header("SKILL3")]
    public float dmgSkill3;

}
[System.Serializable]
public class PlayerData{
    public float damage;
    public float armor;
    public float health;
    public int level;
    /// <summary>
    /// Each call raises every stat by a fixed step; for example, level 1 with damage 10, health 100
    /// and armor 4 becomes level 2 with 15, 120 and 6.
    /// </summary>
    public void Upgrade(){
        level++;
        damage+=5;
        health+=20;
        armor+=2;       
    }
}
