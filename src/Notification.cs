/*
 * Schedules local Android reminder notifications for when the player leaves the game. On quit, a
 * batch of fixed-delay reminders is sent, then one chest reminder if the saved free-chest cooldown
 * is still running. Both paths build the same notification settings and differ only in message and
 * delay.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public static class Notification
{
	private static readonly string[] NOTIS = new[]
	{
		"Your Stickman fighter are well rest, come and conquer the world !!!",
		"There are too many monsters appearing in your world. Come back and destroy them !!!",
		"Your World need a Hero! Can you be a Hero ???",
		"Your Stickman Fighter is feeling depressed. Come back and help the world better.",
		"Don't forget to get your Reward from Gift Box. It has so much benefit for you!",
		"Free Chest are available to open. Come and open to get Rewards !"
	};

	/// <summary>
	/// Delays in hours, paired by index with NOTIS; index 0 becomes 8 × 3600 = 28800 seconds.
	/// </summary>
	private static int[] TIME_NOTI_NOT_PLAY = new []
	{
		8,
		16,
		32,
		48,
		1
	};

	private static void NotifiFixed(int index)
	{
		var notificationParams = new NotificationParams
		{
			Id = UnityEngine.Random.Range(0, Int32.MaxValue),
			Delay = TimeSpan.FromSeconds(TIME_NOTI_NOT_PLAY[index] * 3600),
			Title = "Stickman Shadow",
			Message = NOTIS[index],
			Ticker = "Ticker",
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = NotificationIcon.Bell,
			SmallIconColor = new Color(0, 0.5f, 0),
			LargeIcon = "app_icon"
		};

		NotificationManager.SendCustom(notificationParams);
	}

	public static void NotifiWhenQuitGame()
	{
		// Stops one short of the last message, so indices 0 to 4 get fixed delays and index 5 is
		// left for the chest timer.
		for (int i = 0, length = NOTIS.Length - 1; i < length; i++)
		{
			NotifiFixed(i);
		}

		DateTime timeSave;
		try
		{
			// An unparsable saved string falls to the catch, which treats the cooldown as starting
			// now.
			timeSave = Convert.ToDateTime(PlayerPrefs.GetString("chest_free_timecd"));
		}
		catch (Exception)
		{
			timeSave = DateTime.UtcNow;
		}

		var currentTime = DateTime.UtcNow;
		var timeCount = (currentTime - timeSave).TotalSeconds;

		// Stored remaining seconds minus elapsed seconds: 600 stored with 200 elapsed gives a
		// reminder in 400 seconds.
		int timeRemain = PlayerPrefs.GetInt("chest_free_timeremain") - (int) timeCount;

		if (timeRemain > 0)
		{
			NotifiCustom(5, timeRemain);
		}
	}

	public static void NotifiCustom(int index, int timeSeconds)
	{
		var notificationParams = new NotificationParams
		{
			Id = UnityEngine.Random.Range(0, Int32.MaxValue),
			Delay = TimeSpan.FromSeconds(timeSeconds),
			Title = "Stickman Shadow",
			Message = NOTIS[index],
			Ticker = "Ticker",
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = NotificationIcon.Bell,
			SmallIconColor = new Color(0, 0.5f, 0),
			LargeIcon = "app_icon"
		};

		NotificationManager.SendCustom(notificationParams);
	}

	public static void CancelAll()
	{
		NotificationManager.CancelAll();
	}
}
