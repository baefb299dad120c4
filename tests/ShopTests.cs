/*
 * Drives the shop the way its buttons would: stamina, coin and gem packs, coin and gem chests, the
 * ten-video chest, the free chest and combo packs, checking the profile, the on-screen texts and
 * the popups. OpenShop opens the main menu's shop screen and picks a tab, and the tests then call
 * the shop's button methods directly. Scene and Shown read the UI by object name and by exact
 * text, and ItemCount sums the four item lists so that granted items can be counted. Reveal waits
 * for the chest animation to finish and reads how many stars each revealed slot shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>The main menu after the title, with the shop opened as the menu's shop button does
    /// (it shows the inactive screen) and a tab chosen.</summary>
    UIShopManager OpenShop(int tab)
    {
        Launch();
        Host.LoadScene("MainMenu");
        Host.Frame();
        Scene("Shop").SetActive(true);
        Host.Frame();
        UIShopManager shop = Host.Find<UIShopManager>();
        shop.ButtonType(tab);
        return shop;
    }

    static GameObject Scene(string name)
    {
        // Passing true includes inactive objects, so hidden popups can be found and checked; First
        // throws when no object has that name.
        return Host.FindActive("Canvas").GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    static bool Shown(string text)
    {
        return Host.FindAll<Text>().Any(t => t.text == text);
    }

    static int ItemCount()
    {
        ItemsManager items = ItemsManager.instance;
        // Adds up the sword, armor, ring and pendant lists, equipped items included.
        return items.listSwords.listSwords.Count + items.listArmors.listArmors.Count + items.listRings.listRings.Count + items.listPendants.listPendants.Count;
    }

    /// <summary>Waits for the reveal and returns the stars of the items shown in its slots.</summary>
    static List<int> Reveal()
    {
        Host.Wait(1.5f);
        // GetComponentsInChildren without true returns only active objects and includes the root
        // itself, so the active stars under each slot's third child are its count minus one.
        return Scene("ChestAnim").transform.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Slot"))
            .Select(t => t.GetChild(2).GetComponentsInChildren<Transform>().Length - 1).ToList();
    }

    [Fact]
    public void BuyingStaminaRefusedAtFullPaidInGems()
    {
        UIShopManager shop = OpenShop(4);
        Assert.True(Scene("ListPackStamina").activeSelf);
        Assert.False(Scene("ListPackGem").activeSelf);
        Assert.Equal(100, PlayerProfile.GetStamina());

        // At 100 stamina the purchase is refused and no gems are taken.
        shop.ButtonBuyPackStamina(0);
        Assert.True(Shown("体力已满"));
        Assert.Equal(100, PlayerProfile.GetGem());

        MainMenuManager.instance.UpdateStamina(-50);
        // From 50 stamina, pack 1 gives 60 for 50 gems: 50 + 60 = 110, which may exceed 100,
        // leaving 50 gems.
        shop.ButtonBuyPackStamina(1);
        Assert.Equal(110, PlayerProfile.GetStamina());
        Assert.Equal(50, PlayerProfile.GetGem());
        Assert.True(Shown("110"));
        Assert.True(Shown("购买成功!"));

        MainMenuManager.instance.UpdateStamina(-20);
        // From 90 stamina, pack 2 costs more than the 50 gems left, so stamina stays at 90.
        shop.ButtonBuyPackStamina(2);
        Assert.True(Shown("钻石不足"));
        Assert.Equal(90, PlayerProfile.GetStamina());

        // The video gives 10 more, with no cap.
        shop.ButtonWatchVideoStamina();
        Assert.Equal(100, PlayerProfile.GetStamina());
    }

    [Fact]
    public void CoinChestPackOpenedToTheEndPaidOnce()
    {
        UIShopManager shop = OpenShop(1);
        int before = ItemCount();
        // 2000 coins are too few, so no confirm popup opens; after adding 1000, opening leaves
        // 300, so the pack costs 2700.
        shop.ButtonBuyPackCoinChest(1);
        Assert.True(Shown("金币不足"));
        Assert.False(Scene("PopUpConfirmBuy").activeSelf);

        MainMenuManager.instance.UpdateCoin(1000);
        shop.ButtonBuyPackCoinChest(1);
        Assert.True(Scene("PopUpConfirmBuy").activeSelf);
        Assert.False(Scene("PopUpShopFullSlot").activeSelf);
        Assert.True(Shown("你确定要打开这个箱子吗?"));

        shop.ButtonOKConfirmOpen();
        // A tap before the reveal ends is ignored.
        shop.ButtonCloseChestAnim();
        List<int> stars = Reveal();
        Assert.Equal(300, PlayerProfile.GetCoin());
        // Each close after a reveal opens the next chest of the pack, and the coins stay at 300,
        // so the pack is paid for once.
        for (int chest = 1; chest < 3; chest++)
        {
            shop.ButtonCloseChestAnim();
            stars.AddRange(Reveal());
        }
        Assert.Equal(0, shop.countChestOpened);
        Assert.Equal(300, PlayerProfile.GetCoin());
        Assert.Equal(before + stars.Count, ItemCount());
        // Three chests give three to nine items, each with one or two stars, and the chest counter
        // returns to 0.
        Assert.InRange(stars.Count, 3, 9);
        Assert.All(stars, s => Assert.InRange(s, 1, 2));

        // The last close hides the animation, and the lists saved in PlayerPrefs hold every item
        // in memory.
        shop.ButtonCloseChestAnim();
        Assert.False(Scene("ChestAnim").activeSelf);
        Assert.Equal(ItemCount(), JsonUtility.FromJson<ListSwords>(PlayerPrefs.GetString("ListSwords")).listSwords.Count + JsonUtility.FromJson<ListArmors>(PlayerPrefs.GetString("ListArmors")).listArmors.Count
            + JsonUtility.FromJson<ListRings>(PlayerPrefs.GetString("ListRings")).listRings.Count + JsonUtility.FromJson<ListPendants>(PlayerPrefs.GetString("ListPendants")).listPendants.Count);
    }

    [Fact]
    public void ComboPackGrantedAfterItsVideos()
    {
        OpenShop(0);
        UIShopComboSale combo = Host.Find<UIShopComboSale>();
        Text label = Scene("Pack1").transform.GetChild(2).GetComponent<Text>();
        Assert.Equal("请观看0/5次广告", label.text);
        int swords = ItemsManager.instance.listSwords.listSwords.Count, before = ItemCount();

        // After one video fewer than pack 6 needs, the label counts 4 of 5 and no item is granted.
        for (int i = 0; i < IAPControl.ADSTIMES[6] - 1; i++)
            combo.ButtonIAP(6);
        Assert.Equal("请观看4/5次广告", label.text);
        Assert.Equal(before, ItemCount());

        // The fifth video grants four items and 2000 gems (100 + 2000 = 2100) and resets the
        // label; the first new sword has color 4, star 3 and level 5.
        combo.ButtonIAP(6);
        Assert.Equal("请观看0/5次广告", label.text);
        Assert.Equal(before + 4, ItemCount());
        Assert.Equal(2100, PlayerProfile.GetGem());
        BaseItem sword = ItemsManager.instance.listSwords.listSwords[swords];
        Assert.Equal((4, 3, 5), (sword.color, sword.star, sword.level));
    }

    [Fact]
    public void TenVideoCounterTenthOpensAFreeGemChest()
    {
        UIShopManager shop = OpenShop(1);
        Assert.True(Shown("0/10"));
        Assert.True(Shown("观看10次广告打开"));
        int before = ItemCount();
        // Nine videos only move the counter; the tenth resets it to 0 and opens a chest of two to
        // five star items without spending gems.
        for (int i = 0; i < 9; i++)
            shop.ButtonWatch10Video();
        Assert.True(Shown("9/10"));
        Assert.False(Scene("ChestAnim").activeSelf);

        shop.ButtonWatch10Video();
        Assert.Equal(0, PlayerProfile.GetCountWatch10Video());
        Assert.True(Shown("0/10"));
        List<int> stars = Reveal();
        Assert.Equal(before + stars.Count, ItemCount());
        Assert.All(stars, s => Assert.InRange(s, 2, 5));
        Assert.Equal(100, PlayerProfile.GetGem());
    }

    [Fact]
    public void FreeChestCountsDownAfterItsVideo()
    {
        UIShopManager shop = OpenShop(1);
        UIOpenCoinChestFree free = Host.Find<UIOpenCoinChestFree>();
        Assert.True(Shown("免费"));
        int before = ItemCount(), watched = Ads.AdNetwork.rewardedWatched;

        // The first free chest costs no coins and starts a countdown of 4 hours, shown as 04:00:00
        // or 03:59:59 if a second has passed.
        free.ButtonOpenChestFree();
        Assert.Equal(before + Reveal().Count, ItemCount());
        Assert.Equal(2000, PlayerProfile.GetCoin());
        Assert.True(Shown("04:00:00") || Shown("03:59:59"));
        shop.ButtonCloseChestAnim();

        // Pressing again during the countdown adds one rewarded video to the count.
        free.ButtonOpenChestFree();
        Assert.Equal(watched + 1, Ads.AdNetwork.rewardedWatched);

        // A start time 14399 seconds ago leaves one second; 14400 seconds ago ends the countdown
        // and shows the free label again.
        PlayerPrefs.SetString("chest_free_timecd", DateTime.UtcNow.AddSeconds(-14399).ToString());
        Host.Frame();
        Assert.True(Shown("00:00:01") || Shown("免费"));
        PlayerPrefs.SetString("chest_free_timecd", DateTime.UtcNow.AddSeconds(-14400).ToString());
        Host.Frame();
        Assert.True(Shown("免费"));
        free.ButtonOpenChestFree();
        Assert.Equal(watched + 2, Ads.AdNetwork.rewardedWatched);
    }

    [Fact]
    public void CoinAndGemPacksForGemsAndVideos()
    {
        UIShopManager shop = OpenShop(2);
        // Coin pack 0 gives 5000 coins for 50 gems (2000 to 7000, 100 to 50); pack 2 costs more
        // gems than are left.
        shop.ButtonBuyPackCoin(0);
        Assert.Equal((7000, 50), (PlayerProfile.GetCoin(), PlayerProfile.GetGem()));
        shop.ButtonBuyPackCoin(2);
        Assert.True(Shown("钻石不足"));
        Assert.Equal((7000, 50), (PlayerProfile.GetCoin(), PlayerProfile.GetGem()));

        // A gem pack takes ADSTIMES[1] = 2 videos; its label counts them.
        shop.ButtonType(3);
        Text price = Scene("ListPackGem").transform.GetChild(2).GetChild(1).GetComponent<Text>();
        Assert.Equal("看0/2次广告", price.text);
        // The first video only moves the label; the second grants 220 gems, 50 + 220 = 270.
        shop.ButtonBuyPackGem(1);
        Assert.Equal("看1/2次广告", price.text);
        Assert.Equal(50, PlayerProfile.GetGem());
        shop.ButtonBuyPackGem(1);
        Assert.Equal("看0/2次广告", price.text);
        Assert.Equal(270, PlayerProfile.GetGem());
        Assert.True(Shown("220 钻石"));
    }

    [Fact]
    public void FullInventoryWarnsForChestsAndStopsComboPieces()
    {
        UIShopManager shop = OpenShop(1);
        // Gem chest 1 costs more gems than the 100 held, so no confirm popup opens.
        shop.ButtonBuyPackGemChest(1);
        Assert.True(Shown("钻石不足"));
        Assert.False(Scene("PopUpConfirmBuy").activeSelf);

        for (int i = 0; i < 27; i++)
            ItemsManager.instance.AddSword(GameAssets.items[1][0]);
        shop.ButtonBuyPackGemChest(0);
        // The warning does not stop the purchase: the confirm popup opens as well.
        Assert.True(Scene("PopUpShopFullSlot").activeSelf);
        Assert.True(Shown("你的背包已满！你可以将不用装备出售或销毁"));
        Assert.True(Scene("PopUpConfirmBuy").activeSelf);
        shop.ClosePopupConfirm();
        shop.ClosePopUpSlot();

        // The set needs four free slots, a piece one; 27 of 30 are used.
        shop.ButtonType(0);
        UIShopComboSale combo = Host.Find<UIShopComboSale>();
        // Pack 6 needs four free slots but only three are free, so the full popup opens and no
        // video is counted; pack 7 needs one, so its video count becomes 1.
        combo.ButtonIAP(6);
        Assert.True(Scene("PopUpShopFullSlot").activeSelf);
        Assert.Equal(0, PlayerProfile.GetCountIapWatchVideo(6));
        combo.ButtonIAP(7);
        Assert.Equal(1, PlayerProfile.GetCountIapWatchVideo(7));
    }
}
