/*
 * Provides a lazily loaded, shared ad configuration: networks, per-platform priorities hidden from
 * the Inspector, scheme settings and a debug flag.
 */
using UnityEngine;

namespace MelvoVel.Ads
{
	public class AdSettings : ScriptableObject
	{
		private const string ASSET_NAME 		= "AdManager";
		private const string ASSET_PATH 		= "Pelravel/Ads/Resources";
		private const string ASSET_EXTENSION 	= ".asset";

		public AdNetworks networks = new AdNetworks();

		[HideInInspector]
		public AdPriorities priorities = new AdPriorities();

		public SchemeSettings schemeSettings = new SchemeSettings ();

		public bool debug;

		private static AdSettings _self;


		/// <summary>
		/// Loads the AdManager asset from a Resources folder once. If none exists, a new unsaved
		/// instance with default values is cached instead.
		/// </summary>
		public static AdSettings GetInstance()
		{
			if (_self == null)
			{
				_self = Resources.Load (ASSET_NAME) as AdSettings;

				if (_self == null)
				{
					_self = CreateInstance <AdSettings>();
				}
			}

			return _self;
		}

		private void DirtyEditor()
		{
		}

		public void SettingsChanged()
		{
			DirtyEditor ();
		}
	}
}
