/*
 * Schedules local notifications when the app pauses and cancels them when it resumes, unless the
 * saved setting turns them off. Timing comes from the first mountain's restock time plus fixed
 * delays of 6, 12, 24, 48 and 168 hours.
 */
using System;
using Hyper;
using UnityEngine;

public class NotificationScheduler : MonoBehaviour {
	
	public const string EnableStateKey = "NotificationsEnableState";
	/// <summary>
	/// Reads as enabled when nothing is saved.
	/// </summary>
	public static bool Enabled {
		get { return ExtendedPlayerPrefs.GetBool(EnableStateKey, true); }
		set { ExtendedPlayerPrefs.SetBool(EnableStateKey, value); }
	}
	public const string NotificationTittle = "Bouncy Climbers";

	private void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {
			ScheduleNotifications();
		} else {
			Notifications.CancelNotifications();
		}
	}

	private void ScheduleNotifications () {
		if (!Enabled) {
			return;
		}
		// Only the first mountain decides the restock and unfinished-climb messages.
		MountainData mountainData = MountainsAdministrator.MountainsData[0];
		// Mountain restock notification
		Notifications.CreateNotification(
			(int)mountainData.LeftTimeForRestock.TotalSeconds,
			"The mountain's been restocked with new rewards and secrets to discover!",
			NotificationTittle
		);
		// First mountain not finished yet
		if (!mountainData.AllRewardsTaked && !mountainData.RestockTimerStarted) {
			// This one-hour reminder is skipped once all rewards are taken or the restock timer
			// has started.
			Notifications.CreateNotification(
				(int)TimeSpan.FromHours(1).TotalSeconds,
				"You bouncy friends need you, finish climbing the mountain for more rewards!",
				NotificationTittle
			);
		}
		// Scheduled notifications
		Notifications.CreateNotification(
			(int)TimeSpan.FromHours(6).TotalSeconds,
			GetRandomNotificationText(),
			NotificationTittle
		);
		// Delays are whole seconds, so 12 hours is 43200.
		Notifications.CreateNotification(
			(int)TimeSpan.FromHours(12).TotalSeconds,
			GetRandomNotificationText(),
			NotificationTittle
		);
		Notifications.CreateNotification(
			(int)TimeSpan.FromHours(24).TotalSeconds,
			GetRandomNotificationText(),
			NotificationTittle
		);
		Notifications.CreateNotification(
			(int)TimeSpan.FromHours(48).TotalSeconds,
			"Did you forget about us?",
			NotificationTittle
		);
		// 168 hours is seven days, or 604800 seconds.
		Notifications.CreateNotification(
			(int)TimeSpan.FromHours(168).TotalSeconds,
			"Did you forget about us?",
			NotificationTittle
		);
	}

	private string GetRandomNotificationText () {
		string[] notificationStrings = new string[] {
			"Your bouncy friends miss you!",
			"The mountain is waiting for you!",
			"It's time to bounce and flip!",
			"Time to flip flop to the top!",
			"The mountains' secrets await to be discovered!",
		};
		// The int overload of Random.Range excludes the upper bound, so indexes 0 to 4 are equally
		// likely.
		return notificationStrings[UnityEngine.Random.Range(0, notificationStrings.Length)];
	}
}
