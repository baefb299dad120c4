/*
 * Holds a serializable passive bonus whose rate rises by perRateUpgrade each time Upgrade is
 * called, until level reaches 20.
 */
using System;

[Serializable]
public class Passive
{
    public string name;
    public float perRate;
    public float perRateUpgrade;
    public int level;
    
    public Passive(string name, float perRate, int level, float perRateUpgrade)
    {
        this.name = name;
        this.level = level;
        this.perRate = perRate;
        this.perRateUpgrade = perRateUpgrade;
    }
    
    public void Upgrade()
    {
        // Calls at level 20 or above change nothing.
        if(level < 20)
        {
            level++;
            perRate += perRateUpgrade;
        }
    }
}
