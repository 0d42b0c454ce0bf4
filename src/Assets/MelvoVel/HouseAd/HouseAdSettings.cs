/*
 * Holds house-ad settings in a ScriptableObject that is loaded lazily from Resources. If no asset
 * is found, it falls back to a fresh in-memory instance. The selected API version decides which
 * request URL base is returned.
 */
using UnityEngine;

namespace MelvoVel.HouseAd
{
    public class HouseAdSettings : ScriptableObject
    {
        private const string HOUSE_AD_ASSET_NAME = "HouseAd";
        private const string HOUSE_AD_ASSET_PATH = "Pelravel/HouseAd/Resources";
        private const string HOUSE_AD_ASSET_EXTENSION = ".asset";
        
        public bool debug;
        public FeaturedAdSettings featuredAdSettings = new FeaturedAdSettings();
        public string buildId;
        public float loadDelay;
		[SerializeField] ApiVersion apiVersion;
        [SerializeField] SortOrder moreGameSortOrder;

        private static HouseAdSettings _self;

        private static string v1JsonRequestUrl = "http://games-v1.example/api?buildId=";
        private static string v2JsonRequestUrl = "http://games-v2.example/mygames/api/v2?buildId=";

		public static HouseAdSettings GetInstance()
		{
			if (_self == null)
			{
				// Cached in the static field, so later calls reuse the same object without loading
				// it again.
				_self = Resources.Load(HOUSE_AD_ASSET_NAME) as HouseAdSettings;

				if (_self == null)
				{
					// The fallback is not saved as an asset, and its apiVersion defaults to v1.
					_self = CreateInstance<HouseAdSettings>();
				}
			}
			return _self;
		}


        public enum ApiVersion 
        {
			v1, v2
		}

        public enum SortOrder 
        {
			ASC, DESC
		}

        public SortOrder GetMoreGameSortOrder()
        {
            return moreGameSortOrder;
        }

		public ApiVersion GetApiVersion()
		{
            return apiVersion;
		}

		public string GetJsonRequestUrl()
		{
			// Stays empty only if apiVersion holds a value other than v1 or v2. Both bases end
			// with a buildId parameter that has no value.
			string url = string.Empty;

			if (apiVersion == ApiVersion.v1)
			{
				url = v1JsonRequestUrl;
			}
            else if (apiVersion == ApiVersion.v2)
            {
				url = v2JsonRequestUrl;
            }

			return url;
		}

        private void DirtyEditor()
        {
        }

        public void SettingsChanged()
        {
            DirtyEditor();
        }
    }
}
