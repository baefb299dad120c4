/*
 * Serializable gem pack: its money price and the gems it grants.
 */
using System;

[Serializable]
public class PackGem
{
    public float priceMoney;
    public int gemRecive;
}
