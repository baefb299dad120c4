/*
 * Creates every shared asset the scene builders need, once, and keeps it in static fields. It also
 * supplies the helpers those builders call to assemble and wire hierarchies. Build must run first,
 * and its steps have a fixed order: maps sample the enemy and item collections, the shop's chest
 * tables read the items, and the silk shot borrows the spider mother's data. Child creates
 * parented GameObjects. Set writes serialized fields by name through reflection, so private fields
 * can be wired without an Inspector. The Add methods then assemble the UI pieces that several
 * scenes share.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared assets that Unity would hold as prefabs and ScriptableObjects, made in code once,
/// plus the small helpers that the scene builders use.
/// </summary>
public static class GameAssets
{
    /// <summary>
    /// Every static field below is null or empty until Build runs, so anything that reads them must
    /// run after GameAssets.Build.
    /// </summary>
    public static Player player;
    public static ExpUpgrade expUpgrade;
    public static PassiveUpgrade passiveUpgrade;
    /// <summary>Item prefabs by type (1 sword .. 4 pendant, index 0 unused).</summary>
    public static List<Item>[] items = new List<Item>[5];
    /// <summary>Enemy prefabs by kind name ("Enemy1", "Bat", "SpiderC", ...).</summary>
    public static Dictionary<string, GameObject> enemies = new Dictionary<string, GameObject>();
    /// <summary>The 30 map prefabs, each with MapDetail and WaveManager.</summary>
    public static GameObject[] maps = new GameObject[30];
    /// <summary>The shop's packs; the chest packs hold their item tables.</summary>
    public static PackStamina[] packStamina;
    public static PackCoin[] packCoins;
    public static PackGem[] packGems;
    public static PackItemCoin[] packCoinChest;
    public static PackItemGem[] packGemChest;
    /// <summary>The spider mother's silk shot (SpiderMSilk), for PoolManager's silkPref.</summary>
    public static GameObject silk;

    public static void Build()
    {
        // Order matters. BuildMaps slices the enemy dictionary and indexes the item lists.
        // BuildShop's chest tables walk the items. Moving either reader earlier would leave it
        // with null lists or too few enemies.
        BuildPlayer();
        BuildItems();
        BuildEnemies();
        BuildMaps();
        BuildShop();
        BuildCraft();
    }

    /// <summary>A child object made under its parent before any component is added.</summary>
    public static GameObject Child(Transform parent, string name, bool active = true)
    {
        // Passing false to SetParent keeps the new object's local position, rotation and scale as
        // they are, rather than adjusting them to hold a world pose.
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        // Activation is set only after parenting. An object created inactive holds back the Awake
        // of components added to it later until it is activated, which lets hidden panels be fully
        // wired first.
        go.SetActive(active);
        return go;
    }

    public static T Child<T>(Transform parent, string name, bool active = true) where T : Component
    {
        // The child carries only its Transform plus T, and the component is returned so callers
        // can wire it straight into a field.
        return Child(parent, name, active).AddComponent<T>();
    }

    /// <summary>Sets a serialized field, public or private, as the Inspector would.</summary>
    public static void Set(object target, string field, object value)
    {
        // The search starts at the runtime type, not the declared one, so fields of the concrete
        // component are found.
        System.Type type = target.GetType();
        FieldInfo info = null;
        // GetField on a derived type does not return private fields declared in a base class. The
        // loop therefore climbs BaseType until a match is found or the chain ends at null.
        while (info == null && type != null)
        {
            info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            type = type.BaseType;
        }
        // A misspelled field name fails here with an exception naming the runtime type, instead of
        // leaving the component silently unwired.
        if (info == null)
            throw new System.MissingFieldException(target.GetType().Name, field);
        // SetValue throws when value cannot be assigned to the field's type, so each caller must
        // pass a matching type, such as a Transform array for a Transform array field.
        info.SetValue(target, value);
    }

    public static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static void BuildPlayer()
    {
        // Unity requires CreateInstance, rather than new, for ScriptableObject types, and the same
        // holds for ExpUpgrade, PassiveUpgrade and EnemySkeleton below.
        player = ScriptableObject.CreateInstance<Player>();
        player.name = "Player";
        player.dmgBase = 50;
        player.health = 500;
        player.armor = 10;
        player.baseExp = 100;
        player.speedMove = 5;
        player.speedDash = 15;
        player.timeResetCombo = 1;
        player.timeMissionCombo = 3;
        player.timeResetKnockDown = 2;
        player.timeCoolDownDash = 2;
        player.timeCoolDownSkill1 = 5;
        player.timeCoolDownSkill2 = 8;
        player.timeCoolDownSkill3 = 12;
        player.distanceFowardAttack = 0.5f;
        // Percent of the hero's damage per hit of the combo and of skill 1.
        player.dmgAttack = new float[] { 100, 100, 120, 120, 150, 200 };
        player.dmgSkill1 = new float[] { 100, 120, 150 };
        player.dmgSkill2 = 200;
        player.dmgSkill3 = 300;
    }

    /// <summary>
    /// Index 0 is an empty string so that a type number from 1 to 4 indexes directly. These names
    /// also form the avatars and resource paths, so renaming one changes every key built from it.
    /// </summary>
    public static readonly string[] itemTypes = { "", "Sword", "Armor", "Ring", "Pendant" };

    // Option names of the seven slots by type, in the order PlayerStats reads them.
    static readonly string[][] optionNames =
    {
        null,
        new[] { "INCREASE DAMAGE", "CRITICAL RATE", "CRITICAL DAMAGE", "BONUS EXP GAINS", "BONUS COINS REWARD", "LIFE STEAL", "ONE HIT KILL CHANCE" },
        new[] { "INCREASE ARMOR PER LEVEL", "INCREASE ARMOR", "INCREASE MAX HP", "BONUS EXP GAINS", "BONUS COINS REWARD", "BLOCK CHANCE", "DAMAGE DECREASE" },
        new[] { "INCREASE SKILL DAMAGE", "LUCK", "COOLDOWN", "BONUS EXP GAINS", "BONUS COINS REWARD", "INCREASE DAMAGE PER LEVEL", "BONUS COIN KILL ENEMY" },
        new[] { "INCREASE MAX HP PER LEVEL", "LUCK", "COOLDOWN", "BONUS EXP GAINS", "BONUS COINS REWARD", "HP REGEN PER SECOND", "BONUS GOLD AFTER KILL ENEMY" },
    };

    static readonly string[][] itemNames =
    {
        null,
        new[] { "Wuju Sword", "Devil Blade", "Golden Slayer", "Doom Blade" },
        new[] { "Wuju Armor", "Devil Armor", "Golden Armor", "Doom Armor" },
        new[] { "Wuju Ring", "Devil Ring", "Golden Ring", "Doom Ring" },
        new[] { "Wuju Pendant", "Devil Pendant", "Golden Pendant", "Doom Pendant" },
    };

    /// <summary>
    /// Per type, colors 0-5 by stars 1-5: items[type][color * 5 + star - 1]. Each prefab has Item,
    /// a Collider for the pickup and child(0).child(0) with the SpriteRenderer the shop shows.
    /// </summary>
    static void BuildItems()
    {
        // Each type gets 6 colours × 5 stars = 30 items, added colour by colour. For example,
        // colour 2 with 3 stars lands at index 2 * 5 + 3 - 1 = 12.
        for (int type = 1; type <= 4; type++)
        {
            items[type] = new List<Item>();
            for (int color = 0; color < 6; color++)
                for (int star = 1; star <= 5; star++)
                {
                    // The avatar string names the prefab, both sprites and both resource keys; for
                    // example, type 1, colour 2, star 3 gives Sword_2_3.
                    string avatar = itemTypes[type] + "_" + color + "_" + star;
                    GameObject prefab = Host.Prefab(avatar);
                    // Model is the prefab's first child and Sprite is Model's first, which places
                    // the SpriteRenderer at child(0).child(0).
                    Child(Child(prefab.transform, "Model").transform, "Sprite").AddComponent<SpriteRenderer>().sprite = Blank(avatar);
                    prefab.AddComponent<BoxCollider>();
                    Item item = prefab.AddComponent<Item>();
                    // The id packs the three numbers as digits: type 2, colour 3, star 4 gives
                    // 234. It stays unique only while colour and star each stay below 10.
                    item.id = type * 100 + color * 10 + star;
                    // Because of color % 4, colours 4 and 5 reuse the names of colours 0 and 1, so
                    // a name alone does not identify a colour.
                    item.nameItem = itemNames[type][color % 4];
                    item.avatar = avatar;
                    item.type = type;
                    item.star = star;
                    item.color = color;
                    // The base value grows by star with a step that depends on type (sword 10,
                    // armour 5, ring and pendant 1), plus the colour. A colour 2, 3-star sword
                    // gives 10 * 3 + 2 = 32, and valueUpgrade repeats the same step.
                    item.valueBase = (type == 1 ? 10 : type == 2 ? 5 : 1) * star + color;
                    item.valueUpgrade = type == 1 ? 10 : type == 2 ? 5 : 1;
                    // Evolve rates by star (index 1-4 used; a 5-star item does not evolve).
                    item.rateUpgradeReal = new float[] { 0, 80, 60, 40, 20, 0 };
                    item.rateUpgradeFake = new float[] { 0, 90, 75, 55, 35, 0 };
                    // Each item gets seven options, one per name in optionNames for its type.
                    // Names containing PER LEVEL, and INCREASE MAX HP, get an empty unit; every
                    // other option gets a percent sign.
                    item.options = new Option[7];
                    for (int i = 0; i < 7; i++)
                    {
                        string option = optionNames[type][i];
                        item.options[i] = new Option(option, option.Contains("PER LEVEL") || option == "INCREASE MAX HP" ? "" : "%", i, 5, 1);
                    }
                    item.imageInventory = Blank(avatar);
                    items[type].Add(item);
                    // The prefab is registered as Item/Type/avatar and the icon as
                    // ItemIcon/avatar, so code that loads by path depends on exactly this format.
                    Host.RegisterResource("Item/" + itemTypes[type] + "/" + avatar, prefab);
                    Host.RegisterResource("ItemIcon/" + avatar, Blank(avatar));
                }
        }
    }

    static void BuildEnemies()
    {
        // Ids follow GamePlayManager's pool switch: 4 Enemy5, 5 Enemy6, 6 spider child, 7 spider
        // mother, 8 maokai child, 9 maokai mother. Enemy5 and Enemy6 shoot: their shots have no
        // class in src, so they get no hitbox.
        var kinds = new (string name, int id, System.Type controller, System.Type manager, System.Type attack, float health, float damage, float armor, float range)[]
        {
            ("Enemy1", 0, typeof(Enemy1SkeletonController), typeof(Enemy1SkeletonManager), typeof(Enemy1SkeletonAttack), 100, 20, 5, 1.5f),
            ("Enemy2", 1, typeof(Enemy2SkeletonController), typeof(Enemy2SkeletonManager), typeof(Enemy2SkeletonAttack), 150, 25, 8, 1.5f),
            ("Enemy3", 2, typeof(EnemySkeletonController), typeof(Enemy3SkeletonManager), typeof(Enemy1SkeletonAttack), 200, 30, 10, 1.5f),
            ("Enemy4", 3, typeof(EnemySkeletonController), typeof(EnemySkeletonManager), typeof(Enemy4SkeletonAttack), 250, 35, 12, 2f),
            ("Enemy5", 4, typeof(EnemySkeletonController), typeof(Enemy5SkeletonManager), null, 200, 30, 10, 6f),
            ("Enemy6", 5, typeof(EnemySkeletonController), typeof(Enemy6SkeletonManager), null, 120, 25, 5, 8f),
            ("Bat", 10, typeof(BatController), typeof(BatManager), typeof(BatAttack), 80, 15, 2, 1f),
            ("SpiderC", 6, typeof(SpiderCController), typeof(SpiderCManager), typeof(SpiderCAttack), 50, 10, 0, 1f),
            ("SpiderM", 7, typeof(EnemySkeletonController), typeof(SpiderMManager), typeof(SpiderMAttack), 400, 40, 15, 2f),
            ("MaokaiC", 8, typeof(MaokaiCController), typeof(EnemySkeletonManager), typeof(MaokaiCExplosive), 60, 50, 0, 1f),
            ("MaokaiM", 9, typeof(MaokaiMController), typeof(MaokaiMManager), typeof(MaokaiMAttack), 500, 45, 20, 2f),
        };
        foreach (var kind in kinds)
        {
            // Every kind gets its own EnemySkeleton. Only health, damage, armour and range differ
            // per kind; speed, coin, soul, life steal, silk speed and binding time are the same
            // for all.
            EnemySkeleton data = ScriptableObject.CreateInstance<EnemySkeleton>();
            data.name = kind.name;
            data.health = kind.health;
            data.damage = kind.damage;
            data.armor = kind.armor;
            data.rangeAttack = kind.range;
            data.speed = 2;
            data.coin = 7;
            data.soul = 5;
            data.lifeSteal = 10;
            data.silkSpeed = 8;
            data.timeBindingPlayer = 2;

            GameObject prefab = Host.Prefab(kind.name);
            prefab.tag = "Enemy";
            prefab.AddComponent<CapsuleCollider>();
            prefab.AddComponent<Rigidbody>();
            prefab.AddComponent<Animator>();
            prefab.AddComponent<AudioSource>();
            Entity entity = prefab.AddComponent<Entity>();
            entity.id = kind.id;
            entity.image = Blank(kind.name);
            // All of the entity's scale factors start at 1 on the prefab; the waves each map
            // builds carry their own scales.
            entity.scaleArmor = entity.scaleDamage = entity.scaleHP = entity.scaleSpeed = entity.scaleCoin = entity.scaleSoul = 1;
            ((EnemySkeletonController)prefab.AddComponent(kind.controller)).data = data;
            prefab.AddComponent(kind.manager);
            // Kinds without an attack type, Enemy5 and Enemy6, get no Hitbox child at all.
            if (kind.attack != null)
            {
                GameObject hitbox = Child(prefab.transform, "Hitbox");
                // The hitbox is a trigger on its own child, so it reports overlaps without pushing
                // the body's capsule.
                hitbox.AddComponent<BoxCollider>().isTrigger = true;
                hitbox.AddComponent(kind.attack);
            }
            // Prefabs are keyed by name, so a repeated name would replace the earlier prefab.
            enemies[kind.name] = prefab;
        }

        silk = Host.Prefab("Silk");
        silk.AddComponent<SphereCollider>().isTrigger = true;
        silk.AddComponent<Rigidbody>();
        SpiderMSilk spiderSilk = silk.AddComponent<SpiderMSilk>();
        // The silk receives the same EnemySkeleton instance as the spider mother's controller, so
        // any change to that data reaches both.
        Set(spiderSilk, "data", enemies["SpiderM"].GetComponent<EnemySkeletonController>().data);
        spiderSilk.scaleDamage = 1;
    }

    // The six mission texts by mission id, in the English that InforMapManager translates.
    static readonly string[,] missionTexts =
    {
        { "HEALTH REMAIN MORE THAN", "%" }, { "COMPLETE LEVEL", "" }, { "REACH", " COMBOS" },
        { "USE DASH", " TIMES" }, { "USE SKILL", " TIMES" }, { "COMPLETE LEVEL WITHIN", " SECONDS" }
    };

    /// <summary>Two pages of 15 maps; enemies and items rise with the map; every 5th map ends
    /// with a boss. Wave w spans x 20w..20w+20.</summary>
    static void BuildMaps()
    {
        // The enemy prefabs are copied in the dictionary's enumeration order, and the three-kind
        // window below is cut from that order.
        List<GameObject> kinds = new List<GameObject>(enemies.Values);
        GameObject bosses = Host.Prefab("Bosses");
        for (int i = 0; i < 30; i++)
        {
            GameObject prefab = Host.Prefab("Map" + (i + 1));
            MapDetail map = prefab.AddComponent<MapDetail>();
            WaveManager waveManager = prefab.AddComponent<WaveManager>();
            // Maps 0-14 form campaign 1 and maps 15-29 campaign 2; for example, i = 17 gives
            // Campaign 2 Level 3.
            map.mapName = "Campaign " + (i / 15 + 1) + " Level " + (i % 15 + 1);
            // With 11 kinds, first = i * 9 / 30 runs from 0 to 8, so first + 3 never passes the
            // end of the list. For example, i = 4 gives 36 / 30 = 1, which takes kinds 1 to 3.
            int first = i * (kinds.Count - 2) / 30;
            map.listEnemies = kinds.GetRange(first, 3);
            for (int t = 1; t <= 4; t++)
            {
                map.itemDrops.Add(new ItemDrop { id = t - 1, dropRate = 25 });
                // Each items[t] list holds 30 entries, so the index reduces to i. Map i therefore
                // offers, per type, the item of colour i / 5 and star i % 5 + 1.
                map.listItems.Add(items[t][i * items[t].Count / 30]);
            }
            for (int m = 0; m < 6; m++)
                map.listMission.Add(new Mission { name1 = missionTexts[m, 0], name2 = missionTexts[m, 1] });
            // The third mission rotates through ids 2-5 with i % 4. Its value is picked by id - 2:
            // 10 + i combos, 3 dashes, 3 skills or 180 seconds. For example, i = 0 gives id 2,
            // asking for 10 combos.
            int id = 2 + i % 4;
            map.listMissionInGame.Add(new MissionInGame { id = 1 });
            map.listMissionInGame.Add(new MissionInGame { id = 0, value = 50 });
            map.listMissionInGame.Add(new MissionInGame { id = id, value = new[] { 10 + i, 3, 3, 180 }[id - 2] });
            // Every fifth map (i = 4, 9, 14, …) both has a boss and is a random-item map.
            map.haveBoss = map.isRandomItem = i % 5 == 4;
            // The random-item index is 0 for campaign 1 and 1 for campaign 2.
            map.indexRandomItem = i / 15;
            map.dropRateItem = 10;
            map.dropRateBoss = 50;
            map.countDropBoss = 2;
            // Coin rewards for one, two and three stars rise linearly: i = 0 gives 50, 100 and
            // 200, and i = 29 gives 340, 680 and 1360.
            map.coinRewardStar = new[] { 50 + 10 * i, 100 + 20 * i, 200 + 40 * i };
            // Stats grow by 10% per map, so the last map (i = 29) spawns at 3.9 times the base.
            float scale = 1 + i * 0.1f;
            // Even i gets two waves and odd i gets three, each spanning 20 camera units after the
            // previous one.
            for (int w = 0; w < 2 + i % 2; w++)
            {
                Wave wave = new Wave { minPosCam = 20 * w, maxPosCam = 20 * w + 20 };
                for (int m = 0; m < 2; m++)
                    wave.miniWaves.Add(Spawn((w + m) % 3, 2 + i / 10, 2 * m, scale));
                waveManager.listWave.Add(wave);
            }
            if (map.haveBoss)
            {
                // A stronger copy of the map's last kind; children kinds (ids 6, 8) share the
                // PoolManager's pools, so they never lead.
                GameObject boss = Object.Instantiate(map.listEnemies.FindLast(e => e.GetComponent<Entity>().id != 6 && e.GetComponent<Entity>().id != 8), bosses.transform);
                // Instantiate makes a separate copy under the Bosses holder, so setting isBoss
                // leaves the regular kind's prefab unchanged.
                boss.name = "Boss" + (i + 1);
                boss.GetComponent<Entity>().isBoss = true;
                map.listEnemies.Add(boss);
                // The boss was appended as the fourth enemy, so idEnemy 3 selects it. One boss
                // joins the last wave after a delay of 3, at five times the map's scale.
                waveManager.listWave[waveManager.listWave.Count - 1].miniWaves.Add(Spawn(3, 1, 3, scale * 5));
            }
            maps[i] = prefab;
        }
    }

    static MiniWave Spawn(int idEnemy, int count, float delay, float scale)
    {
        // Speed is never scaled. Every other stat factor takes the given scale, and each mini wave
        // spawns at a rate of 1.
        return new MiniWave
        {
            idEnemy = idEnemy, countEnemy = count, timeDelaySpawn = delay, timeRateSpawn = 1, scaleArmor = scale,
            scaleDamage = scale, scaleHP = scale, scaleSpeed = 1, scaleCoin = scale, scaleSoul = scale
        };
    }

    static void BuildShop()
    {
        packStamina = new[] { new PackStamina { priceGem = 20, staminaRecive = 20 }, new PackStamina { priceGem = 50, staminaRecive = 60 }, new PackStamina { priceGem = 80, staminaRecive = 100 } };
        packCoins = new[] { new PackCoin { priceGem = 50, coinRecive = 5000 }, new PackCoin { priceGem = 100, coinRecive = 11000 }, new PackCoin { priceGem = 200, coinRecive = 24000 } };
        packGems = new[] { new PackGem { priceMoney = 0.99f, gemRecive = 100 }, new PackGem { priceMoney = 1.99f, gemRecive = 220 }, new PackGem { priceMoney = 3.99f, gemRecive = 480 },
            new PackGem { priceMoney = 7.99f, gemRecive = 1000 }, new PackGem { priceMoney = 15.99f, gemRecive = 2200 } };
        // Both coin chests draw from 1- and 2-star items; the three-chest pack costs 2700 rather
        // than 3 × 1000.
        packCoinChest = new[] { new PackItemCoin { price = 1000, countChest = 1, items = ChestTable(1, 2), skinNameChest = "chest_wood" },
            new PackItemCoin { price = 2700, countChest = 3, items = ChestTable(1, 2), skinNameChest = "chest_wood" } };
        packGemChest = new PackItemGem[5];
        for (int i = 0; i < 5; i++)
        {
            // Pairs of one chest and three chests: normal, epic; the last a single legendary chest.
            int star = 2 + i / 2;
            // Here star = 2 + i / 2 gives 2, 2, 3, 3, 4. The price is 100 for one chest or 270 for
            // three, times i / 2 + 1, which gives 100, 270, 200, 540 and 300.
            packGemChest[i] = new PackItemGem { price = (i % 2 == 0 ? 100 : 270) * (i / 2 + 1), countChest = i % 2 == 0 ? 1 : 3, items = ChestTable(star, star + 1), skinNameChest = "chest_" + star };
        }
    }

    /// <summary>The items of those stars, rarer as the star rises (at most 50: the shop's rate table).</summary>
    static ItemShop[] ChestTable(int minStar, int maxStar)
    {
        List<ItemShop> table = new List<ItemShop>();
        for (int type = 1; type <= 4; type++)
            foreach (Item item in items[type])
                if (item.star >= minStar && item.star <= maxStar && table.Count < 50)
                    table.Add(new ItemShop { item = item.gameObject, rate = 6 - item.star });
        return table.ToArray();
    }

    /// <summary>Craft tables for levels 0-50 (the top cap; every threshold above 0) and the coin
    /// prices of the three passives for levels 1-19.</summary>
    static void BuildCraft()
    {
        expUpgrade = ScriptableObject.CreateInstance<ExpUpgrade>();
        // There are 51 thresholds but only 50 values and prices. Level i needs 50 + 50i, so level
        // 0 needs 50 and level 50 needs 2550.
        expUpgrade.expUpgradeLevel = new float[51];
        expUpgrade.valueExpLevel = new float[50];
        expUpgrade.priceUpgradeLevel = new float[50];
        for (int i = 0; i < 51; i++)
        {
            expUpgrade.expUpgradeLevel[i] = 50 + 50 * i;
            if (i < 50)
            {
                // Both values start at 100 for index 0; valueExpLevel then rises by 100 per step
                // and priceUpgradeLevel by 50.
                expUpgrade.valueExpLevel[i] = 100 * (i + 1);
                expUpgrade.priceUpgradeLevel[i] = 100 + 50 * i;
            }
        }
        // Index 0 costs nothing, and each later entry doubles, from 500 up to 4000.
        expUpgrade.priceUpgradeStar = new float[] { 0, 500, 1000, 2000, 4000 };

        passiveUpgrade = ScriptableObject.CreateInstance<PassiveUpgrade>();
        passiveUpgrade.listPassiveUpgrade = new PassiveUpgradeLevel[3];
        for (int p = 0; p < 3; p++)
        {
            passiveUpgrade.listPassiveUpgrade[p] = new PassiveUpgradeLevel { level = new int[19] };
            for (int n = 0; n < 19; n++)
                passiveUpgrade.listPassiveUpgrade[p].level[n] = (p + 2) * 100 * (n + 1);
        }
    }

    /// <summary>ItemsManager, present in every scene that reads items.</summary>
    public static ItemsManager AddItemsManager(Transform parent)
    {
        ItemsManager manager = Child<ItemsManager>(parent, "ItemsManager");
        // The first-play items are index 0 of each type list, which is the colour 0, 1-star item.
        // Reading items here needs Build to have run.
        Set(manager, "itemsFirstPlay", new Item[] { items[1][0], items[2][0], items[3][0], items[4][0] });
        manager.expUpgrade = expUpgrade;
        return manager;
    }

    /// <summary>The ad classes (IAPControl, RewardedManager, FullAdsManager).</summary>
    public static void AddAds(Transform parent)
    {
        GameObject ads = Child(parent, "Ads");
        ads.AddComponent<IAPControl>();
        ads.AddComponent<RewardedManager>();
        ads.AddComponent<FullAdsManager>();
    }

    /// <summary>A LoadingScene with its popup; every scene has one.</summary>
    public static LoadingScene AddLoadingScene(Transform canvas)
    {
        LoadingScene loading = Child<LoadingScene>(canvas, "LoadingScene");
        // The popup starts inactive under the loading screen, and both it and its Text are wired
        // through Set because those fields need not be public.
        GameObject popUp = Child(loading.transform, "PopUp", false);
        Set(loading, "popUp", popUp);
        Set(loading, "txtPopUp", Child<Text>(popUp.transform, "Text"));
        return loading;
    }

    /// <summary>SelectMapPanel with its two pages and the map info (InforMapManager).</summary>
    public static SelectMapPanel AddSelectMapPanel(Transform canvas)
    {
        SelectMapPanel panel = Child<SelectMapPanel>(canvas, "SelectMapPanel");
        GameObject selectMap = Child(panel.transform, "SelectMap", false);
        GameObject[] pages = new GameObject[2];
        for (int p = 0; p < 2; p++)
        {
            // Both pages start inactive, like SelectMap itself, so SelectMapManager's Awake waits
            // until a page is shown, after every field below has been set.
            pages[p] = Child(selectMap.transform, "Page" + (p + 1), false);
            Transform[] slots = new Transform[15];
            GameObject[] path = new GameObject[15];
            for (int i = 0; i < 15; i++)
            {
                // Children: 0 open, 1 locked, 2 done, 3 stars (child 1 holds three), 4 flag.
                slots[i] = Child(pages[p].transform, "Map" + (p * 15 + i + 1)).transform;
                // The order of creation fixes the child indices that the slot's readers use, so
                // inserting a child would shift every index after it.
                foreach (string childName in new[] { "Open", "Locked", "Done", "Stars", "Flag" })
                    Child(slots[i], childName, false);
                // Back is created first, so Gold becomes child 1 of Stars and holds the three star
                // marks.
                Child(slots[i].GetChild(3), "Back");
                Transform gold = Child(slots[i].GetChild(3), "Gold").transform;
                for (int s = 0; s < 3; s++)
                    Child(gold, "Star" + s, false);
                // There is one path object per slot, 15 per page, each a sibling of the slots
                // rather than a child of one.
                path[i] = Child(pages[p].transform, "Path" + i, false);
            }
            SelectMapManager page = pages[p].AddComponent<SelectMapManager>();
            Set(page, "sizeMap", 15);
            Set(page, "indexPanel", p);
            Set(page, "maps", slots);
            Set(page, "path", path);
        }

        GameObject info = Child(panel.transform, "InforMap", false);
        InforMapManager manager = info.AddComponent<InforMapManager>();
        Child<Text>(info.transform, "Monsters").text = "MONSTER";
        Text mapName = Child<Text>(Child(info.transform, "NamePanel").transform, "MapName");
        // Five enemy images and five reward images start hidden; each reward holds five hidden
        // star children.
        Image[] imgEnemies = new Image[5], imgItems = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            imgEnemies[i] = Child<Image>(info.transform, "Enemy" + i, false);
            imgItems[i] = Child<Image>(info.transform, "Reward" + i, false);
            Transform stars = Child(imgItems[i].transform, "Stars").transform;
            for (int s = 0; s < 5; s++)
                Child(stars, "Star" + s, false);
        }
        Text[] missions = new Text[3];
        for (int i = 0; i < 3; i++)
            missions[i] = Child<Text>(info.transform, "Mission" + i);
        Transform goldStar = Child(info.transform, "GoldStar").transform;
        for (int i = 0; i < 3; i++)
            Child(goldStar, "Star" + i, false);
        GameObject fullSlot = Child(info.transform, "FullSlot", false);
        Child<Text>(fullSlot.transform, "Title").text = "WARNING";
        Set(manager, "listImgEnemies", imgEnemies);
        Set(manager, "listImgItems", imgItems);
        // Two boss sprites, two name-panel sprites and two random-item sprites are created as
        // pairs, matching the two pages.
        Set(manager, "imgBoss", new[] { Blank("Boss1"), Blank("Boss2") });
        Set(manager, "imgBossPanel", Child<Image>(info.transform, "BossPanel"));
        Set(manager, "spriteNamePanel", new[] { Blank("NamePanel1"), Blank("NamePanel2") });
        Set(manager, "imgNamePanel", Child<Image>(info.transform, "NamePanelImage"));
        Set(manager, "listTextMission", missions);
        Set(manager, "imgRandomItem", new[] { Blank("RandomItem1"), Blank("RandomItem2") });
        Set(manager, "mapName", mapName);
        Set(manager, "goldStar", goldStar);
        Set(manager, "uiFullSlot", fullSlot);

        // The panel receives every map prefab from both campaigns, in map order.
        panel.listInforMap = maps;
        Set(panel, "selectMap", selectMap);
        Set(panel, "inforMap", info);
        Set(panel, "pages", pages);
        Set(panel, "audioSource", panel.gameObject.AddComponent<AudioSource>());
        Set(panel, "clipFight", Clip("Fight"));
        return panel;
    }
}
