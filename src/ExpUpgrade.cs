using UnityEngine;

/// <summary>
/// Craft tables: expUpgradeLevel[level] is the exp a level needs, valueExpLevel[level - 1] the exp a
/// material gives, priceUpgradeLevel[level - 1] the coins of a level gained, priceUpgradeStar[star]
/// the coins of an evolve.
/// </summary>
public class ExpUpgrade : ScriptableObject
{
    public float[] expUpgradeLevel;
    public float[] valueExpLevel;
    public float[] priceUpgradeLevel;
    public float[] priceUpgradeStar;
}
