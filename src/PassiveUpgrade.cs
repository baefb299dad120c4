using System;
using UnityEngine;

/// <summary>
/// Coin costs of the passives: listPassiveUpgrade[i].level[n] upgrades passive i from level n + 1.
/// </summary>
public class PassiveUpgrade : ScriptableObject
{
    public PassiveUpgradeLevel[] listPassiveUpgrade;
}

[Serializable]
public class PassiveUpgradeLevel
{
    public int[] level;
}
