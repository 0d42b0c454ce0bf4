/*
 * Maps a best score to a randomized platform speed and width for spawning, and offers a plain
 * percent roll. All of these draw from UnityEngine.Random, so results vary per call. Score bands
 * are checked in order, and negative scores fall through to the final defaults.
 */
using UnityEngine;
using System;

public static class Difficulties
{
		public static Vector3[] platformSize = new Vector3[] {
				new Vector3 (0.3f, 1f, 1f),
				new Vector3 (0.6f, 1f, 1f),
				new Vector3 (1f, 1f, 1f)
		};
		private static int rand;

		public static float GetPlatfromSpeed (int bestScore)
		{
				// Integer Range excludes its upper bound, so this band yields 4 or 5 and the next
				// band yields 5 or 6.
				if (bestScore >= 0 && bestScore <= 40) {
						return UnityEngine.Random.Range (4, 6);
				} else if (bestScore >= 41 && bestScore <= 200) {
						return UnityEngine.Random.Range (5, 7);
				} else if (bestScore >= 201 && bestScore <= 500) {
						return 6;
				} else if (bestScore >= 501) {
						return 7;
				}

				return 4;
		}

		public static Vector3 GetPlatfromSize (int bestScore)
		{
				// rand is 0 to 99. In the lowest band, 41..99 gives full width (59%), 11..40 gives
				// medium (30%) and 0..10 gives narrow (11%).
				rand = UnityEngine.Random.Range (0, 100);

				if (bestScore >= 0 && bestScore <= 40) {
						if (rand > 40) {
								return platformSize [2];
						} else if (rand > 10) {
								return platformSize [1];
						} else {
								return platformSize [0];
						}
				} else if (bestScore >= 41 && bestScore <= 200) {
						if (rand > 60) {
								return platformSize [2];
						} else if (rand > 20) {
								return platformSize [1];
						} else {
								return platformSize [0];
						}
				} else if (bestScore >= 201 && bestScore <= 500) {
						if (rand > 70) {
								return platformSize [2];
						} else if (rand > 40) {
								return platformSize [1];
						} else {
								return platformSize [0];
						}
				} else if (bestScore >= 501 && bestScore <= 800) {
						if (rand > 80) {
								return platformSize [2];
						} else if (rand > 60) {
								return platformSize [1];
						} else {
								return platformSize [0];
						}
				} else if (bestScore >= 801) {
						if (rand > 80) {
								return platformSize [1];
						} else {
								return platformSize [0];
						}
				}

				return platformSize [2];
		}

		public static bool PercentChance (int percent)
		{
				// With percent 30, rolls 0 to 29 succeed, which is 30 of 100 outcomes; 0 never
				// succeeds and 100 or more always does.
				return UnityEngine.Random.Range (0, 100) < percent;
		}
}
