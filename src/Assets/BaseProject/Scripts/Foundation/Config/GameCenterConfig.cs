/*
 * Serializable settings pairing an AutoAuth value with an achievement-banner flag that defaults to
 * true.
 */
using System;

namespace MelvoVel.Foundation
{
	[Serializable]
	public class GameCenterConfig
	{
		public AutoAuth autoAuth;
		public bool achievementCompletionBanner = true;
	}
}
