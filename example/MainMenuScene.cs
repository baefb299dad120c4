/*
 * Assembles the main menu scene under one Canvas. The shared pieces from GameAssets come first,
 * then each screen with its child hierarchy, with manager fields wired by name through
 * GameAssets.Set. It reads the items, packs and passive prices that GameAssets.Build creates, so
 * Build must run beforehand. The builders run in a fixed order because later ones depend on
 * earlier ones: BuildComboSale finds the shop's ListPackCombo and full-slot popup by name. Most
 * screens are built inactive, which holds back their managers' Awake until the screen opens, by
 * which time every field is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The main menu scene: the menu, map select and info, settings, the menu hero, and the
/// shop, combo sale, craft and skill screens (inactive until opened).</summary>
public static class MainMenuScene
{
    public static void Build()
    {
        // Every UI builder hangs its objects off this canvas; the menu hero and the camera become
        // separate scene roots.
        GameObject canvas = new GameObject("Canvas");
        // Awake order: items and ads first, the menu before the combo sale that borrows its font.
        GameAssets.AddItemsManager(canvas.transform);
        GameAssets.AddAds(canvas.transform);
        GameAssets.AddLoadingScene(canvas.transform);
        BuildMenu(canvas.transform);
        BuildSelectMap(canvas.transform);
        BuildSettings(canvas.transform);
        // This takes no canvas because the hero and the main camera are built as roots of their
        // own.
        BuildMenuHero();
        BuildShop(canvas.transform);
        // BuildComboSale finds its objects with Descendant, so if BuildShop has not run first,
        // Descendant returns null and the gameObject access throws.
        BuildComboSale(canvas.transform);
        BuildCraft(canvas.transform);
        BuildSkill(canvas.transform);
    }

    static void BuildMenu(Transform canvas)
    {
        // The menu is built active, unlike the shop, craft and skill screens that follow.
        MainMenuManager menu = GameAssets.Child<MainMenuManager>(canvas, "MainMenu");
        menu.passiveData = GameAssets.passiveUpgrade;
        menu.txtStamina = GameAssets.Child<Text>(menu.transform, "Stamina");
        // txtStamina is public and set directly, while the remaining fields go through Set by
        // name. Its font is given a name so the later combo sale can take it from here.
        menu.txtStamina.font = new Font { name = "MenuFont" };
        GameAssets.Set(menu, "txtCoin", GameAssets.Child<Text>(menu.transform, "Coin"));
        GameAssets.Set(menu, "txtGem", GameAssets.Child<Text>(menu.transform, "Gem"));
        // Both red dots start hidden.
        GameAssets.Set(menu, "redDotSkill", GameAssets.Child(menu.transform, "RedDotSkill", false));
        GameAssets.Set(menu, "redDotInventory", GameAssets.Child(menu.transform, "RedDotInventory", false));
        GameObject notifi = GameAssets.Child(menu.transform, "Notifi", false);
        // The notification carries UIShopClose, the same component the shop panel gets.
        notifi.AddComponent<UIShopClose>();
        GameAssets.Set(menu, "notifi", notifi);
        GameAssets.Set(menu, "txtTitleNotifi", GameAssets.Child<Text>(notifi.transform, "Title"));
        GameAssets.Set(menu, "txtMessageNotifi", GameAssets.Child<Text>(notifi.transform, "Message"));
        GameAssets.Set(menu, "audioSource", menu.gameObject.AddComponent<AudioSource>());
        // Dropping the four letters of "clip" from each field name gives the clip's name:
        // clipButton gets Button and clipOpenChest gets OpenChest.
        foreach (string clip in new[] { "clipButton", "clipNotEnough", "clipOpenChest", "clipOpenItem", "clipClickItem", "clipEquipItem", "clipUnEquipItem" })
            GameAssets.Set(menu, clip, GameAssets.Clip(clip.Substring(4)));
    }

    static void BuildSelectMap(Transform canvas)
    {
        GameAssets.AddSelectMapPanel(canvas);
    }

    static void BuildSettings(Transform canvas)
    {
        UISettingManager manager = GameAssets.Child<UISettingManager>(canvas, "UISetting");
        GameObject setting = GameAssets.Child(manager.transform, "Setting", false);
        GameAssets.Child<Text>(setting.transform, "Text_Setting").text = "SETTING";
        // The Rate object sits under Setting beside the Music and Sound holders, and it gets a
        // RectTransform explicitly.
        GameAssets.Child(setting.transform, "Rate").AddComponent<RectTransform>();
        // The sliders sit two levels under the panel that ChangeUI searches.
        GameAssets.Set(manager, "music", GameAssets.Child<Slider>(GameAssets.Child(setting.transform, "Music").transform, "Slider"));
        GameAssets.Set(manager, "sound", GameAssets.Child<Slider>(GameAssets.Child(setting.transform, "Sound").transform, "Slider"));
        GameAssets.Set(manager, "sourceMusic", manager.gameObject.AddComponent<AudioSource>());
        // The rate dialog is a separate hidden panel holding five star Images. The two star
        // sprites are wired alongside it.
        GameObject rate = GameAssets.Child(manager.transform, "RateGame", false);
        Image[] star = new Image[5];
        for (int i = 0; i < 5; i++)
            star[i] = GameAssets.Child<Image>(rate.transform, "Star" + i);
        GameAssets.Set(manager, "rateGame", rate);
        GameAssets.Set(manager, "setting", setting);
        GameAssets.Set(manager, "star", star);
        GameAssets.Set(manager, "starGold", GameAssets.Blank("StarGold"));
        GameAssets.Set(manager, "starFail", GameAssets.Blank("StarFail"));
    }

    static void BuildMenuHero()
    {
        GameObject cam = new GameObject("Main Camera");
        // The MainCamera tag is what Camera.main looks up.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        GameObject hero = new GameObject("PlayerMenu");
        hero.AddComponent<BoxCollider>();
        PlayerMenu menu = hero.AddComponent<PlayerMenu>();
        // One sword object per sword colour; armour colours 0-5 share mesh set 0 and each colour
        // above 5 has its own set (the model carries at least the set of colour 6).
        Transform[] swords = new Transform[GameAssets.items[1].Max(x => x.color) + 1];
        // With sword colours 0-5, this gives six objects, Sword0 to Sword5, each indexed by
        // colour.
        for (int i = 0; i < swords.Length; i++)
            swords[i] = GameAssets.Child(hero.transform, "Sword" + i, false).transform;
        // The count is Max(6, highest armour colour) - 4. Colours up to 5 give 6 - 4 = 2 sets, and
        // a highest colour of 8 would give 4. The floor of 6 keeps set 1 even when no item reaches
        // colour 6.
        ListSetMesh[] sets = new ListSetMesh[System.Math.Max(6, GameAssets.items[2].Max(x => x.color)) - 4];
        Texture[] eyes = new Texture[sets.Length], armors = new Texture[6];
        for (int i = 0; i < sets.Length; i++)
        {
            // Each set pairs a hidden Body and Head child and gets one eye texture, while the
            // armour textures stay fixed at six.
            sets[i] = new ListSetMesh { meshs = new[] { GameAssets.Child(hero.transform, "Body" + i, false).transform, GameAssets.Child(hero.transform, "Head" + i, false).transform } };
            eyes[i] = new Texture { name = "Eyes" + i };
        }
        for (int i = 0; i < armors.Length; i++)
            armors[i] = new Texture { name = "Armor" + i };
        GameAssets.Set(menu, "listSwordObj", swords);
        GameAssets.Set(menu, "listSetMeshes", sets);
        GameAssets.Set(menu, "armorMaterial", new Material { name = "Armor" });
        GameAssets.Set(menu, "eyeMaterial", new Material { name = "Eyes" });
        GameAssets.Set(menu, "listTextureArmor", armors);
        GameAssets.Set(menu, "listTextureEyes", eyes);
    }

    static void BuildShop(Transform canvas)
    {
        // Inactive until the menu's shop button opens it; its Animator plays "Close", whose end
        // event is UIShopClose.Close.
        GameObject shop = GameAssets.Child(canvas, "Shop", false);
        // The shop and its UIShopClose share one GameObject, and the Animator wired as anim is
        // added to that same object.
        UIShopManager ui = shop.AddComponent<UIShopManager>();
        shop.AddComponent<UIShopClose>();
        GameAssets.Set(ui, "anim", shop.AddComponent<Animator>());
        GameAssets.Set(ui, "uiBack", GameAssets.Child<RectTransform>(shop.transform, "UIBack").transform);
        Transform main = GameAssets.Child<RectTransform>(shop.transform, "UIMain").transform;
        GameAssets.Set(ui, "uiMain", main);

        // Tabs and lists in step; BuildComboSale puts UIShopComboSale on the first list.
        string[] lists = { "ListPackCombo", "ListPackChest", "ListPackCoin", "ListPackGem", "ListPackStamina" };
        string[] titles = { "COMBO PACK", "NORMAL CHEST", "COINS PACK", "GEMS PACK", "STAMINA PACK" };
        Transform[] buttons = new Transform[5];
        GameObject[] packs = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Substring(8) drops "ListPack", so the buttons are named ButtonCombo, ButtonChest,
            // ButtonCoin, ButtonGem and ButtonStamina, in the same order as listPacks.
            buttons[i] = GameAssets.Child(main, "Button" + lists[i].Substring(8)).transform;
            // Only the first tab's Selected marker starts active; the other four start hidden.
            GameAssets.Child(buttons[i], "Selected", i == 0);
            packs[i] = GameAssets.Child<RectTransform>(main, lists[i]).gameObject;
            Caption(packs[i].transform, "Title", titles[i]);
        }
        GameAssets.Set(ui, "buttonType", buttons);
        GameAssets.Set(ui, "listPacks", packs);

        for (int i = 0; i < GameAssets.packCoinChest.Length; i++)
            Caption(packs[1].transform, "CoinChest" + i, GameAssets.packCoinChest[i].countChest + " CHEST " + GameAssets.packCoinChest[i].price + " COINS");
        for (int i = 0; i < GameAssets.packGemChest.Length; i++)
            Caption(packs[1].transform, "GemChest" + i, GameAssets.packGemChest[i].countChest + " CHEST " + GameAssets.packGemChest[i].price + " GEMS");
        UIOpenCoinChestFree free = GameAssets.Child<UIOpenCoinChestFree>(packs[1].transform, "ChestFree");
        // The free chest's timer Text belongs to UIOpenCoinChestFree, and the shop reaches that
        // component through the openChessFree field.
        GameAssets.Set(free, "txtTime", Caption(free.transform, "Time", ""));
        GameAssets.Set(ui, "openChessFree", free);
        Caption(packs[1].transform, "Watch10Video", "WATCH 10 VIDEOS TO OPEN");
        GameAssets.Set(ui, "txtCountWatchVideo", Caption(packs[1].transform, "CountWatchVideo", ""));
        for (int i = 0; i < GameAssets.packCoins.Length; i++)
            Caption(packs[2].transform, "Pack" + i, GameAssets.packCoins[i].coinRecive + " COINS " + GameAssets.packCoins[i].priceGem + " GEMS");
        // The gem packs are found by these names, each with its "Price" text.
        string[] gemPacks = { "Pack1", "Pack2", "Pack3", "Pack3 (1)", "Pack3 (2)" };
        // packGems is indexed with the same i, so this list of names must stay as long as the gem
        // pack array, which is five.
        for (int i = 0; i < gemPacks.Length; i++)
        {
            Transform pack = GameAssets.Child<RectTransform>(packs[3].transform, gemPacks[i]).transform;
            Caption(pack, "Gems", GameAssets.packGems[i].gemRecive + " GEMS");
            // The dollar sign is joined with the float's text; 0.99f shows as $0.99.
            Caption(pack, "Price", "$" + GameAssets.packGems[i].priceMoney);
        }
        for (int i = 0; i < GameAssets.packStamina.Length; i++)
            Caption(packs[4].transform, "Pack" + i, GameAssets.packStamina[i].staminaRecive + " STAMINA " + GameAssets.packStamina[i].priceGem + " GEMS");
        Caption(packs[4].transform, "Video", "10 STAMINA FREE");

        GameObject full = GameAssets.Child(shop.transform, "PopUpShopFullSlot", false);
        Caption(full.transform, "Title", "WARNING");
        // Both popups start hidden under the shop and carry fixed title and message captions.
        Caption(full.transform, "Message", "YOUR INVENTORY IS FULL! YOUR ITEMS WILL BE DESTROYED IF YOU DON'T HAVE AVAILABLE SLOT");
        GameAssets.Set(ui, "popUp_fullSlot", full);
        GameObject confirm = GameAssets.Child(shop.transform, "PopUpConfirmBuy", false);
        Caption(confirm.transform, "Title", "CONFIRM");
        Caption(confirm.transform, "Message", "ARE YOU SURE TO OPEN THIS CHEST?");
        GameAssets.Set(ui, "popUpConfirmBuy", confirm);

        // The chest reveal: the chest and five slots (light, icon, five stars).
        GameObject chestAnim = GameAssets.Child(shop.transform, "ChestAnim", false);
        GameAssets.Set(ui, "chestAnim", chestAnim);
        GameAssets.Set(ui, "chestAnimator", GameAssets.Child<Spine.Unity.SkeletonAnimator>(chestAnim.transform, "Chest"));
        GameObject[] slots = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Each slot's children are, in order: 0 Light, 1 Icon with a SpriteRenderer, and 2
            // Stars with five star children.
            slots[i] = GameAssets.Child(chestAnim.transform, "Slot" + i, false);
            GameAssets.Child(slots[i].transform, "Light");
            GameAssets.Child<SpriteRenderer>(slots[i].transform, "Icon");
            Transform stars = GameAssets.Child(slots[i].transform, "Stars").transform;
            for (int j = 0; j < 5; j++)
                GameAssets.Child(stars, "Star" + j);
        }
        GameAssets.Set(ui, "listChestSlot", slots);

        // The shop receives the same pack arrays that GameAssets holds, since Set assigns the
        // array references; its data therefore matches the captions built above.
        GameAssets.Set(ui, "packStamina", GameAssets.packStamina);
        GameAssets.Set(ui, "packCoins", GameAssets.packCoins);
        GameAssets.Set(ui, "packGems", GameAssets.packGems);
        GameAssets.Set(ui, "packCoinChest", GameAssets.packCoinChest);
        GameAssets.Set(ui, "packGemChest", GameAssets.packGemChest);
    }

    static Text Caption(Transform parent, string name, string text)
    {
        // The Text is returned so that callers can also wire it as a field, as happens for txtTime
        // and txtCountWatchVideo.
        Text caption = GameAssets.Child<Text>(parent, name);
        caption.text = text;
        return caption;
    }

    static Transform Descendant(Transform parent, string name)
    {
        // includeInactive must be true because the shop is built inactive and its lists would
        // otherwise be skipped. The results include parent itself, the first name match wins, and
        // a miss returns null.
        foreach (Transform child in parent.GetComponentsInChildren<Transform>(true))
            if (child.name == name)
                return child;
        return null;
    }

    static void BuildComboSale(Transform canvas)
    {
        // The shop's first tab, so it wakes with the shop (after MainMenuManager) and is there for
        // the label refresh after every ad video.
        GameObject combo = Descendant(canvas, "ListPackCombo").gameObject;
        UIShopComboSale sale = combo.AddComponent<UIShopComboSale>();
        // The combo sale uses the shop's full-slot popup rather than creating its own.
        GameAssets.Set(sale, "popUpFullSlot", Descendant(canvas, "PopUpShopFullSlot").gameObject);
        // Pack1 product 6, Pack2-5 products 11-14, Pack6-9 products 7-10.
        string[] titles = { "DEVIL SET", "500 GEMS 50000 COINS", "2000 GEMS 200000 COINS", "500000 COINS", "15000 GEMS", "DEVIL BLADE", "DEVIL ARMOR", "DEVIL RING", "DEVIL PENDANT" };
        for (int i = 0; i < titles.Length; i++)
        {
            Transform pack = GameAssets.Child<RectTransform>(combo.transform, "Pack" + (i + 1)).transform;
            Caption(pack, "Title", titles[i]);
            // Each of the nine Pack children gets its title, the same $9.99 price and an empty
            // sale price.
            Caption(pack, "Price", "$9.99");
            Caption(pack, "Price_Sale", "");
        }
    }

    static void BuildCraft(Transform canvas)
    {
        // Opens in evolve mode: the power-up panel and the evolve tab's button start hidden.
        GameObject root = GameAssets.Child(canvas, "Craft", false);
        UICraftManager craft = root.AddComponent<UICraftManager>();
        GameAssets.Set(craft, "audioSource", root.AddComponent<AudioSource>());
        GameAssets.Set(craft, "anim", root.AddComponent<Animator>());
        // A fresh BaseItem means the current selection is not null before any item is picked.
        GameAssets.Set(craft, "curSelectedItemInventory", new BaseItem());
        Transform main = GameAssets.Child<RectTransform>(root.transform, "UIMain").transform;
        GameAssets.Set(craft, "uiMain", main);

        // Slot children: 0 icon, 1 stars, 2 level, 3 lock (its child shows on the first locked slot).
        Transform grid = GameAssets.Child(main, "Inventory").transform;
        Transform[] slots = new Transform[60];
        for (int i = 0; i < 60; i++)
        {
            // Sixty slots are built. Adding Level and Lock after ItemIcon's Icon and Stars puts
            // them at indices 2 and 3, and each slot also gets UIItemInventory.
            slots[i] = ItemIcon(grid, "Slot" + i);
            slots[i].gameObject.AddComponent<UIItemInventory>();
            GameAssets.Child<Text>(slots[i], "Level");
            GameAssets.Child(GameAssets.Child(slots[i], "Lock").transform, "Video");
        }
        GameAssets.Set(craft, "listSlots", slots);
        GameObject[] tabs = new GameObject[5];
        for (int i = 0; i < 5; i++)
            tabs[i] = GameAssets.Child(GameAssets.Child(main, "Tab" + (i + 1)).transform, "Selected", false);
        GameAssets.Set(craft, "listSelectType", tabs);
        GameAssets.Set(craft, "textSlots", GameAssets.Child<Text>(main, "Slots"));
        GameAssets.Set(craft, "txtCostCoin", GameAssets.Child<Text>(main, "CostCoin"));
        GameAssets.Set(craft, "txtCostGem", GameAssets.Child<Text>(GameAssets.Child(main, "CostGem").transform, "Text"));
        GameAssets.Set(craft, "btnDisSelectPowerUp", GameAssets.Child(main, "ButtonPowerUp"));
        GameAssets.Set(craft, "btnDisSelectEvolve", GameAssets.Child(main, "ButtonEvolve", false));

        GameObject detail = GameAssets.Child(root.transform, "PopUpItem", false);
        GameAssets.Set(craft, "popUpItemInventory", detail);
        GameAssets.Set(craft, "avatar", ItemIcon(detail.transform, "Avatar"));
        // Each field name doubles as the name of its Text child in the item popup.
        foreach (string field in new[] { "itemName", "itemLevel", "itemValueBase", "itemOptions" })
            GameAssets.Set(craft, field, GameAssets.Child<Text>(detail.transform, field));
        GameAssets.Set(craft, "buttonLock", GameAssets.Child(detail.transform, "Locked", false));
        GameAssets.Set(craft, "buttonUnLock", GameAssets.Child(detail.transform, "UnLocked"));
        GameAssets.Set(craft, "popup_openSlot", GameAssets.Child(root.transform, "PopUpOpenSlot", false));

        // The power-up panel starts hidden with ten material slots, while the evolve panel below
        // starts shown with three.
        GameObject powerUp = GameAssets.Child(main, "PowerUp", false);
        GameAssets.Set(craft, "uiPowerUp", powerUp);
        GameAssets.Set(craft, "imgItemPowerUp", ItemIcon(powerUp.transform, "Item").gameObject);
        GameAssets.Set(craft, "txtNameItemPowerUp", GameAssets.Child<Text>(powerUp.transform, "Name"));
        GameAssets.Set(craft, "txtExpItemPowerUp", GameAssets.Child<Text>(powerUp.transform, "Exp"));
        GameAssets.Set(craft, "imgExpItemPowerUp", GameAssets.Child<Image>(powerUp.transform, "ExpBar"));
        GameAssets.Set(craft, "FxMainPowerUp", GameAssets.Child(powerUp.transform, "Fx", false));
        GameAssets.Set(craft, "listSlolMaterialPowerUp", MaterialSlots(powerUp.transform, 10));

        GameObject evolve = GameAssets.Child(main, "Evolve");
        GameAssets.Set(craft, "uiEvolve", evolve);
        GameAssets.Set(craft, "imgItemEvolve", ItemIcon(evolve.transform, "Item").gameObject);
        GameAssets.Set(craft, "listSlolMaterialEvolve", MaterialSlots(evolve.transform, 3));
        GameAssets.Set(craft, "FxMainEvolve", GameAssets.Child(evolve.transform, "Fx", false));
        // The evolve details start hidden. Marks gives their Stars row five hidden marks, and the
        // Text fields are named after their fields.
        GameObject content = GameAssets.Child(evolve.transform, "Content", false);
        GameAssets.Set(craft, "uiContentEvolve", content);
        GameAssets.Set(craft, "tranStarEvolve", Marks(content.transform, "Stars", 5));
        // The labels beside these texts, which ChangeUI translates.
        Caption(content.transform, "MaxLevel", "MAX LV");
        Caption(content.transform, "Rate", "SUCCESS RATE");
        foreach (string field in new[] { "txtLevelBeforeEvolve", "txtLevelAfterEvolve", "txtValueBeforeEvolve", "txtValueAfterEvolve", "txtNameValueEvolve", "txtRateEvolve", "txtRateHammer" })
            GameAssets.Set(craft, field, GameAssets.Child<Text>(content.transform, field));
        GameObject[] checks = new GameObject[3];
        for (int i = 0; i < 3; i++)
            checks[i] = GameAssets.Child(GameAssets.Child(evolve.transform, "Hammer" + i).transform, "Check", false);
        GameAssets.Set(craft, "listCheckHammer", checks);
        // Each hammer trades cost for success rate: +10 for 10, +20 for 30 and +30 for 60.
        GameAssets.Set(craft, "hammer", new[] { new Hammer { rateUp = 10, cost = 10 }, new Hammer { rateUp = 20, cost = 30 }, new Hammer { rateUp = 30, cost = 60 } });

        GameObject confirm = GameAssets.Child(root.transform, "PopUpConfirmEvolve", false);
        Caption(confirm.transform, "Title", "WARNING");
        Caption(confirm.transform, "Message", "THE MATERIAL WILL BE LOST WHEN PERFORMING EVOLUTION");
        GameAssets.Set(craft, "popupConfirmEvolve", confirm);
        GameAssets.Set(craft, "popUpFailed", GameAssets.Child(root.transform, "PopUpFailed", false));
        GameObject success = GameAssets.Child(root.transform, "PopUpSuccess", false);
        // UIEvolveSuccess lives on its own popup and holds two five-mark star rows, an item image,
        // six texts and three arrow marks.
        UIEvolveSuccess ui = success.AddComponent<UIEvolveSuccess>();
        GameAssets.Set(ui, "starTitle", Marks(success.transform, "Title", 5));
        GameAssets.Set(ui, "imgItem", GameAssets.Child<Image>(success.transform, "Item"));
        GameAssets.Set(ui, "starImg", Marks(success.transform, "Stars", 5));
        foreach (string field in new[] { "txtNameValue", "txtLevelBefore", "txtLevelAfter", "txtValueBefore", "txtValueAfter", "txtOptions" })
            GameAssets.Set(ui, field, GameAssets.Child<Text>(success.transform, field));
        GameAssets.Set(ui, "arrows", Marks(success.transform, "Arrows", 3));
        GameAssets.Set(craft, "popUpSuccess", success);
    }

    static Transform Marks(Transform parent, string name, int count)
    {
        Transform marks = GameAssets.Child(parent, name).transform;
        // The marks are named from Mark0 upward and all start inactive, so none shows until a
        // reader turns some on.
        for (int i = 0; i < count; i++)
            GameAssets.Child(marks, "Mark" + i, false);
        return marks;
    }

    // An item's picture: child 0 the icon, child 1 five stars.
    static Transform ItemIcon(Transform parent, string name)
    {
        // ItemIcon is used for inventory slots, popup avatars, power-up and evolve items and
        // material slots, so they all share the same child layout.
        Transform icon = GameAssets.Child(parent, name).transform;
        GameAssets.Child<Image>(icon, "Icon");
        Marks(icon, "Stars", 5);
        return icon;
    }

    // Craft material slots; child 2 is the effect played when the material is used.
    static Transform[] MaterialSlots(Transform parent, int count)
    {
        Transform[] slots = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            slots[i] = ItemIcon(parent, "Material" + i);
            GameAssets.Child(slots[i], "Effect", false);
        }
        return slots;
    }

    static void BuildSkill(Transform canvas)
    {
        GameObject root = GameAssets.Child(canvas, "Skill", false);
        UISkillManager skill = root.AddComponent<UISkillManager>();
        GameAssets.Set(skill, "anim", root.AddComponent<Animator>());
        Transform main = GameAssets.Child<RectTransform>(root.transform, "UIMain").transform;
        GameAssets.Set(skill, "uiMain", main);
        GameAssets.Set(skill, "uiBack", GameAssets.Child<RectTransform>(root.transform, "UIBack").transform);
        // Entry children: 0 icon, 1 frame, 2 highlight, 3 level text.
        foreach (string kind in new[] { "Skill", "Passive" })
        {
            // Four skill entries and three passive entries are built from the same child layout.
            Transform[] entries = new Transform[kind == "Skill" ? 4 : 3];
            for (int i = 0; i < entries.Length; i++)
            {
                entries[i] = GameAssets.Child(main, kind + i).transform;
                GameAssets.Child<Image>(entries[i], "Icon");
                GameAssets.Child(entries[i], "Frame");
                // Only Skill0 starts highlighted.
                GameAssets.Child(entries[i], "Highlight", kind == "Skill" && i == 0);
                GameAssets.Child<Text>(entries[i], "Level");
            }
            GameAssets.Set(skill, kind == "Skill" ? "skills" : "passives", entries);
            // The sprites take their entries' names, Skill0 to Skill3 and Passive0 to Passive2, in
            // the same order as the entries.
            GameAssets.Set(skill, kind == "Skill" ? "listImgSkill" : "listImgPassive", entries.Select(e => GameAssets.Blank(e.name)).ToArray());
        }
        Transform levels = GameAssets.Child(main, "Levels").transform;
        // Twenty hidden level pips, Pip0 to Pip19, are created under Levels and wired as an Image
        // array.
        GameAssets.Set(skill, "listLevelUpgrade", Enumerable.Range(0, 20).Select(i => GameAssets.Child<Image>(levels, "Pip" + i, false)).ToArray());
        GameAssets.Set(skill, "inforImg", GameAssets.Child<Image>(main, "Infor"));
        GameAssets.Set(skill, "BGInforImg", GameAssets.Child<Image>(main, "BGInfor"));
        // Each field name doubles as its sprite's name.
        foreach (string field in new[] { "inforBGSKill", "inforBGPassive", "spriteSkillPoint", "spriteCoin" })
            GameAssets.Set(skill, field, GameAssets.Blank(field));
        foreach (string field in new[] { "txtSkillPoint", "txtNameUpgrade", "txtDesUpgrade", "txtInforUpgrade", "txtValueNeedUpgrade" })
            GameAssets.Set(skill, field, GameAssets.Child<Text>(main, field));
        GameObject button = GameAssets.Child(main, "ButtonUpgrade");
        GameAssets.Child(button.transform, "IconSkillPoint");
        // Of the upgrade button's two icons, the skill-point icon starts shown and the coin icon
        // hidden.
        GameAssets.Child(button.transform, "IconCoin", false);
        GameAssets.Set(skill, "btnUpgradeEnable", button);
        GameAssets.Set(skill, "effectUpgradeIcon", GameAssets.Child(main, "EffectIcon", false));
        GameAssets.Set(skill, "fxLevelUp", GameAssets.Child(main, "FxLevelUp", false));
        foreach (string field in new[] { "clipUpgradeSuccess", "clipUpgradeSuccess2", "clipUpgradeError" })
            GameAssets.Set(skill, field, GameAssets.Clip(field.Substring(4)));
    }
}
