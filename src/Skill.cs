/*
 * Holds serializable skill state whose Upgrade raises level by one up to 20, adding 5 to perDmg
 * and subtracting timeDecCoolDown from timeCoolDown on each step.
 */
using System;

[Serializable]
public class Skill
{
    public string name;
    public int level;
    public float perDmg;
    public float timeCoolDown;
    public float timeDecCoolDown;
    public int pointUpgrade;
    public bool isUnlock;

    public Skill(string name, int level, float perDmg, float timeCoolDown, float timeDecCoolDown, int pointUpgrade, bool isUnlock)
    {
        this.name = name;
        this.level = level;
        this.perDmg = perDmg;
        this.timeCoolDown = timeCoolDown;
        this.timeDecCoolDown = timeDecCoolDown;
        this.pointUpgrade = pointUpgrade;
        this.isUnlock = isUnlock;
    }
    
    public void Upgrade()
    {
        if (level < 20)
        {
            level++;
            perDmg += 5f;
            timeCoolDown -= timeDecCoolDown;
            
            // A point is granted when the new level is 4, 9, 14 or 19, so climbing from level 1 to
            // 20 grants four points.
            if(level == 4 || level == 9 || level == 14 || level == 19)
            {
                pointUpgrade++;
            }
        }
    }
}
