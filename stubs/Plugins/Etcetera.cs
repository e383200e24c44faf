// Stands in for Prime31 Etcetera on Android (notifications, alerts, mail): keeps and logs what the game asks for; the host answers alerts.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EtceteraAndroid
{
	public class Notification { public long secondsFromNow; public string title, subtitle; }

	public class Alert { public string title, message, positiveButton, negativeButton; }

	public static List<Notification> notifications = new List<Notification>();
	public static Alert pendingAlert;

	public static void cancelAllNotifications()
	{
		notifications.Clear();
		Debug.Log("[Etcetera] notifications cancelled");
	}

	/// <summary>
	/// Nothing fires after secondsFromNow here; the plug-in posts an Android notification at that
	/// time.
	/// </summary>
	public static void scheduleNotification(long secondsFromNow, string title, string subtitle)
	{
		notifications.Add(new Notification { secondsFromNow = secondsFromNow, title = title, subtitle = subtitle });
		Debug.Log("[Etcetera] notification in " + secondsFromNow + " s: " + title + " / " + subtitle);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton = "")
	{
		pendingAlert = new Alert { title = title, message = message, positiveButton = positiveButton, negativeButton = negativeButton };
		Debug.Log("[Etcetera] alert: " + title + " / " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	/// <summary>
	/// No mail app opens here; the plug-in hands these fields to the device's mail composer.
	/// </summary>
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Debug.Log("[Etcetera] mail to '" + toAddress + "': " + subject + " / " + text);
	}
}

public class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;

	// The user presses a button of the pending alert.
	public static void answerAlert(string button)
	{
		if (EtceteraAndroid.pendingAlert == null) return;
		EtceteraAndroid.pendingAlert = null;
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
	}

	// The user dismisses the pending alert.
	public static void cancelAlert()
	{
		if (EtceteraAndroid.pendingAlert == null) return;
		EtceteraAndroid.pendingAlert = null;
		if (alertCancelledEvent != null) alertCancelledEvent();
	}
}
