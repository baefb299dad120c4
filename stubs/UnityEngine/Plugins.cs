// Stand-in for the plug-ins: Spine's SkeletonAnimator, the SimpleAndroidNotifications plug-in and the ad network SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimator : MonoBehaviour
    {
        public string initialSkinName;

        public void Initialize(bool overwrite) { }
    }
}

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        public static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        /// <summary>
        /// Only adds the notification to scheduled and logs it, and CancelAll only clears that
        /// list; unlike the plug-in, nothing reaches the device.
        /// </summary>
        public static void SendCustom(NotificationParams notificationParams)
        {
            scheduled.Add(notificationParams);
            Debug.Log("[Notification] in " + notificationParams.Delay.TotalSeconds + "s: " + notificationParams.Title + " - " + notificationParams.Message);
        }

        public static void CancelAll() { scheduled.Clear(); }
    }
}

namespace Ads
{
    public static class AdNetwork
    {
        public static int rewardedWatched;

        public static void ShowRewarded(string placement, Action onWatched)
        {
            rewardedWatched++;
            Debug.Log("[Ad] rewarded " + placement + " watched");
            onWatched();
        }

        public static void ShowInterstitial(string placement) { Debug.Log("[Ad] interstitial " + placement); }

        public static void ShowNative(string placement) { Debug.Log("[Ad] native " + placement); }
    }
}
