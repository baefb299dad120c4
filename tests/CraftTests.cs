/*
 * Presses the craft and skill screens' button handlers in the order a player would, then checks
 * the private UI texts through reflection and the profile and PlayerPrefs JSON that the presses
 * leave. Each test opens the menu first and adds swords through ItemsManager before it shows a
 * screen, so that the screen lists them. Results that come from coroutines are read only after
 * Host.Wait. The coin and gem sums start from the 2000 coins and 100 gems that a fresh profile
 * shows in these asserts.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The craft (power-up, evolve) and skill screens of the main menu, opened as the menu's buttons
/// open them. Swords of the example: items[1][0] one star (damage 10, +10 an evolve), items[1][1]
/// two stars; the craft tables of GameAssets.BuildCraft.
/// </summary>
public class CraftTests : GameTest
{
    UICraftManager craft;
    ItemsManager items;

    /// <summary>
    /// Set by OpenSkill, so that OpenMenu loads from the title that OpenSkill launched and seeded
    /// instead of launching another.
    /// </summary>
    TapToStart title;

    void OpenMenu()
    {
        (title ?? Launch()).LoadScene();
        // Two frames run before ItemsManager.instance is read, so that the loaded menu has gone
        // through its first updates.
        Host.Frame();
        Host.Frame();
        items = ItemsManager.instance;
    }

    // What the menu's craft and skill buttons do: show the inactive screen.
    static void Show(string screen)
    {
        // The screen is inactive, so inactive transforms must be searched too; First throws if no
        // transform has that name.
        Host.FindActive("Canvas").GetComponentsInChildren<Transform>(true).First(t => t.name == screen).gameObject.SetActive(true);
        Host.Frame();
    }

    void OpenCraft()
    {
        Show("Craft");
        craft = UICraftManager.instance;
    }

    /// <summary>
    /// GetField gives null for a name that does not exist, so a wrong field name fails on the
    /// GetValue call, and a wrong T fails on the cast.
    /// </summary>
    static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    string Text(string field) => Field<Text>(craft, field).text;

    /// <summary>
    /// The loading scene's pop-up holds the last message shown, so each read must follow the press
    /// that should show it.
    /// </summary>
    static string PopUp() => Field<Text>(LoadingScene.instance, "txtPopUp").text;

    /// <summary>
    /// Reads the saved JSON rather than the list in memory, so the asserts prove that a change was
    /// written.
    /// </summary>
    static ListSwords SavedSwords() => JsonUtility.FromJson<ListSwords>(PlayerPrefs.GetString("ListSwords"));

    /// <summary>
    /// Each copy is appended behind the sword already at index 0, so the first one added becomes
    /// listSwords[1] and grid index 0.
    /// </summary>
    void AddSwords(int index, int count, int level = 1)
    {
        for (int i = 0; i < count; i++)
            items.AddSword(GameAssets.items[1][index], level, 1);
    }

    [Fact]
    public void PowerUpGainsLevelsPaysCoinsAndRemovesMaterials()
    {
        OpenMenu();
        AddSwords(0, 4);
        // Index 0 is the sword the save marks isSelect; the grid leaves that sword out, so grid i
        // shows listSwords[i + 1].
        BaseItem target = items.listSwords.listSwords[1];
        OpenCraft();
        craft.ButtonSelectTypeCraft();

        // The index is a grid slot, and the chosen item's details open in a pop-up.
        craft.ButtonClickItemInventory(0);
        Assert.True(Field<GameObject>(craft, "popUpItemInventory").activeSelf);
        Assert.Equal("闪光宝剑", Text("itemName"));
        // Taking the target out of the grid makes grid index 0 the next sword, so three presses at
        // 0 each add a different material.
        craft.ButtonCraftItem();
        // A level-1 material gives 100 exp; levels 1, 2, 3 need 100, 150, 200 and cost 100, 150.
        for (int i = 0; i < 3; i++)
            craft.ButtonClickItemInventory(0);
        // 300 exp: 100 takes level 1 to 2 for 100 coins, 150 takes level 2 to 3 for 150 coins, and
        // 50 is left of the 200 that level 3 needs. That gives 250 coins, +3 and 50/200.
        Assert.Equal("250", Text("txtCostCoin"));
        Assert.Equal("+3 闪光宝剑", Text("txtNameItemPowerUp"));
        Assert.Equal("50/200 经验", Text("txtExpItemPowerUp"));
        // With slot 2 empty, 200 exp gives level 2 with 100/150 for 100 coins; the next press
        // fills the slot again.
        craft.ButtonUnMaterialPowerUp(2);
        Assert.Equal("100", Text("txtCostCoin"));
        Assert.Equal("100/150 经验", Text("txtExpItemPowerUp"));
        craft.ButtonClickItemInventory(0);

        craft.ButtonPowerUpItem();
        // The power-up ends in a coroutine, so the level, coins and save change only after the
        // wait.
        Host.Wait(2.1f);

        Assert.Equal(3, target.level);
        Assert.Equal(50, target.curExp);
        // 2000 - 250.
        Assert.Equal(1750, PlayerProfile.GetCoin());
        // The coin text uses a dot as its thousands separator.
        Assert.Equal("1.750", Field<Text>(MainMenuManager.instance, "txtCoin").text);
        // The three materials are gone from the save; only the target is left beside the selected
        // sword.
        BaseItem saved = Assert.Single(SavedSwords().listSwords, x => !x.isSelect);
        Assert.Equal(3, saved.level);
        // Its one option: 5, +1 a level gained.
        Assert.Equal(7, saved.options.Sum(o => o.value));
    }

    [Fact]
    public void PowerUpRefusesCappedTargetLockedMaterialNoMaterialAndNoTarget()
    {
        OpenMenu();
        // List: the selected sword, a level-10 sword at grid 0, then three level-1 swords at grid
        // 1 to 3.
        AddSwords(0, 1, 10);
        AddSwords(0, 3);
        OpenCraft();
        craft.ButtonSelectTypeCraft();

        // One star caps at level 10; the option text is translated.
        craft.ButtonClickItemInventory(0);
        Assert.Equal("(+10)", Text("itemLevel"));
        // Five plus one for each of the nine levels gained from 1 to 10 gives 14.
        Assert.EndsWith(" 14%\n", Text("itemOptions"));
        Assert.DoesNotMatch("[A-Z]", Text("itemOptions"));
        craft.ButtonCraftItem();
        Assert.Equal("你需要强化这个装备的等级", PopUp());
        craft.ButtonClosePopUpDetail();

        // The lock toggle is saved at once.
        craft.ButtonClickItemInventory(2);
        // Grid 2 is listSwords[3], read from the save right after the toggle.
        craft.ButtonClickLockItem();
        Assert.True(SavedSwords().listSwords[3].isLocked);
        craft.ButtonClosePopUpDetail();

        // Grid 1 becomes the target, which moves the locked sword from grid 2 to grid 1.
        craft.ButtonClickItemInventory(1);
        craft.ButtonCraftItem();
        craft.ButtonClickItemInventory(1);
        Assert.Equal("装备已上锁", PopUp());
        craft.ButtonPowerUpItem();
        Assert.Equal("EMPTY MATERIAL!", PopUp());

        // Materials stay when the target is let go; nothing is powered up or paid.
        craft.ButtonClickItemInventory(2);
        craft.ButtonClickItemInventory(0);
        craft.ButtonUnCraftItem();
        craft.ButtonPowerUpItem();
        Assert.Equal("没有选择装备!", PopUp());
        craft.ButtonUnMaterialPowerUp(0);
        // The wait shows that no coroutine later spends coins or removes swords.
        Host.Wait(2.1f);
        Assert.Equal(2000, PlayerProfile.GetCoin());
        Assert.Equal(5, SavedSwords().listSwords.Count);
    }

    // Target first in the grid, then three materials of its type and star; the first hammer.
    void ChooseEvolve(int index)
    {
        AddSwords(index, 4);
        OpenCraft();
        craft.ButtonClickItemInventory(0);
        craft.ButtonCraftItem();
        for (int i = 0; i < 3; i++)
            craft.ButtonClickItemInventory(0);
        craft.ButtonClickHammer(0);
        craft.ButtonEvolve();
        Assert.True(Field<GameObject>(craft, "popupConfirmEvolve").activeSelf);
    }

    [Fact]
    public void EvolveSuccessRaisesStarSpendsMaterialsCoinsAndGems()
    {
        OpenMenu();
        ChooseEvolve(0);
        BaseItem target = items.listSwords.listSwords[1];
        // One star: 500 coins and 10 gems, and the level and damage go from 10 to 20.
        Assert.Equal("500", Text("txtCostCoin"));
        Assert.Equal("10", Text("txtCostGem"));
        Assert.Equal("90%", Text("txtRateEvolve"));
        Assert.Equal(new[] { "10", "20", "10", "20" },
            new[] { "txtLevelBeforeEvolve", "txtLevelAfterEvolve", "txtValueBeforeEvolve", "txtValueAfterEvolve" }.Select(Text));

        // The shown 90% and the hammer's 10% make a sure success.
        Random.InitState(7);
        craft.ButtonOKStartEvolve();
        // The evolve result comes from a coroutine, so the wait runs it to its end.
        Host.Wait(5.6f);

        Assert.Equal(2, target.star);
        Assert.Equal(20, target.damage);
        // 2000 - 500 coins and 100 - 10 gems; the three materials are consumed.
        Assert.Equal(1500, PlayerProfile.GetCoin());
        Assert.Equal(90, PlayerProfile.GetGem());
        BaseItem saved = Assert.Single(SavedSwords().listSwords, x => !x.isSelect);
        Assert.Equal(2, saved.star);
        UIEvolveSuccess popUp = Field<GameObject>(craft, "popUpSuccess").GetComponent<UIEvolveSuccess>();
        Assert.True(popUp.gameObject.activeSelf);
        Assert.Equal(new[] { "10", "20", "10", "20", "攻击力." },
            new[] { "txtLevelBefore", "txtLevelAfter", "txtValueBefore", "txtValueAfter", "txtNameValue" }.Select(f => Field<Text>(popUp, f).text));
        // The hammer's check is cleared once it has been used.
        Assert.False(Field<GameObject[]>(craft, "listCheckHammer")[0].activeSelf);
        // The same item stays chosen, at the price of its new star.
        Assert.Equal("1000", Text("txtCostCoin"));
    }

    [Fact]
    public void EvolveToFiveStarsLetsTheTargetGo()
    {
        OpenMenu();
        // Four stars cost more than the 2000 coins a fresh profile has.
        PlayerProfile.AddCoin(2000);
        ChooseEvolve(3);
        BaseItem target = items.listSwords.listSwords[1];
        craft.ButtonClickHammer(1);
        craft.ButtonClickHammer(2);

        // 20% real and 60% from the three hammers; this seed's deciding roll is below 80.
        Random.InitState(1);
        craft.ButtonOKStartEvolve();
        Host.Wait(5.6f);

        Assert.Equal(5, target.star);
        // At five stars the target is let go: its image is hidden and no cost is shown.
        Assert.False(Field<GameObject>(craft, "imgItemEvolve").activeSelf);
        Assert.Equal("0", Text("txtCostCoin"));
    }

    [Fact]
    public void EvolveFailureKeepsStarButSpendsMaterialsCoinsAndGems()
    {
        OpenMenu();
        ChooseEvolve(1);
        BaseItem target = items.listSwords.listSwords[1];

        // Two stars: 60% real + 10% hammer; this seed's deciding roll is above 70.
        Random.InitState(4);
        craft.ButtonOKStartEvolve();
        Host.Wait(5.6f);

        // A failure keeps the star and the damage of two stars.
        Assert.Equal(2, target.star);
        Assert.Equal(20, target.damage);
        // 2000 - 1000, the two-star price, and the same 10 gems; only the selected sword and the
        // target are left in the save.
        Assert.Equal(1000, PlayerProfile.GetCoin());
        Assert.Equal(90, PlayerProfile.GetGem());
        Assert.Equal(2, SavedSwords().listSwords.Count);
        Assert.True(Field<GameObject>(craft, "popUpFailed").activeSelf);
        Assert.False(Field<GameObject>(craft, "popUpSuccess").activeSelf);
    }

    [Fact]
    public void EvolveChecksMaterialsCoinsAndGemsBeforeConfirm()
    {
        OpenMenu();
        // List: selected, one star at grid 0, two stars, four of items[1][5], the first of them
        // locked, then the armor.
        AddSwords(0, 1);
        AddSwords(1, 1);
        AddSwords(5, 4);
        items.listSwords.listSwords[3].isLocked = true;
        items.AddArmor(GameAssets.items[2][0], 1, 1);
        OpenCraft();
        // A hammer with no target chosen is refused.
        craft.ButtonClickHammer(0);
        Assert.Equal("没有选择装备!", PopUp());
        craft.ButtonClickItemInventory(0);
        craft.ButtonCraftItem();

        // Grid: two stars, locked, three of one star, the armor.
        craft.ButtonClickItemInventory(0);
        Assert.Equal("此装备和需要升级的装备不是同一类型星级的装备", PopUp());
        craft.ButtonClickItemInventory(1);
        Assert.Equal("装备已上锁", PopUp());
        craft.ButtonClickItemInventory(5);
        Assert.Equal("此装备和需要升级的装备不是同一类型星级的装备", PopUp());
        craft.ButtonClickItemInventory(2);
        craft.ButtonEvolve();
        Assert.Equal("材料不足", PopUp());
        craft.ButtonClickItemInventory(2);
        craft.ButtonClickItemInventory(2);
        // The slots are checked before type and star, so the two-star sword gets the full message.
        craft.ButtonClickItemInventory(0);
        Assert.Equal("材料槽已满", PopUp());

        // 400 coins left, below the 500 that one star costs.
        PlayerProfile.AddCoin(-1600);
        craft.ButtonEvolve();
        Assert.Equal("金币不足", PopUp());
        // Exactly 500 coins is enough, and 80 gems is not enough with all three hammers on.
        PlayerProfile.AddCoin(100);
        PlayerProfile.AddGem(-20);
        craft.ButtonClickHammer(1);
        craft.ButtonClickHammer(2);
        craft.ButtonEvolve();
        Assert.Equal("钻石不足", PopUp());
        craft.ButtonClickHammer(2);
        Assert.Equal("30", Text("txtCostGem"));
        craft.ButtonEvolve();
        Assert.True(Field<GameObject>(craft, "popupConfirmEvolve").activeSelf);
        // Passing the checks spends nothing and removes no sword before the confirm: 500 coins, 80
        // gems and all 7 swords are still there.
        Assert.Equal(500, PlayerProfile.GetCoin());
        Assert.Equal(80, PlayerProfile.GetGem());
        Assert.Equal(7, items.listSwords.listSwords.Count);
    }

    // The profile's player at level 2 with these skill points, then the menu's skill screen.
    UISkillManager OpenSkill(int skillPoints)
    {
        title = Launch();
        // Player level 2 is the cap that the later upgrades hit.
        PlayerProfile.SavePlayer(new PlayerData { level = 2 });
        PlayerProfile.AddSkillPoint(skillPoints);
        PlayerProfile.CheckPlayerPref(GameAssets.player);
        // Skill 2 is set to the level-20 cap in memory after the profile is loaded, so its screen
        // shows MAX.
        PlayerProfile.listSkills.listSkills[2].level = 20;
        OpenMenu();
        Show("Skill");
        return UISkillManager.instance;
    }

    /// <summary>
    /// Counts the level images that are shown, one for each level of the chosen skill.
    /// </summary>
    static int Pips(UISkillManager ui) => Field<Image[]>(ui, "listLevelUpgrade").Count(p => p.gameObject.activeSelf);

    [Fact]
    public void SkillUpgradeSpendsPointsAndStopsAtPointsPlayerLevelAndTwenty()
    {
        UISkillManager ui = OpenSkill(1);
        Transform[] skills = Field<Transform[]>(ui, "skills");
        // The red dot is shown while a skill point is unspent; it goes once the point is spent.
        Assert.NotNull(Host.FindActive("RedDotSkill"));
        ui.ButtonSkill(2);
        Assert.Equal("MAX", Field<Text>(ui, "txtValueNeedUpgrade").text);
        Assert.False(Field<GameObject>(ui, "btnUpgradeEnable").activeSelf);
        // Child 3 of each skill entry holds its level text; child 2 marks the chosen entry.
        Assert.Equal("<color=#00ff00ff>MAX</color>", skills[2].GetChild(3).GetComponent<Text>().text);

        ui.ButtonSkill(1);
        Assert.True(skills[1].GetChild(2).gameObject.activeSelf);
        Assert.False(skills[2].GetChild(2).gameObject.activeSelf);
        Assert.Equal("-1", Field<Text>(ui, "txtValueNeedUpgrade").text);
        Assert.Equal(ConstManager.DATA_DESCRIPTION_SKILL[1], Field<Text>(ui, "txtDesUpgrade").text);
        Assert.Equal(1, Pips(ui));
        ui.ButtonUpgrade();
        // The upgrade is written and shown after a short wait.
        Host.Wait(0.2f);
        Assert.Equal(2, JsonUtility.FromJson<ListSkills>(PlayerPrefs.GetString("ListSkills")).listSkills[1].level);
        Assert.Equal(0, PlayerProfile.GetSkillPoint());
        Assert.Equal("0", Field<Text>(ui, "txtSkillPoint").text);
        Assert.Null(Host.FindActive("RedDotSkill"));
        Assert.Equal("<color=#00ff00ff>2</color> / 20", skills[1].GetChild(3).GetComponent<Text>().text);
        Assert.Equal(2, Pips(ui));

        ui.ButtonUpgrade();
        Assert.Equal("技能点不足", PopUp());
        // The main menu's notice title is set with the pop-up.
        Assert.Equal("点数不足", Field<Text>(MainMenuManager.instance, "txtTitleNotifi").text);
        PlayerProfile.AddSkillPoint(1);
        ui.ButtonUpgrade();
        // Level 2 already equals the player's level, so the upgrade is refused and the point is
        // kept.
        Assert.Equal("技能等级不超过玩家等级", PopUp());
        Assert.Equal(1, PlayerProfile.GetSkillPoint());
        Assert.Equal(2, PlayerProfile.listSkills.listSkills[1].level);
    }

    [Fact]
    public void PassiveUpgradeIsPaidInCoinsUpToThePlayerLevel()
    {
        UISkillManager ui = OpenSkill(0);
        ui.ButtonPassive(0);
        GameObject button = Field<GameObject>(ui, "btnUpgradeEnable");
        // For a passive the upgrade button shows its second child, not its first.
        Assert.True(button.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(button.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("-200", Field<Text>(ui, "txtValueNeedUpgrade").text);
        Assert.Equal("增加暴击率 <color=#FD5439>1%</color> <color=#7EEE3B>(+1%)</color>", Field<Text>(ui, "txtDesUpgrade").text);

        ui.ButtonUpgrade();
        // 2000 - 200; the next level costs 400.
        Assert.Equal(1800, PlayerProfile.GetCoin());
        Assert.Equal("1.800", Field<Text>(MainMenuManager.instance, "txtCoin").text);
        Passive saved = JsonUtility.FromJson<ListPassives>(PlayerPrefs.GetString("ListPassives")).listPassives[0];
        Assert.Equal(2, saved.level);
        Assert.Equal(2, saved.perRate);
        Assert.Equal("-400", Field<Text>(ui, "txtValueNeedUpgrade").text);

        ui.ButtonUpgrade();
        // At level 2, equal to the player's level, the upgrade is refused while the coins would
        // still suffice.
        Assert.Equal("被动技能等级不超过玩家等级", PopUp());
        PlayerProfile.AddCoin(-1500);
        ui.ButtonUpgrade();
        // With 300 coins the coin message wins over the level cap, so coins are checked first;
        // nothing changes.
        Assert.Equal("金币不足", PopUp());
        Assert.Equal(300, PlayerProfile.GetCoin());
        Assert.Equal(2, PlayerProfile.listPassives.listPassives[0].level);
    }
}
