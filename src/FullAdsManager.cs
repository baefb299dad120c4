/*
 * Keeps the first instance as the shared singleton and shows the interstitial placement named
 * full_ads through AdNetwork.
 */
using Ads;
using UnityEngine;

public class FullAdsManager : MonoBehaviour
{
    public static FullAdsManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowFullAds()
    {
        AdNetwork.ShowInterstitial("full_ads");
    }
}
