/*
 * Initializes OneSignal when the component starts and registers HandleNotification as the callback
 * that receives each notification's message, additional data and active flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class OneSignalInit : MonoBehaviour {

	// Use this for initialization
	private void Start ()
	{
		OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
	}

	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
	}
}
