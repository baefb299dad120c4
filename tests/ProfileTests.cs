/*
 * Checks the player profile through the title scene and a small "Stats" scene: first-launch
 * defaults and naming, tap to start, reloading a saved profile, the Hash helpers, derived hero
 * stats and inventory slots. Each test starts from the clean state that GameTest sets up, changes
 * the profile through PlayerProfile, ItemsManager or the title's buttons, and then reads the
 * result back. Loading the "Stats" scene makes the ItemsManager and PlayerStats instances that the
 * equipment tests need, and loading it again makes them read the saved lists back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProfileTests : GameTest
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the "Stats" scene is registered again before
    /// every test.
    /// </summary>
    public ProfileTests()
    {
        // A scene holding only what PlayerStats reads: the ItemsManager and the hero's PlayerStats.
        Host.RegisterScene("Stats", () =>
        {
            GameAssets.AddItemsManager(null);
            GameAssets.Child<PlayerStats>(null, "Hero");
        });
    }

    [Fact]
    public void FirstLaunchCreatesProfileAndNameGoesToMainMenu()
    {
        TapToStart title = Launch();

        // After the first launch the FirstPlay flag is 1 and the coin, gem, stamina, skill,
        // passive, player and map lists hold their starting values.
        Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
        Assert.Equal(2000, PlayerProfile.GetCoin());
        Assert.Equal(100, PlayerProfile.GetGem());
        Assert.Equal(100, PlayerProfile.GetStamina());
        Assert.Equal(4, PlayerProfile.listSkills.listSkills.Count);
        Assert.Equal(GameAssets.player.timeCoolDownSkill3, PlayerProfile.listSkills.listSkills[3].timeCoolDown);
        Assert.Equal(3, PlayerProfile.listPassives.listPassives.Count);
        Assert.Equal(1, PlayerStats.playerData.level);
        Assert.Equal(GameAssets.player.dmgBase, PlayerStats.playerData.damage);
        Assert.Equal(31, GamePlayManager.listMaps.listMaps.Count);
        // Only the first of the 31 maps starts in state 1; every other map starts in state 2.
        Assert.Equal(1, GamePlayManager.listMaps.listMaps[0].state);
        Assert.All(GamePlayManager.listMaps.listMaps.Skip(1), m => Assert.Equal(2, m.state));

        // No name yet: the name panel with the fixed nickname, no tap.
        Assert.True(title.name.activeSelf);
        Assert.False(title.tap.activeSelf);
        Assert.Equal("傲天", title.inputName.text);
        Assert.False(title.inputName.enabled);
        Assert.Equal("傲天", title.name.GetComponentsInChildren<Text>().First(t => t.name == "Placeholder").text);

        // Confirming an empty name twice shows the warning each time, and after a frame the scene
        // is still Title with no name saved.
        title.inputName.text = string.Empty;
        title.GoName();
        Assert.True(title.warningEmpty.activeSelf);
        title.GoName();
        Assert.True(title.warningEmpty.activeSelf);
        Host.Frame();
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Equal(string.Empty, PlayerProfile.GetName());

        // A 26-letter name is cut to its first 20 letters before it is saved, and the main menu
        // loads on the next frame.
        title.inputName.text = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        title.GoName();
        Assert.Equal("ABCDEFGHIJKLMNOPQRST", PlayerProfile.GetName());
        Host.Frame();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TapToStartShowsAdPlaysSoundAndLoadsMainMenu()
    {
        TapToStart title = Launch();

        title.LoadScene();

        // The ad request is only seen as a line in Host.log that contains "native_pos_1".
        Assert.Contains(Host.log, l => l.Contains("native_pos_1"));
        AudioSource source = title.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Equal("TapToStart", source.clip.name);
        // The scene change happens on the next frame, so Title is still active straight after the
        // tap.
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Host.Frame();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ReloadKeepsProfileAndSkipsNamePanel()
    {
        Launch();
        // A value stored under "whatttt" before the relaunch makes the title skip the name panel.
        PlayerPrefs.SetString("whatttt", "Hero");
        PlayerProfile.AddCoin(500);
        PlayerProfile.AddGem(-40);
        PlayerProfile.UpgradeSkill(1);
        GamePlayManager.listMaps.listMaps[1].state = 1;
        PlayerProfile.SaveMaps(GamePlayManager.listMaps);
        // The Stats scene is loaded so that ItemsManager.instance exists, and the sword count is
        // kept to compare after the relaunch.
        Host.LoadScene("Stats");
        ItemsManager.instance.AddSword(GameAssets.items[1][12]);
        int swords = ItemsManager.instance.listSwords.listSwords.Count;

        TapToStart title = Launch();

        // 2000 + 500 = 2500 coins and 100 - 40 = 60 gems survive the relaunch.
        Assert.Equal(2500, PlayerProfile.GetCoin());
        Assert.Equal(60, PlayerProfile.GetGem());
        Assert.Equal(2, PlayerProfile.listSkills.listSkills[1].level);
        Assert.Equal(1, GamePlayManager.listMaps.listMaps[1].state);
        Assert.False(title.name.activeSelf);
        Assert.False(title.tap.activeSelf);
        Assert.True(title.logo.activeSelf);
        Host.Wait(title.timeAppearTap);
        Assert.True(title.tap.activeSelf);
        // This waits only the difference, so the total time waited equals timeAppearLogo when the
        // logo is checked.
        Host.Wait(title.timeAppearLogo - title.timeAppearTap);
        Assert.False(title.logo.activeSelf);
        Host.LoadScene("Stats");
        Assert.Equal(swords, ItemsManager.instance.listSwords.listSwords.Count);
        // Index 0 holds the starter sword, so the added sword is at index 1.
        Assert.Equal(GameAssets.items[1][12].id, ItemsManager.instance.listSwords.listSwords[1].id);
    }

    [Fact]
    public void HashRoundTripsAndConverts()
    {
        // En must change the value, and De must undo it.
        Assert.NotEqual(1234567, Hash.En(1234567));
        Assert.Equal(1234567, Hash.De(Hash.En(1234567)));
        // Convert puts a dot between groups of three digits, counted from the right; shorter
        // strings and the empty string come back unchanged.
        Assert.Equal("1.234.567", Hash.Convert("1234567"));
        Assert.Equal("123.456", Hash.Convert("123456"));
        Assert.Equal("12", Hash.Convert("12"));
        Assert.Equal(string.Empty, Hash.Convert(string.Empty));
    }

    [Fact]
    public void PlayerStatsFromEquipment()
    {
        Launch();
        PlayerProfile.SavePlayer(new PlayerData { level = 3, damage = 60, health = 540, armor = 14 });
        PlayerProfile.UpgradePassive(0);
        PlayerProfile.UpgradePassive(1);
        PlayerProfile.CheckPlayerPref(GameAssets.player);
        // Every option slot set (5 each, +1 a level); the new items replace the starters.
        Host.LoadScene("Stats");
        ItemsManager items = ItemsManager.instance;
        items.AddSword(GameAssets.items[1][12], 3, 7);    // color 2, star 3: damage 32
        items.AddArmor(GameAssets.items[2][7], 1, 7);     // color 1, star 3: armor 16
        items.AddRing(GameAssets.items[3][0], 1, 7);      // star 1: crit 1
        items.AddPendant(GameAssets.items[4][1], 1, 7);   // star 2: health 2%
        foreach (var list in new[] { items.listSwords.listSwords, items.listArmors.listArmors, items.listRings.listRings, items.listPendants.listPendants })
        {
            // The starter at index 0 is unselected and the new item is selected, then each of the
            // four types is saved so that the reload reads them as equipped.
            list[0].isSelect = false;
            list[1].isSelect = true;
        }
        for (int type = 1; type <= 4; type++)
            items.SaveAnyItem(type);

        Host.LoadScene("Stats");
        // One frame lets PlayerStats compute its values from the reloaded equipment.
        Host.Frame();
        PlayerStats stats = PlayerStats.instance;

        // (60 + 32 + 15) × 1.07 = 114.49 damage, (14 + 16 + 15) × 1.05 = 47.25 armor and (540 + 5
        // + 15) × 1.02 = 571.2 health, each compared to 3 decimals.
        Assert.Equal((60 + 32 + 5 * 3) * 1.07f, stats.damage, 3);
        Assert.Equal((14 + 16 + 5 * 3) * 1.05f, stats.armor, 3);
        Assert.Equal((540 + 5 + 5 * 3) * 1.02f, stats.health, 3);
        Assert.Equal(7 + 2 + 1, stats.perRateCrit);
        Assert.Equal(7, stats.perCritDmg);
        Assert.Equal(5 + 2, stats.perDefenseSuccessRate);
        Assert.Equal(7, stats.perLifeSteal);
        Assert.Equal(7, stats.perOneHitKill);
        Assert.Equal(5, stats.perAutoRecoverHealth);
        Assert.Equal(5, stats.perDecDmgRecived);
        Assert.Equal(5, stats.perIncSkillDmg);
        Assert.Equal(7 + 5 + 5 + 5, stats.perExpGain);
        Assert.Equal(7 + 5 + 5 + 5, stats.perTotalCoinReward);
        Assert.Equal(10, stats.perIncGoldKillEnemy);
        Assert.Equal(10, stats.perDecCoolDown);
        // A perDecCoolDown of 10 cuts each cooldown by 10 percent, to 0.9 times its base.
        Assert.Equal(GameAssets.player.timeCoolDownDash * 0.9f, stats.timeCoolDownDash, 3);
        Assert.Equal(GameAssets.player.timeCoolDownSkill3 * 0.9f, stats.timeCoolDownSkill3, 3);
    }

    [Fact]
    public void NewItemsGetOptionsAndSlotsAreCounted()
    {
        Launch();
        Host.LoadScene("Stats");
        ItemsManager items = ItemsManager.instance;
        // The four starters are equipped at level 1, and the starter sword has no option value
        // set.
        Assert.All(new[] { items.curSword, items.curArmor, items.curRing, items.curPendant }, i => Assert.True(i.isSelect && i.level == 1));
        Assert.All(items.curSword.options, o => Assert.Equal(0, o.value));

        for (int i = 0; i < 10; i++)
            items.AddRing(GameAssets.items[3][4]);
        // Skip(1) leaves out the starter ring; each new ring gets one to three options with a
        // value.
        Assert.All(items.listRings.listRings.Skip(1), r => Assert.InRange(r.options.Count(o => o.value != 0), 1, 3));
        Assert.Equal(5, items.listRings.listRings[1].perRateCrit);

        // Equipped items take no slot: 10 of the 30 slots are used.
        Assert.True(PlayerProfile.CheckAvailableSlot(20));
        Assert.False(PlayerProfile.CheckAvailableSlot(21));
        PlayerProfile.AddSlotInventoryAll();
        Assert.True(PlayerProfile.CheckAvailableSlot(50));
    }
}
