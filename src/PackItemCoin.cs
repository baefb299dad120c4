/*
 * Serializable chest pack bought with coins: price, chest count, possible items and chest skin.
 */
using System;

[Serializable]
public class PackItemCoin
{
    public int price;
    public int countChest;
    public ItemShop[] items;
    public string skinNameChest;
}
