using UnityEngine;

namespace com.thecyravan.services.PushNotificationService
{
	// The pop-up of a push notification, when the scene holds one.
	public class PushNotification : MonoBehaviour
	{
		public static PushNotification Instance;
		public static bool isNotificationPopUpOpen;

		public GameObject popUp;

		void Awake()
		{
			Instance = this;
		}

		public void HideNotification()
		{
			isNotificationPopUpOpen = false;
			popUp.SetActive(false);
		}
	}
}
