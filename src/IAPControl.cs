/*
 * Turns shop products into rewarded-video rewards. BuyProductID hands the product id to
 * RewardedManager with its placement name, and RewardWatchVideoIap adds one watch to that id's
 * counter kept in PlayerProfile. When the counter reaches the id's ADSTIMES entry it goes back to
 * 0 and BuySuccess passes the grant to the shop, craft or combo-sale screen that owns the id. The
 * first instance becomes the shared singleton; later copies leave it alone.
 */
using Ads;
using UnityEngine;

/// <summary>
/// Every product is had by watching rewarded videos: ADSTIMES[id] of them grant product id.
/// </summary>
public class IAPControl : MonoBehaviour
{
    public static IAPControl instance;

    // 0-4 the gem packs, 5 all craft slots, 6 the devil set, 7-10 its pieces, 11-14 the gem and coin packs.
    public static int[] ADSTIMES = { 1, 2, 4, 6, 10, 5, 5, 2, 2, 2, 2, 3, 5, 5, 10 };

    public bool isShopOpenAllSlot;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void BuyProductID(int id)
    {
        RewardedManager.instance.ShowRewardedVideoAds(id, "video_reward_iap");
    }

    public void RewardWatchVideoIap(int id)
    {
        // PlayerPrefs gives 0 for an id never watched, so the first watch counts as 1.
        int count = PlayerProfile.GetCountIapWatchVideo(id) + 1;

        // For id 2, which needs 4, watches one to three are only saved; the fourth grants the
        // product and stores 0 again.
        if (count >= ADSTIMES[id])
        {
            count = 0;

            BuySuccess(id);
        }

        // Saved after BuySuccess, so after a grant the stored count is the reset value 0.
        PlayerProfile.SetCountIapWatchVideo(id, count);

        // The shop's Awake may not have run yet when the craft screen buys its slots.
        if (UIShopManager.instance != null)
        {
            UIShopManager.instance.UpdateTextIapWatchVideo();
        }
    }

    void BuySuccess(int id)
    {
        // Ids outside 0 to 14 match no case and grant nothing; id 5 is matched through the enum
        // value.
        switch (id)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                UIShopManager.instance.BuyGemSuccessfully(id);
                break;
            case (int)INAPP_PRODUCT_ID.CRAFT_OPEN_SLOT:
                UICraftManager.instance.RewardedBuyAllSlot();
                break;
            case 6:
                UIShopComboSale.instance.BuySuccesDevilSet();
                break;
            case 7:
                UIShopComboSale.instance.BuySuccesDevilBlade();
                break;
            case 8:
                UIShopComboSale.instance.BuySuccesDevilArmor();
                break;
            case 9:
                UIShopComboSale.instance.BuySuccesDevilRing();
                break;
            case 10:
                UIShopComboSale.instance.BuySuccesDevilPendant();
                break;
            case 11:
                UIShopComboSale.instance.BuySuccessGemCoinPack1();
                break;
            case 12:
                UIShopComboSale.instance.BuySuccessGemCoinPack2();
                break;
            case 13:
                UIShopComboSale.instance.BuySuccessCoinPack();
                break;
            case 14:
                UIShopComboSale.instance.BuySuccessGemPack();
                break;
        }
    }

    public void ShowNativePosAd1()
    {
        AdNetwork.ShowNative("native_pos_1");
    }

    public void ShowNativePosAd2()
    {
        AdNetwork.ShowNative("native_pos_2");
    }

    public void ShowPrivacy()
    {
        Application.OpenURL("https://www.example.com/privacy");
    }
}
