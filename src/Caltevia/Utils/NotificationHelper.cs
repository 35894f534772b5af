/*
 * A singleton component that starts OneSignal push notifications with an app ID and a Google
 * project number. Awake keeps the first instance and destroys later duplicates. Initialize must be
 * called afterwards, and it skips setup only when both identifiers are empty. Received
 * notifications go to a handler that only logs them.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Caltevia.Utils {
	public class NotificationHelper : MonoBehaviour {
		
		private static NotificationHelper instance;
		private string onesignalAppID = string.Empty;
		private string googleProjectNumber = string.Empty;
		
		public NotificationHelper() {}
		
		public static NotificationHelper Instance {
			get { return instance; }
		}
		
		void Awake() {
			if (instance != null && instance != this) {
				// Destroy(this) removes only this component, not its GameObject.
				Destroy(this);
				return;
			}
			
			instance = this;
		}
		
		public void Initialize(string iosAppID, string googleProjectNumber) {
			if (string.IsNullOrEmpty(iosAppID)
			    && string.IsNullOrEmpty(googleProjectNumber)) {
				Debug.Log("Both app ID and project number is null, can't initialize OneSignal");
				return;
			}
			
			this.onesignalAppID = iosAppID;
			this.googleProjectNumber = googleProjectNumber;
			
			OneSignal.Init(this.onesignalAppID, this.googleProjectNumber, HandleNotification);
		}
		
		private void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
			Debug.Log("Notification received, but no action implemented");
		}
	}
}
