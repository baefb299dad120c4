/*
 * Holds the player's swords, armors, rings and pendants, each list loaded from a JSON string in
 * PlayerPrefs and written back whole after every change. Awake loads all four lists and takes the
 * selected item of each as the current one, seeding an empty list with a first-play item. New
 * items are built from an Item prefab by CreateItem, which fills a chosen number of random option
 * slots and then raises them to the requested level the same way PowerUpItem does later. Evolving
 * adds the item's valueUpgrade to its one main stat.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsManager : MonoBehaviour
{
    public static ItemsManager instance;

    public ListSwords listSwords;
    public ListArmors listArmors;
    public ListRings listRings;
    public ListPendants listPendants;

    public BaseItem curSword;
    public BaseItem curArmor;
    public BaseItem curRing;
    public BaseItem curPendant;

    public ExpUpgrade expUpgrade;

    // The sword, armor, ring and pendant that a new profile starts with, equipped.
    [SerializeField] private Item[] itemsFirstPlay;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // The keys match those of the Save methods; a key that was never saved gives an empty
        // list.
        listSwords = Load<ListSwords>("ListSwords");
        listArmors = Load<ListArmors>("ListArmors");
        listRings = Load<ListRings>("ListRings");
        listPendants = Load<ListPendants>("ListPendants");

        curSword = GetEquipped(listSwords.listSwords, (int)TYPE_ITEM.WEAPON);
        curArmor = GetEquipped(listArmors.listArmors, (int)TYPE_ITEM.ARMOR);
        curRing = GetEquipped(listRings.listRings, (int)TYPE_ITEM.RING);
        curPendant = GetEquipped(listPendants.listPendants, (int)TYPE_ITEM.PENDANT);
    }

    /// <summary>
    /// JsonUtility.FromJson fills a new T from the saved string; the new() constraint provides the
    /// empty fallback.
    /// </summary>
    T Load<T>(string key) where T : new()
    {
        if (PlayerPrefs.HasKey(key))
        {
            return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
        }
        return new T();
    }

    BaseItem GetEquipped(List<BaseItem> list, int typeItem)
    {
        if (list.Count == 0)
        {
            // A new profile gets the itemsFirstPlay entry at typeItem - 1, at level 1 with no
            // option filled, equipped and saved at once.
            BaseItem item = CreateItem(itemsFirstPlay[typeItem - 1], 1, 0);
            item.isSelect = true;
            list.Add(item);
            SaveAnyItem(typeItem);
        }
        // Returns the first selected item; List.Find gives null when the list holds items but none
        // is selected.
        return list.Find(x => x.isSelect);
    }

    /// <summary>
    /// option is how many of the seven slots get their value, chosen at random; the options of a
    /// higher level are raised as a power-up to that level would raise them.
    /// </summary>
    BaseItem CreateItem(Item item, int level, int option)
    {
        BaseItem baseItem = new BaseItem();
        baseItem.id = item.id;
        baseItem.name = item.nameItem;
        baseItem.avatar = item.avatar;
        baseItem.typeItem = item.type;
        baseItem.star = item.star;
        // Level starts at 1 so PowerUpOptions below applies one step per level above 1.
        baseItem.level = 1;
        baseItem.color = item.color;
        baseItem.valueUpgrade = item.valueUpgrade;
        baseItem.rateUpgradeReal = item.rateUpgradeReal;
        baseItem.rateUpgradeFake = item.rateUpgradeFake;
        switch (item.type)
        {
            case (int)TYPE_ITEM.WEAPON:
                baseItem.damage = item.valueBase;
                break;
            case (int)TYPE_ITEM.ARMOR:
                baseItem.armor = item.valueBase;
                break;
            case (int)TYPE_ITEM.RING:
                baseItem.perRateCrit = item.valueBase;
                break;
            case (int)TYPE_ITEM.PENDANT:
                baseItem.perIncHealth = item.valueBase;
                break;
        }

        baseItem.options = new List<Option>();
        // Every slot is copied with value 0 first, so unchosen slots stay empty and skip all later
        // upgrades.
        for (int i = 0; i < item.options.Length; i++)
        {
            Option o = new Option(item.options[i].name, item.options[i].unit, item.options[i].index, 0, 0);
            o.valueUpgrade = item.options[i].valueUpgrade;
            baseItem.options.Add(o);
        }
        List<int> slots = new List<int>();
        for (int i = 0; i < item.options.Length; i++)
        {
            slots.Add(i);
        }
        // Each pass picks a slot still left in slots and removes it, so the option count fills
        // distinct slots; with option 0 none are filled.
        for (int i = 0; i < option; i++)
        {
            int slot = slots[Random.Range(0, slots.Count)];
            slots.Remove(slot);
            baseItem.options[slot].value = item.options[slot].value;
        }

        // Example: level 3 with two filled slots runs two passes, upgrading each of those two
        // slots twice.
        PowerUpOptions(baseItem, level);
        baseItem.level = level;
        return baseItem;
    }

    void PowerUpOptions(BaseItem item, int level)
    {
        // Runs from the item's current level up to level minus one, so it must come before
        // item.level is raised, and a level not above the current one changes nothing.
        for (int i = item.level; i < level; i++)
        {
            for (int j = 0; j < item.options.Count; j++)
            {
                // Only filled options grow.
                if (item.options[j].value != 0)
                {
                    item.options[j].Upgrade();
                }
            }
        }
    }

    public void AddSword(Item item)
    {
        // A picked-up item is level 1 with one to three options, since Random.Range's upper bound
        // of 4 is exclusive.
        AddSword(item, 1, Random.Range(1, 4));
    }

    public void AddSword(Item item, int level, int option)
    {
        listSwords.listSwords.Add(CreateItem(item, level, option));
        SaveSwords();
    }

    public void AddArmor(Item item)
    {
        AddArmor(item, 1, Random.Range(1, 4));
    }

    public void AddArmor(Item item, int level, int option)
    {
        listArmors.listArmors.Add(CreateItem(item, level, option));
        SaveArmors();
    }

    public void AddRing(Item item)
    {
        AddRing(item, 1, Random.Range(1, 4));
    }

    public void AddRing(Item item, int level, int option)
    {
        listRings.listRings.Add(CreateItem(item, level, option));
        SaveRings();
    }

    public void AddPendant(Item item)
    {
        AddPendant(item, 1, Random.Range(1, 4));
    }

    public void AddPendant(Item item, int level, int option)
    {
        listPendants.listPendants.Add(CreateItem(item, level, option));
        SavePendants();
    }

    public void SaveSwords()
    {
        // Writes the whole list under the same key Awake loads from.
        PlayerPrefs.SetString("ListSwords", JsonUtility.ToJson(listSwords));
    }

    public void SaveArmors()
    {
        PlayerPrefs.SetString("ListArmors", JsonUtility.ToJson(listArmors));
    }

    public void SaveRings()
    {
        PlayerPrefs.SetString("ListRings", JsonUtility.ToJson(listRings));
    }

    public void SavePendants()
    {
        PlayerPrefs.SetString("ListPendants", JsonUtility.ToJson(listPendants));
    }

    public void SaveAnyItem(int typeItem)
    {
        // A type outside the four saves nothing.
        switch (typeItem)
        {
            case (int)TYPE_ITEM.WEAPON:
                SaveSwords();
                break;
            case (int)TYPE_ITEM.ARMOR:
                SaveArmors();
                break;
            case (int)TYPE_ITEM.RING:
                SaveRings();
                break;
            case (int)TYPE_ITEM.PENDANT:
                SavePendants();
                break;
        }
    }

    /// <summary>
    /// Every level gained raises each option that has a value by one step.
    /// </summary>
    public void PowerUpItem(BaseItem item, int exp, int level)
    {
        // Called while the old level is still on the item, so each gained level upgrades the
        // filled options once; damage, armor and the other main stats are untouched here.
        PowerUpOptions(item, level);
        item.curExp = exp;
        item.level = level;
        SaveAnyItem(item.typeItem);
    }

    public void EvolveItem(BaseItem item)
    {
        // Each evolve adds valueUpgrade once to the stat CreateItem set from valueBase for this
        // type, e.g. a weapon with damage 10 and valueUpgrade 5 goes to 15.
        item.star++;
        switch (item.typeItem)
        {
            case (int)TYPE_ITEM.WEAPON:
                item.damage += item.valueUpgrade;
                break;
            case (int)TYPE_ITEM.ARMOR:
                item.armor += item.valueUpgrade;
                break;
            case (int)TYPE_ITEM.RING:
                item.perRateCrit += item.valueUpgrade;
                break;
            case (int)TYPE_ITEM.PENDANT:
                item.perIncHealth += item.valueUpgrade;
                break;
        }
        SaveAnyItem(item.typeItem);
    }
}
