using System;
using System.Collections.Generic;

/// <summary>
/// A saved item. typeItem: 1 sword, 2 armor, 3 ring, 4 pendant; only the main stat of its type is
/// set. options holds seven slots, and a slot whose value is 0 is absent.
/// </summary>
[Serializable]
public class BaseItem
{
    public int id;
    public string name;
    public string avatar;
    public int typeItem;
    public int star;
    public int level;
    public int curExp;
    public int color;
    public float damage;
    public float armor;
    public float perRateCrit;
    public float perIncHealth;
    public float valueUpgrade;
    public List<Option> options;
    public bool isSelect;
    public bool isLocked;
    public float[] rateUpgradeReal;
    public float[] rateUpgradeFake;
}
