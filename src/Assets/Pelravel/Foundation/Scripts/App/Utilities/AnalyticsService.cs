/*
 * Writes each reported event to the Unity log after an "analytics:" prefix. The private
 * constructor leaves only the static calls.
 */
using UnityEngine;

namespace MelvoVel.Foundation {

	public sealed class AnalyticsService {

		private AnalyticsService() {
		}

		public static void Report(string eventName) {
			Debug.Log("analytics: " + eventName);
		}

		public static void ReportFortuneWheelWon(int amount) {
			Debug.Log("analytics: Fortune_Wheel_Won " + amount);
		}

		public static void ReportCharacterPurchase(string id) {
			Debug.Log("analytics: Character_Purchased " + id);
		}
	}
}
