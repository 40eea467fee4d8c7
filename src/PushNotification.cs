/*
 * Wraps a singleton notification controller so callers can cancel or schedule local notifications,
 * and reports which notification launched the app. checkIfOpenedViaNotification subscribes a
 * one-shot handler and then asks the Android manager for the launch id. The handler unsubscribes
 * itself and passes the id on to any openNotificationEvent listeners.
 */
using UnityEngine;
using SA.Common.Pattern;

public class PushNotification : MonoBehaviour {
	public event OpenNoticiaftion openNotificationEvent;

	public delegate void OpenNoticiaftion(int _id);

	void Start() { }
	void Update() { }

	public static void clearAllNotifications() {
		Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
	}

	public static int scheduleNotification(string title,string content,int duration) {
		// Returns the id assigned by the controller.
		int id = Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(title,content,duration);
		return id;
	}

	public void checkIfOpenedViaNotification() {
		// Subscribing before the load request means a reply raised during that call is still
		// received.
		Singleton<AndroidNotificationManager>.Instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
		Singleton<AndroidNotificationManager>.Instance.LocadAppLaunchNotificationId();
	}

	public void OnNotificationIdLoaded(int _id) {
		Singleton<AndroidNotificationManager>.Instance.OnNotificationIdLoaded -= OnNotificationIdLoaded; // Unsubscribe, we only need this method on start
		
		// With no listeners, the id is dropped.
		if (openNotificationEvent != null) {
            openNotificationEvent(_id);
		}
	}
}
