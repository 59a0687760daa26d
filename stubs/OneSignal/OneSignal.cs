// Stands in for the OneSignal push SDK (1.x API): a small replacement written from the client's
// calls. The push service is not rebuilt: Init registers the app's handler, and the host hands it
// a notification with DeliverNotification.
using System.Collections.Generic;

/// <summary>Push notifications.</summary>
public class OneSignal
{
    /// <summary>The handler registered by Init.</summary>
    private static NotificationReceived handler;

    /// <summary>Receives a notification.</summary>
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    /// <summary>Registers the app and the handler that receives its notifications.</summary>
    public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationDelegate)
    {
        OneSignal.handler = notificationDelegate;
    }

    /// <summary>
    /// Host side (no OneSignal API): delivers a notification to the registered handler; without
    /// Init it is dropped.
    /// </summary>
    public static void DeliverNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        if (OneSignal.handler != null)
        {
            OneSignal.handler(message, additionalData, isActive);
        }
    }
}
