// Stand-in for the OneSignal push SDK: Init only records its arguments (read by tests).
using System.Collections.Generic;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static string appId, projectNumber;
	public static NotificationReceived handler;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationDelegate)
	{
		OneSignal.appId = appId;
		projectNumber = googleProjectNumber;
		handler = notificationDelegate;
	}
}
