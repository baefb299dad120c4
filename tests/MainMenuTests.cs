/*
 * Drives the main menu scene through the test host with xUnit, checking labels, panels, player
 * profile values and scene changes after each step. Every test first calls OpenMenu, which resets
 * shared statics and starts the game on the menu, then acts through the menu's managers and
 * singletons. State lives in statics (GamePlayManager, PlayerProfile, SoundManager) that persist
 * between tests, so a test that changes global audio restores it in a finally block.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    // Title, tap to start, then the main menu's first frame.
    void OpenMenu()
    {
        // A fresh program starts on the first page; tests share the statics.
        GamePlayManager.curPanelSelectMap = 0;
        InforMapManager.isShowFullSlotInventory = false;
        Launch().LoadScene();
        Host.Frame();
        Host.Frame();
    }

    static Text TextOf(string name)
    {
        // FindActive yields null for a missing or hidden object, so TextOf then throws instead of
        // failing an assertion.
        return Host.FindActive(name).GetComponent<Text>();
    }

    [Fact]
    public void MapSelectThenInfoThenFightTakesStaminaAndLoadsGamePlay()
    {
        OpenMenu();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The coin label uses a dot as the thousands separator: 2000 coins display as "2.000", and
        // 102000 later as "102.000".
        Assert.Equal("2.000", TextOf("Coin").text);
        Assert.Equal("100", TextOf("Stamina").text);

        SelectMapPanel.instance.EnableSelectMap(true);
        Assert.True(Host.FindActive("Map1").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Host.FindActive("Map2").transform.GetChild(1).gameObject.activeSelf);
        Assert.Null(Host.FindActive("Page2"));

        // Map 5's boss makes four enemies; map 1 then shows only its three.
        GamePlayManager.curIndexMap = 4;
        SelectMapPanel.instance.EnableInforMap(true);
        // Counts which of the five enemy slots, Enemy0 to Enemy4, are active; the same count on
        // map 1 below must fall to three, showing the slots are refreshed.
        Assert.Equal(4, Enumerable.Range(0, 5).Count(i => Host.FindActive("Enemy" + i) != null));
        SelectMapPanel.instance.EnableInforMap(false);
        // Selecting an unlocked map sets both the index and the map asset and opens the info panel
        // that the next asserts read.
        Host.Find<SelectMapManager>().SelectMap(0);
        Assert.Equal(0, GamePlayManager.curIndexMap);
        Assert.Same(GameAssets.maps[0], GamePlayManager.curMap);
        Assert.Equal("战斗 1 关卡 1", TextOf("MapName").text);
        Assert.Equal(new[] { "完成关卡", "血量不小于 50%", "达到 10 连击" },
            Enumerable.Range(0, 3).Select(i => TextOf("Mission" + i).text));
        Assert.Equal("怪物", TextOf("Monsters").text);
        Assert.Equal(3, Enumerable.Range(0, 5).Count(i => Host.FindActive("Enemy" + i) != null));
        Assert.False(Host.FindActive("GoldStar").transform.GetChild(0).gameObject.activeSelf);

        Host.Find<InforMapManager>().Fight();
        // Fighting from a full 100 stamina costs 10 and closes the info panel before the scene
        // changes.
        Assert.Equal(90, PlayerProfile.GetStamina());
        Assert.Null(Host.Find<InforMapManager>());
        // The GamePlay scene becomes active only after the next frame.
        Host.Frame();
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LockedMapIsIgnored()
    {
        OpenMenu();
        SelectMapPanel.instance.EnableSelectMap(true);
        GamePlayManager.curIndexMap = 0;

        // On a fresh profile map index 1 is still locked, so the call changes nothing and opens no
        // info panel.
        Host.Find<SelectMapManager>().SelectMap(1);

        Assert.Equal(0, GamePlayManager.curIndexMap);
        Assert.Null(Host.Find<InforMapManager>());
    }

    [Fact]
    public void FightWithTooLittleStaminaOnlyShowsThePopup()
    {
        OpenMenu();
        // 100 minus 95 leaves 5 stamina, too little to fight, so Fight below must leave it at 5.
        PlayerProfile.AddStamina(-95);
        SelectMapPanel.instance.EnableSelectMap(true);
        Host.Find<SelectMapManager>().SelectMap(0);

        Host.Find<InforMapManager>().Fight();
        Host.Frame();

        Assert.Equal(5, PlayerProfile.GetStamina());
        Assert.Equal("体力不足,可以去商店领取免费体力", Host.FindActive("PopUp").GetComponentInChildren<Text>().text);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The popup hides itself after two seconds.
        Host.Wait(2f);
        Assert.Null(Host.FindActive("PopUp"));
    }

    [Fact]
    public void SettingsSlidersSetTheLoudnessAndZeroTurnsItOff()
    {
        OpenMenu();
        UISettingManager settings = Host.Find<UISettingManager>();
        settings.ButtonSetting(true);
        Assert.Equal("游戏设置", TextOf("Text_Setting").text);
        // The sibling after the title label stays hidden when the settings panel opens.
        Assert.False(Host.FindActive("Text_Setting").transform.parent.GetChild(1).gameObject.activeSelf);
        Slider music = Host.FindActive("Music").GetComponentInChildren<Slider>();
        Slider sound = Host.FindActive("Sound").GetComponentInChildren<Slider>();
        // Loudness is global, so the finally block puts both sliders back to 1 for later tests.
        try
        {
            music.value = 0.4f;
            settings.SetLoudnessMusic();
            sound.value = 0f;
            settings.SetLoudnessSound();

            Assert.True(SoundManager.isMusicOn);
            Assert.Equal(0.4f, SoundManager.loudnessMusic);
            Assert.Equal(0.4f, settings.GetComponent<AudioSource>().volume);
            Assert.False(SoundManager.isSoundOn);
            // A sound slider at zero marks sound off and mutes the whole AudioListener, while
            // music keeps its own AudioSource volume.
            Assert.Equal(0f, AudioListener.volume);
        }
        finally
        {
            music.value = sound.value = 1f;
            settings.SetLoudnessMusic();
            settings.SetLoudnessSound();
        }
    }

    [Fact]
    public void CloseAdsPopsEveryThirdTapAndPaysEveryFifth()
    {
        OpenMenu();
        UISettingManager settings = Host.Find<UISettingManager>();
        settings.CloseAds();
        settings.CloseAds();
        Assert.Null(Host.FindActive("PopUp"));
        settings.CloseAds();
        Assert.Equal("关闭广告!", Host.FindActive("PopUp").GetComponentInChildren<Text>().text);
        // The fourth tap shows nothing new and pays nothing; coins are still 2000.
        settings.CloseAds();
        Assert.Equal(2000, PlayerProfile.GetCoin());

        settings.CloseAds();

        // The fifth tap adds 100000 coins (2000 to 102000) and also sets gems, skill points and
        // inventory slots.
        Assert.Equal(102000, PlayerProfile.GetCoin());
        Assert.Equal(100100, PlayerProfile.GetGem());
        Assert.Equal(100, PlayerProfile.GetSkillPoint());
        Assert.Equal(60, PlayerProfile.GetSlotInventory());
        Assert.Equal("102.000", TextOf("Coin").text);
        Assert.Equal("100.100", TextOf("Gem").text);
    }

    [Fact]
    public void MenuHeroWearsTheArmorSetOfAnArmorColorAboveFive()
    {
        OpenMenu();
        ItemsManager.instance.curArmor.color = 6;
        // Saving is needed because the menu hero reads the armor only when the scene loads.
        ItemsManager.instance.SaveArmors();

        // Reloading the menu rebuilds the hero; with colour 6 it wears Body1 rather than Body0.
        Host.LoadScene("MainMenu");
        Host.Frame();

        Assert.NotNull(Host.FindActive("Body1"));
        Assert.Null(Host.FindActive("Body0"));
        Assert.NotNull(Host.FindActive("Sword" + ItemsManager.instance.curSword.color));
        PlayerMenu hero = Host.Find<PlayerMenu>();
        // eyeMaterial is private, so reflection reads it to check that the eyes match the armor
        // set.
        Material eyes = (Material)typeof(PlayerMenu).GetField("eyeMaterial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hero);
        Assert.Equal("Eyes1", eyes.textures[Shader.PropertyToID("_MainTex")].name);
    }
}
