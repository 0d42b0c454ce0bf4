/*
 * Loads cross-promotion ads and keeps two sets: a remote set and a bundled preload set. Initialize
 * attaches a HouseAdMonoHelper to the given object and fetches remote JSON keyed by the build id,
 * either at once or after settings.loadDelay. The parsed entries and the target lists go to
 * HouseAdDownloader.RemoteDownload, and isReady becomes true only when that reports success. Until
 * then GetMoreGamesAd and GetFeaturedAd return the preloaded lists, which are parsed when first
 * needed. More-games lists are sorted by moreOrder according to the configured sort order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MelvoVel.HouseAd
{
    public sealed class HouseAd
    {
        private static bool _isReady = false;
        private static bool initCalled = false;
        /// <summary>
        /// -1 means the server reply set no frequency. In that case RemoteDownloadCallback leaves
        /// the settings value as it is.
        /// </summary>
        private static int featuredAdfrequency = -1;

        private static List<HouseAdData> allDownloadedGamesAdList = new List<HouseAdData>();
        private static List<HouseAdData> allPreloadedGamesAdList = new List<HouseAdData>();
        private static List<HouseAdData> downloadedMoreGamesAdList = new List<HouseAdData>();
        private static List<HouseAdData> downloadedFeaturedAdList = new List<HouseAdData>();

        private static List<HouseAdData> preloadedMoreGamesAdList = new List<HouseAdData>();
        private static List<HouseAdData> preloadFeaturedAdList = new List<HouseAdData>();

        private static HouseAdMonoHelper mono;
        private static HouseAdSettings settings;

        public static bool isReady { get { return _isReady; } }

        public static void Initialize(GameObject dontDestroyObject, bool externalStorageWritePermission = true)
        {
            if (!initCalled)
            {
                // Runs once, except when a delayed start is refused: then initCalled is reset so a
                // later call can try again.
                initCalled = true;
                _isReady = false;
                settings = HouseAdSettings.GetInstance();
                mono = dontDestroyObject.GetComponent<HouseAdMonoHelper>();
                if (mono == null)
                {
                    mono = dontDestroyObject.AddComponent<HouseAdMonoHelper>();
                }

                if (settings.loadDelay > 0.0f)
                {
                    // The permission flag is checked only when there is a delay; with no delay the
                    // fetch starts regardless of the flag.
                    if (externalStorageWritePermission)
                        mono.HouseAdInitInvoke(InternalInitialize, settings.loadDelay);
                    else
                        initCalled = false;
                }
                else
                {
                    InternalInitialize();
                }
            }
        }

        public static void PrepareMoreGamesAd(Transform holder, MoreGameUiItem itemPrefab)
        {
            List<HouseAdData> moreGamesAdList = GetMoreGamesAd();
            int moreGamesAdListSize = moreGamesAdList.Count;

            for (int i = 0; i < moreGamesAdListSize; i++)
            {
                // Creates one item per ad and names it after the ad's build id.
                MoreGameUiItem instance = GameObject.Instantiate<MoreGameUiItem>(itemPrefab);
                instance.transform.SetParent(holder);
                // SetParent keeps the world scale by default, so the local scale is reset to one
                // after parenting.
                instance.transform.localScale = Vector3.one;
                instance.name = moreGamesAdList[i].buildId;

                instance.SetInfo(moreGamesAdList[i].moreTexture, moreGamesAdList[i].GetPlatformBasedUrl());
            }
        }

        public static void PrepareMoreGamesAd(Transform holder, List<MoreGameUiItem> items)
        {
            List<HouseAdData> moreGamesAdList = GetMoreGamesAd();
            int prefabItemListSize = items.Count;
            int houseAdDataListSize = moreGamesAdList.Count;
            // Reuses the given items in order and clones items[0] for each extra ad. For example,
            // 3 items and 5 ads reuse items 0 to 2 and add two clones. Items beyond the ad count
            // are left unchanged, and items must not be empty when there are ads.
            for (int i = 0; i < houseAdDataListSize; i++)
            {
                MoreGameUiItem instance = null;
                if(i < prefabItemListSize)
                {
                    instance = items[i];
                }
                else
                {
                    instance = GameObject.Instantiate<MoreGameUiItem>(items[0]);
                    instance.transform.SetParent(holder);
                    instance.transform.localScale = Vector3.one;
                }
                instance.name = moreGamesAdList[i].buildId;
                instance.SetInfo(moreGamesAdList[i].moreTexture, moreGamesAdList[i].GetPlatformBasedUrl());
            }
        }

        public static List<HouseAdData> GetMoreGamesAd()
        {
            if (_isReady)
            {
                DebugLog("Remote MoreGames Ad.");
                // Returns the stored list itself, so changes made by a caller change the stored
                // list too.
                return downloadedMoreGamesAdList;
            }
            {
                // LoadPreloadedAd fills both preload lists. If the preload data yields no
                // more-games entries, it is parsed again on every call.
                if (preloadedMoreGamesAdList == null || preloadedMoreGamesAdList.Count <= 0)
                {
                    LoadPreloadedAd();
                }
                DebugLog("Preload MoreGames Ad.");
                return preloadedMoreGamesAdList;
            }
        }

        public static List<HouseAdData> GetFeaturedAd()
        {
            if (_isReady)
            {
                DebugLog("Remote Featured Ad.");
                return downloadedFeaturedAdList;
            }
            {
                if(preloadFeaturedAdList == null || preloadFeaturedAdList.Count <=0)
                {
                   LoadPreloadedAd();
                }
                DebugLog("Preload Featured Ad.");
                return preloadFeaturedAdList;
            }
        }

        static void InternalInitialize()
        {
            // With an empty build id no request is made, so isReady stays false and only preloaded
            // ads are served.
            if (!string.IsNullOrEmpty(settings.buildId))
            {
                HouseAdJson.FetchRemoteJson(mono, settings.GetJsonRequestUrl() + settings.buildId, FetchRemoteJsonCallback);
            }
            else
            {
                DebugLog("BuildId can not be empty.");
            }
        }

        static void FetchRemoteJsonCallback(bool success, string json)
        {
            DebugLog("Json fetched success : " + success);
            // A failed fetch leaves isReady false, so the preloaded lists stay in use.
            if (success)
            {
                allDownloadedGamesAdList = HouseAdJson.Parse(json, out featuredAdfrequency);
                HouseAdDownloader.RemoteDownload(mono, allDownloadedGamesAdList, downloadedMoreGamesAdList, downloadedFeaturedAdList, RemoteDownloadCallback);
            }
        }

        static void RemoteDownloadCallback(bool success)
        {
            // The downloaded list is sorted even when the download reported failure.
            if (settings.GetMoreGameSortOrder() == HouseAdSettings.SortOrder.ASC)
            {
                SortByIncreasingOrder(downloadedMoreGamesAdList);
            }
            else if (settings.GetMoreGameSortOrder() == HouseAdSettings.SortOrder.DESC)
            {
                SortByDecreasingOrder(downloadedMoreGamesAdList);
            }

            // Set after sorting, so a caller that sees isReady never gets the unsorted list.
            _isReady = success;
            if(featuredAdfrequency != -1)
            {
                //Update featuredAd frequency from server
                settings.featuredAdSettings.frequency = featuredAdfrequency;
            }
            DebugLog("Remote load complete");
        }

        static void SortByIncreasingOrder(List<HouseAdData> adList)
        {
            {
                int size = adList.Count;
                HouseAdData temp;
                // Bubble sort with size - 1 full passes and a strict comparison, so entries with
                // equal moreOrder keep their order. For example, 3,1,2 becomes 1,3,2 and then
                // 1,2,3 in the first pass. Lists of zero or one entry skip the loops.
                for (int i = 0; i <= size - 2; i++)
                {
                    for (int j = 0; j <= size - 2; j++)
                    {
                        if (adList[j].moreOrder > adList[j + 1].moreOrder)
                        {
                            temp = adList[j + 1];
                            adList[j + 1] = adList[j];
                            adList[j] = temp;
                        }
                    }
                }
            }
        }

        static void SortByDecreasingOrder(List<HouseAdData> adList)
        {
            {
                int size = adList.Count;
                HouseAdData temp;
                for (int i = 0; i <= size - 2; i++)
                {
                    for (int j = 0; j <= size - 2; j++)
                    {
                        // Same passes as the ascending sort with the comparison reversed, so the
                        // largest moreOrder ends up first.
                        if (adList[j].moreOrder < adList[j + 1].moreOrder)
                        {
                            temp = adList[j + 1];
                            adList[j + 1] = adList[j];
                            adList[j] = temp;
                        }
                    }
                }
            }
        }

        static void LoadPreloadedAd()
        {
            string json = HouseAdJson.FetchPreloadJson();
            // The preload data's featured frequency is read and then ignored.
            int preloadedFeaturedAdFrequency;
            allPreloadedGamesAdList = HouseAdJson.Parse(json, out preloadedFeaturedAdFrequency);
            HouseAdDownloader.LoadPreloadedAd(allPreloadedGamesAdList, preloadedMoreGamesAdList, preloadFeaturedAdList);


            if (settings.GetMoreGameSortOrder() == HouseAdSettings.SortOrder.ASC)
            {
                SortByIncreasingOrder(preloadedMoreGamesAdList);
            }
            else if (settings.GetMoreGameSortOrder() == HouseAdSettings.SortOrder.DESC)
            {
                SortByDecreasingOrder(preloadedMoreGamesAdList);
            }
        }

        public static void DebugLog(string text)
        {
            // Logs nothing before Initialize has loaded the settings.
            if (settings != null && settings.debug)
            {
                Debug.Log("HouseAd: " + text);
            }
        }
    }
}
