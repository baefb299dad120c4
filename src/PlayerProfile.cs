/*
 * Keeps the player's saved state in PlayerPrefs behind static getters and setters: counters are
 * plain ints, while skills, passives, player data and maps are JSON strings. PlayerFirstPlay
 * writes every starting value of a new profile, and CheckPlayerPref reads the JSON parts back into
 * static fields of this class, PlayerStats and GamePlayManager. Skill and passive upgrades change
 * the in-memory list and then save it whole, so listSkills and listPassives must be loaded first.
 * Inventory room is checked against ItemsManager's current lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved profile in PlayerPrefs. Coin and gem are stored through Hash.En.
/// </summary>
public static class PlayerProfile
{
    public static ListSkills listSkills;
    public static ListPassives listPassives;

    public static void PlayerFirstPlay(Player data)
    {
        PlayerPrefs.SetInt("FirstPlay", 1);

        PlayerData playerData = new PlayerData();
        playerData.level = 1;
        playerData.damage = data.dmgBase;
        playerData.health = data.health;
        playerData.armor = data.armor;
        SavePlayer(playerData);

        // The starting purse is 2000 coins and 100 gems, each stored through Hash.En, with 100
        // stamina, no skill points or exp, and 30 inventory slots.
        PlayerPrefs.SetInt("coin", Hash.En(2000));
        PlayerPrefs.SetInt("gem", Hash.En(100));
        PlayerPrefs.SetInt("stamina", 100);
        PlayerPrefs.SetInt("skillPoint", 0);
        PlayerPrefs.SetInt("exp", 0);
        PlayerPrefs.SetInt("slotInventory", 30);

        // Skill 1 adds data.dmgSkill1 per hit on top of perDmg; skills 2 and 3 deal perDmg alone.
        listSkills = new ListSkills();
        listSkills.listSkills.Add(new Skill("冲刺", 1, 0, data.timeCoolDownDash, 0.1f, 1, true));
        listSkills.listSkills.Add(new Skill("技能1", 1, 0, data.timeCoolDownSkill1, 0.1f, 1, true));
        listSkills.listSkills.Add(new Skill("技能2", 1, data.dmgSkill2, data.timeCoolDownSkill2, 0.1f, 1, true));
        listSkills.listSkills.Add(new Skill("技能3", 1, data.dmgSkill3, data.timeCoolDownSkill3, 0.1f, 1, true));
        SaveSkills();

        listPassives = new ListPassives();
        listPassives.listPassives.Add(new Passive("暴击率", 1, 1, 1));
        listPassives.listPassives.Add(new Passive("阻拦概率", 1, 1, 1));
        listPassives.listPassives.Add(new Passive("低血增伤", 5, 1, 5));
        SavePassives();

        // 30 maps and one more, which GamePlayManager.UpdateMap reads after the last.
        ListMap listMap = new ListMap();
        for (int i = 0; i <= 30; i++)
        {
            Map map = new Map();
            // Only the first map starts open (state 1); every other map starts locked (state 2).
            map.state = i == 0 ? 1 : 2;
            listMap.listMaps.Add(map);
        }
        SaveMaps(listMap);
    }

    public static void CheckPlayerPref(Player data)
    {
        // Reads the keys that PlayerFirstPlay and the Save methods write, replacing the static
        // lists and data outright.
        listSkills = JsonUtility.FromJson<ListSkills>(PlayerPrefs.GetString("ListSkills"));
        listPassives = JsonUtility.FromJson<ListPassives>(PlayerPrefs.GetString("ListPassives"));
        PlayerStats.playerData = JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("PlayerData"));
        GamePlayManager.listMaps = JsonUtility.FromJson<ListMap>(PlayerPrefs.GetString("ListMap"));
    }

    public static string GetName()
    {
        return PlayerPrefs.GetString("whatttt");
    }

    public static void SaveMaps(ListMap listMap)
    {
        PlayerPrefs.SetString("ListMap", JsonUtility.ToJson(listMap));
    }

    static void SaveSkills()
    {
        PlayerPrefs.SetString("ListSkills", JsonUtility.ToJson(listSkills));
    }

    static void SavePassives()
    {
        PlayerPrefs.SetString("ListPassives", JsonUtility.ToJson(listPassives));
    }

    public static void SavePlayer(PlayerData playerData)
    {
        PlayerPrefs.SetString("PlayerData", JsonUtility.ToJson(playerData));
    }

    public static int GetCoin()
    {
        // Coin reads pass through Hash.De and writes through Hash.En; any code touching the coin
        // or gem keys must use the same pair.
        return Hash.De(PlayerPrefs.GetInt("coin"));
    }

    public static void AddCoin(int amount)
    {
        // Read, add and write back, e.g. 2000 coins with amount -300 store 1700; a negative amount
        // spends.
        PlayerPrefs.SetInt("coin", Hash.En(GetCoin() + amount));
    }

    public static int GetGem()
    {
        return Hash.De(PlayerPrefs.GetInt("gem"));
    }

    public static void AddGem(int amount)
    {
        PlayerPrefs.SetInt("gem", Hash.En(GetGem() + amount));
    }

    public static int GetStamina()
    {
        return PlayerPrefs.GetInt("stamina");
    }

    public static void AddStamina(int amount)
    {
        // Stamina is stored as a plain int, unlike coin and gem.
        PlayerPrefs.SetInt("stamina", GetStamina() + amount);
    }

    public static int GetSkillPoint()
    {
        return PlayerPrefs.GetInt("skillPoint");
    }

    public static void AddSkillPoint(int amount)
    {
        PlayerPrefs.SetInt("skillPoint", GetSkillPoint() + amount);
    }

    public static int GetEXP()
    {
        return PlayerPrefs.GetInt("exp");
    }

    public static void SetEXP(int exp)
    {
        PlayerPrefs.SetInt("exp", exp);
    }

    public static int GetSlotInventory()
    {
        return PlayerPrefs.GetInt("slotInventory");
    }

    public static void AddSlotInventory(int amount)
    {
        PlayerPrefs.SetInt("slotInventory", GetSlotInventory() + amount);
    }

    public static void AddSlotInventoryAll()
    {
        // Sets 60 slots outright rather than adding, so calling it twice still leaves 60.
        PlayerPrefs.SetInt("slotInventory", 60);
    }

    /// <summary>
    /// True when the unequipped items plus amount still fit in the inventory.
    /// </summary>
    public static bool CheckAvailableSlot(int amount)
    {
        // Only unequipped items take slots, so the equipped ones are free; ItemsManager's lists
        // must already be loaded.
        int count = CountItem(ItemsManager.instance.listSwords.listSwords) + CountItem(ItemsManager.instance.listArmors.listArmors) +
            CountItem(ItemsManager.instance.listRings.listRings) + CountItem(ItemsManager.instance.listPendants.listPendants);
        // Example: 30 slots and 29 unequipped items allow amount 1, since 30 <= 30, but refuse
        // amount 2.
        return count + amount <= GetSlotInventory();
    }

    static int CountItem(List<BaseItem> list)
    {
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isSelect)
                count++;
        }
        return count;
    }

    public static void UpgradeSkill(int index)
    {
        // Upgrades the in-memory skill and saves the whole list; index is the position set in
        // PlayerFirstPlay, 0 being the one built with the dash cooldown.
        listSkills.listSkills[index].Upgrade();
        SaveSkills();
    }

    public static void UpgradePassive(int index)
    {
        listPassives.listPassives[index].Upgrade();
        SavePassives();
    }

    public static Sprite GetItemIcon(string avatar)
    {
        // Loads a sprite named by the avatar from the ItemIcon folder of Resources; Resources.Load
        // gives null when none matches.
        return Resources.Load<Sprite>("ItemIcon/" + avatar);
    }

    public static bool GetInternetConnection()
    {
        // Only tells whether a network is reachable, not whether a request will succeed.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static int GetCountIapWatchVideo(int index)
    {
        // One key per product id, e.g. id 5 uses countIapWatchVideo5; a missing key reads as 0.
        return PlayerPrefs.GetInt("countIapWatchVideo" + index);
    }

    public static void SetCountIapWatchVideo(int index, int count)
    {
        PlayerPrefs.SetInt("countIapWatchVideo" + index, count);
    }

    public static int GetCountWatch10Video()
    {
        return PlayerPrefs.GetInt("countWatch10Video");
    }

    public static void SetCountWatch10Video(int count)
    {
        PlayerPrefs.SetInt("countWatch10Video", count);
    }

    // No analytics service here: the events are printed.
    public static void ClickIAP()
    {
        Debug.Log("[Analytics] click_iap");
    }

    public static void UpdateFBStartLevel(int indexMap)
    {
        Debug.Log("[Analytics] start_level map=" + indexMap);
    }

    public static void UpdateFBWinMap(int indexMap, float time)
    {
        Debug.Log("[Analytics] win_map map=" + indexMap + " time=" + time);
    }

    public static void UpdateFBTotalLose(int indexMap, float time)
    {
        Debug.Log("[Analytics] lose_map map=" + indexMap + " time=" + time);
    }

    public static void UpdateFBMaxLevel(int indexMap)
    {
        Debug.Log("[Analytics] max_level map=" + indexMap);
    }

    public static void UpdateFBCharacterLevel(int level)
    {
        Debug.Log("[Analytics] character_level level=" + level);
    }

    public static void UpdateFBLifeTime(string eventName)
    {
        // Logs the seconds since TapToStart.timeStartPlay by Time.time, which is scaled game time
        // and stands still while timeScale is 0.
        Debug.Log("[Analytics] " + eventName + " life_time=" + (Time.time - TapToStart.timeStartPlay));
    }
}
