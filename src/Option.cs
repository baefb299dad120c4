/*
 * Serializable stat entry: a named value with a unit, and the fixed step each Upgrade call adds to
 * it.
 */
using UnityEngine;


[System.Serializable]
public class Option
{ 
    public string name;
    public string unit;
    public int index;
    public float value;
    public float valueUpgrade;

    /// <summary>
    /// Value and step arrive as ints but are stored as floats.
    /// </summary>
    public Option (string name, string unit, int index, int value, int valueUpgrade)
    {
        this.name = name;
        this.unit = unit;
        this.index = index;
        this.value = value;
        this.valueUpgrade = valueUpgrade;
    }

    public void Upgrade()
    {
        this.value += this.valueUpgrade;
    }
}
