/*
 * Stores a DateTime in PlayerPrefs as its tick count in a string and reads it back.
 */
using System;
using UnityEngine;

namespace MelvoVel.Foundation {

	public sealed class PrefsManager {

		private PrefsManager() {
		}

		// A DateTime is kept as its Ticks.
		public static void SetDateTime(string key, DateTime time) {
			PlayerPrefs.SetString(key, time.Ticks.ToString());
		}

		public static DateTime GetDateTime(string key) {
			// Only use this for a key that SetDateTime wrote, because the stored text must parse
			// as a long. The Kind is not stored, so the value comes back as Unspecified.
			return new DateTime(long.Parse(PlayerPrefs.GetString(key)));
		}
	}
}
