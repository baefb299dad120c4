using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's free coin chest. Its countdown is kept as the time it was saved ("chest_free_timecd")
/// and the seconds left then ("chest_free_timeremain"), which Notification also reads.
/// </summary>
public class UIOpenCoinChestFree : MonoBehaviour
{
    [SerializeField] private Text txtTime;
    [SerializeField] private int timeCountDown = 14400;

    private void Update()
    {
        int timeRemain = GetTimeRemain();

        if (timeRemain > 0)
        {
            txtTime.text = string.Format("{0:00}:{1:00}:{2:00}", timeRemain / 3600, timeRemain % 3600 / 60, timeRemain % 60);
        }
        else
        {
            txtTime.text = "免费";
        }
    }

    int GetTimeRemain()
    {
        // Until the first chest is opened there is no countdown.
        if (!PlayerPrefs.HasKey("chest_free_timecd"))
        {
            return 0;
        }

        DateTime timeSave = Convert.ToDateTime(PlayerPrefs.GetString("chest_free_timecd"));

        return PlayerPrefs.GetInt("chest_free_timeremain") - (int)(DateTime.UtcNow - timeSave).TotalSeconds;
    }

    public void ButtonOpenChestFree()
    {
        if (GetTimeRemain() > 0)
        {
            return;
        }

        if (PlayerProfile.GetInternetConnection())
        {
            RewardedManager.instance.ShowRewardedVideoAds(21, "video_reward_chest_free");

            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }
    }

    /// <summary>
    /// Opens one chest of the first coin pack for free and starts the countdown again.
    /// </summary>
    public void RewardWatchVideoChestWatch()
    {
        UIShopManager.instance.RewardChest(1, 0, true);

        PlayerPrefs.SetString("chest_free_timecd", DateTime.UtcNow.ToString());
        PlayerPrefs.SetInt("chest_free_timeremain", timeCountDown);
    }
}
