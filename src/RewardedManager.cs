using Ads;
using UnityEngine;

public class RewardedManager : MonoBehaviour
{
    public static RewardedManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Plays a rewarded video and, once it is watched, hands out the reward of that id.
    /// </summary>
    public void ShowRewardedVideoAds(int id, string placement)
    {
        AdNetwork.ShowRewarded(placement, () => RewardVideo(id));
    }

    void RewardVideo(int id)
    {
        // Ids 0-14 are the products IAPControl sells for videos.
        if (id < 15)
        {
            IAPControl.instance.RewardWatchVideoIap(id);
            return;
        }

        switch (id)
        {
            case 15:
                UICraftManager.instance.RewardedOpenSlot();
                break;
            case 19:
                UIShopManager.instance.RewardWatchVideoStamina();
                break;
            case 20:
                UIShopManager.instance.RewardWatch10Video();
                break;
            case 21:
                UIShopManager.instance.RewardWatchChestFree();
                break;
        }
    }
}
