/*
 * Wraps Unity's Social API, backed by Google Play Games, in static helpers for sign-in,
 * leaderboards and achievements. Initialize must run first: it stores the config, activates the
 * Play Games platform and then tries a silent sign-in, chosen from a stored preference or else
 * from the config default. Each sign-in attempt that reaches the platform saves its outcome in
 * PlayerPrefs, so the next launch follows the last result. Level keys map to leaderboard and
 * achievement ids through the list returned by AppConfig.GetGameCenterInfo.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace MelvoVel.Foundation
{
	public sealed class GameCenterManager
	{
		/// <summary>
		/// PlayerPrefs key holding the AutoAuth value, stored as an int.
		/// </summary>
		private const string AUTO_AUTH = "auto_auth";
		
		private GameCenterManager () {}
		
		private static bool isInitialized = false;
		private static GameCenterConfig config;
		
		/// <summary>
		/// Listeners get true when an operation starts and false when it ends; the no-op defaults
		/// let calls run without null checks.
		/// </summary>
		public static Action<bool> OnBusy = a => {};
		public static Action<bool> OnTryAutoAuth = a => {};
		public static Action<bool> OnCompleteAuth = a => {};
		
		public static void Initialize (GameCenterConfig _config)
		{
			if (!IsInitialized ())
			{
				config = _config;
				
				isInitialized = true;

				PlayGamesPlatform.Activate();
				
				TryAutoAuthenticate ();
			}
		}

		public static bool IsInitialized ()
		{
			return isInitialized;
		}

		public static bool authenticated 
		{
			get 
			{			
				return Social.localUser.authenticated;
			}
		}

		public static string GetUserName ()
		{
			if (Social.localUser.authenticated)
			{
				return Social.localUser.userName;
			}
			return null;
		}

		public static string GetLeaderboardIdByLevelKey (LevelKey key)
		{
			int levelCount = AppConfig.GetGameCenterInfo ().Count;
				
			// Searching happens only when the key's numeric value is below the entry count; for
			// example, with 3 entries, key value 3 skips the loop and returns null even if an
			// entry carries that key.
			if ((int)key < levelCount)
			{
				for (int i = 0; i < levelCount; i++)
				{
					if (AppConfig.GetGameCenterInfo () [i].GetLevelKey () == key)
					return AppConfig.GetGameCenterInfo () [i].GetLeaderboardId ();
				}
			}
			
			Debug.LogError ("GameCentetManager : Leaderboard not found!");
			return null;
		}

		public static string GetAchievementIdByLevelKey (LevelKey key, int score)
		{
			int levelCount = AppConfig.GetGameCenterInfo ().Count;
			
			// Unlike the leaderboard lookup, this scans every entry regardless of the key's
			// numeric value; the matching entry picks the id from the score.
			for (int i = 0; i < levelCount; i++)
			{
				if (AppConfig.GetGameCenterInfo () [i].GetLevelKey () == key)
				return AppConfig.GetGameCenterInfo () [i].GetAchievementId (score);
			}
			
			Debug.Log ("GameCentetManager : Achievement not found!");
			return null;
		}

		/// <summary>
		/// Authenticate the specified callback.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static void Authenticate (Action<bool> callback = null)
		{
			OnBusy (true);

			if (!Social.localUser.authenticated)
			{
				// Only this branch saves the result through OnAuthComplete; an already signed-in
				// user leaves the stored preference untouched.
				Social.localUser.Authenticate (success => 
				{
					Debug.Log ("Authenticate Inner success - " + success );

					if (callback != null) 
					{
						callback (success);
					}

					OnAuthComplete (success);

					OnBusy (false);
					OnCompleteAuth (success);
				});
			} 
			else
			{
				if (callback != null) 
				{
					callback (true);
				}

				OnBusy (false);
			}

		}
		/// <summary>
		/// Signout this user.
		/// </summary>
		public static void Signout ()
		{
			OnBusy (true);

			if (Social.localUser.authenticated)
			{
								PlayGamesPlatform.Instance.SignOut ();
			}

			OnBusy (false);
		}

		public static void ShowLeaderboardUi (Action<bool> callback = null)
		{
			OnBusy (true);

			if (Social.localUser.authenticated)
			{
				// The callback runs before the UI opens; when not signed in, the UI opens only
				// after a successful sign-in.
				if (callback != null)
				{
					callback (true);
				}

				Social.ShowLeaderboardUI ();
				OnBusy (false);
			}
            else
			{
				Authenticate (success =>
                {
					if (callback != null)
					{
						callback (success);
					}

					OnBusy (false);

                    if (success)
					{
						Social.ShowLeaderboardUI ();
					}
                });
            }
		} 

		public static void ShowAchievementsUi (Action<bool> callback = null)
		{
			OnBusy (true);

			if (Social.localUser.authenticated)
			{
				if (callback != null)
				{
					callback (true);
				}

				Social.ShowAchievementsUI ();
				OnBusy (false);
			}
            else
			{
				Authenticate (success =>
                {
					if (callback != null)
					{
						callback (success);
					}
					
					OnBusy (false);
					
                    if (success)
					{
						Social.ShowAchievementsUI ();
					}
                });
            }
		}
		
		static void OnAuthComplete (bool success)
		{
			// Saving Disabled after a failed attempt stops TryAutoAuthenticate from signing in on
			// later launches until a manual sign-in succeeds.
			PlayerPrefs.SetInt (AUTO_AUTH, (int)(success ? AutoAuth.Enabled : AutoAuth.Disabled));
		}
		
		public static void ReportProgress (int levelIndex, int score, Action<bool> callback = null)
		{
			// When not signed in, nothing is reported and the callback is never invoked.
			if (Social.localUser.authenticated)
			{
				string achievementId = GetAchievementIdByLevelKey ((LevelKey)levelIndex, score);
				
				if (achievementId != null)
				{
					Debug.Log (GetAchievementIdByLevelKey ((LevelKey)levelIndex, score));
					
					ReportProgress (achievementId, success =>
					{
						if (callback != null)
						{
							callback (success);
						}
					});
				}
				else
				{
					if (callback != null)
					{
						callback (false);
					}
				}
			}
		}
		
		public static void ReportProgress (string achievementId, Action<bool> callback)
		{
			// The callback must be non-null here, since it is called directly on empty ids.
			if (string.IsNullOrEmpty (achievementId))
			{
				callback (false);
				return;
			}
			
			if (Social.localUser.authenticated)
			{
				// 100 marks the achievement as fully complete rather than partly done.
				Social.ReportProgress (achievementId, 100f, callback);
			}
		}

		public static void CompleteAchievement (string achievementId)
		{
			// Records completion locally under the achievement id as its own PlayerPrefs key.
			PlayerPrefs.SetInt (achievementId, 1);
		}

		public static void ReportScore (int levelIndex, long score, Action<bool> callback = null)
		{
			if (Social.localUser.authenticated)
			{
				string leaderboardId = GetLeaderboardIdByLevelKey ((LevelKey)levelIndex);
				
				if (leaderboardId != null)
				{
					Social.ReportScore (score, leaderboardId, (success) => 
                    {
						if (callback != null)
						{
							callback (success);
						}
                    });
				}
			}
		}
		
		public static void ReportScore (long score, string leaderboardId, Action<bool> callback)
		{
			if (Social.localUser.authenticated)
			{
				Social.ReportScore (score, leaderboardId, callback); 
			}
		}
		
		private static void TryAutoAuthenticate (Action<bool> callback = null)
		{
			OnBusy (true);

			// A stored preference wins over config.autoAuth, so the config default applies only
			// before any sign-in attempt has finished.
			int autoAuth = PlayerPrefs.HasKey (AUTO_AUTH) ? PlayerPrefs.GetInt (AUTO_AUTH) : (int)config.autoAuth;

			if ((AutoAuth)autoAuth == AutoAuth.Enabled)
			{
				Authenticate (callback);
			}
			else
			{
				OnBusy (false);
			}
		}
		
	}
}
