/*
 * Serializable chest pack bought with gems: price, chest count, possible items and chest skin.
 */
using System;

[Serializable]
public class PackItemGem
{
    public int price;
    public int countChest;
    public ItemShop[] items;
    public string skinNameChest;
}
