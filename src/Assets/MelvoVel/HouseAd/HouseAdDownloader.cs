/*
 * Loads the images for a list of house ads and sorts each ad into a "more games" list and a
 * featured list. RemoteDownload first resolves the shared settings and the persistent path and
 * makes sure the image folder exists. It then starts a coroutine that handles one ad per loop
 * step: ads reporting isUpdated have their images fetched over the network and written to disc as
 * PNGs, and the rest are read back from those files. LoadPreloadedAd does the same sorting
 * synchronously from images bundled under Resources. Both paths end by storing, in the featured
 * settings, the sum of featurePriority over the featured ads that got a texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace MelvoVel.HouseAd
{
	public sealed class HouseAdDownloader
	{
		/// <summary>
		/// Folder under the persistent data path where each ad's images are saved as
		/// "&lt;buildId&gt;.png" and "&lt;buildId&gt;_featured.png".
		/// </summary>
		private const string imagePath = "/Pelravel/HouseAd/HouseAd/DownloadedImages/";
		private static string persistentPath;
		private static HouseAdSettings settings;

		private HouseAdDownloader() { }

		/// <summary>
		/// One builder is reused for every path, and its Length is reset to zero before each use so
		/// leftover text never leaks into the next path.
		/// </summary>
		private static StringBuilder stringBuilder = new StringBuilder();

		/// <summary>
		/// Entry point for a remote refresh; mono only hosts the coroutine, and callback receives
		/// true once every ad has been processed, even if some images failed to load.
		/// </summary>
		public static void RemoteDownload(MonoBehaviour mono, List<HouseAdData> allDownloadedHouseAdList, List<HouseAdData> downloadedMoreGamesAdList, List<HouseAdData> downloadedFeaturedAdList, Action<bool> callback)
		{
			if (settings == null)
			{
				settings = HouseAdSettings.GetInstance();
			}
			
			persistentPath = GetPersistentPath();
			
			stringBuilder.Length = 0;
			stringBuilder.Append(GetPersistentPath()).Append(imagePath);
			GetOrCreateDirectory(stringBuilder.ToString());

			mono.StartCoroutine(RemoteDownloadEnumerator(allDownloadedHouseAdList, downloadedMoreGamesAdList, downloadedFeaturedAdList, callback));
		}

		/// <summary>
		/// The three list arguments are filled in place: an ad goes into the more list or the
		/// featured list only if the matching texture was obtained.
		/// </summary>
		private static IEnumerator RemoteDownloadEnumerator(List<HouseAdData> allDownloadedHouseAdList, List<HouseAdData> downloadedMoreGamesAdList, List<HouseAdData> downloadedFeaturedAdList, Action<bool> callback)
		{
			int totalFeaturedAdPriority = 0;
			int totalAdCount = allDownloadedHouseAdList.Count;

			for (int i = 0; i < totalAdCount; i++)
			{
				bool moreImageDownloaded = false;
				bool featuredImageDownloaded = false;

				// Updated ads are downloaded; the others are expected to already have their PNGs
				// on disc from an earlier download.
				if (allDownloadedHouseAdList[i].isUpdated())
				{
					//Download more image
					if (settings.GetApiVersion() == HouseAdSettings.ApiVersion.v1 || allDownloadedHouseAdList[i].moreOrder > 0)
					{
						// Reached for every ad under v1, but otherwise only for ads with a
						// positive moreOrder.
						stringBuilder.Length = 0;
						stringBuilder.Append(persistentPath).Append(imagePath).Append(allDownloadedHouseAdList[i].buildId).Append(".png");

						// Yielding the nested coroutine makes this loop wait until the download
						// and its callback have finished, so the lambda still sees the current i
						// and the flags are set before they are tested below.
						yield return LoadTextureFromRemote(allDownloadedHouseAdList[i].moreImageDownloadLink, stringBuilder.ToString(), (Texture2D texture) =>
						{
							if (texture != null)
							{
								allDownloadedHouseAdList[i].moreTexture = texture;
								downloadedMoreGamesAdList.Add(allDownloadedHouseAdList[i]);
								moreImageDownloaded = true;
								allDownloadedHouseAdList[i].SetUpdatedEpoch();
							}
						});
					}
					//Download featured image
					if (settings.GetApiVersion() == HouseAdSettings.ApiVersion.v1 && allDownloadedHouseAdList[i].isFeatured || allDownloadedHouseAdList[i].featurePriority > 0)
					{
						// The condition above groups as (v1 and isFeatured) or featurePriority
						// above zero, so any ad with a positive featurePriority gets a featured
						// image whatever the API version.
						stringBuilder.Length = 0;
						stringBuilder.Append(persistentPath).Append(imagePath).Append(allDownloadedHouseAdList[i].buildId).Append("_featured.png");
						yield return LoadTextureFromRemote(allDownloadedHouseAdList[i].featuredImageDownloadLink, stringBuilder.ToString(), (Texture2D texture) =>
						{
							if (texture != null)
							{
								allDownloadedHouseAdList[i].featuredTexture = texture;
								downloadedFeaturedAdList.Add(allDownloadedHouseAdList[i]);
								featuredImageDownloaded = true;
								// Priorities are summed only for ads whose featured texture
								// arrived; e.g. priorities 3 and 5 with the second download
								// failing give a total of 3.
								totalFeaturedAdPriority += allDownloadedHouseAdList[i].featurePriority;
							}
						});
					}
					//Update local updated epoch
					if (moreImageDownloaded && featuredImageDownloaded)
					{
						// The stored epoch for this build id is only written when both downloads
						// succeed, so an ad that needs just one of the two images never reaches
						// this write.
						PlayerPrefs.SetInt(allDownloadedHouseAdList[i].buildId, allDownloadedHouseAdList[i].updatedEpoch);
					}
				}
				else
				{
					//Load more image from disc
					if (settings.GetApiVersion() == HouseAdSettings.ApiVersion.v1 || allDownloadedHouseAdList[i].moreOrder > 0)
					{
						stringBuilder.Length = 0;
						stringBuilder.Append(persistentPath).Append(imagePath).Append(allDownloadedHouseAdList[i].buildId).Append(".png");
						string moreImagePath = stringBuilder.ToString();

						Texture2D texture = LoadTextureFromDisc(moreImagePath);
						if (texture != null)
						{
							allDownloadedHouseAdList[i].moreTexture = texture;
							downloadedMoreGamesAdList.Add(allDownloadedHouseAdList[i]);
						}
					}
					// Yielding between disc reads spreads the file loading over several frames.
					yield return null;

					//Load featured image from disc
					if (settings.GetApiVersion() == HouseAdSettings.ApiVersion.v1 && allDownloadedHouseAdList[i].isFeatured || allDownloadedHouseAdList[i].featurePriority > 0)
					{
						stringBuilder.Length = 0;
						stringBuilder.Append(persistentPath).Append(imagePath).Append(allDownloadedHouseAdList[i].buildId).Append("_featured.png");
						string featuredImagePath = stringBuilder.ToString();

						Texture2D texture = LoadTextureFromDisc(featuredImagePath);

						if (texture != null)
						{
							allDownloadedHouseAdList[i].featuredTexture = texture;
							downloadedFeaturedAdList.Add(allDownloadedHouseAdList[i]);
							totalFeaturedAdPriority += allDownloadedHouseAdList[i].featurePriority;
						}
					}
					yield return null;
				}
				yield return null;
			}
			// Runs after the last ad, so the total covers featured ads from both the download
			// branch and the disc branch.
			settings.featuredAdSettings.SetTotalPriority(totalFeaturedAdPriority);
			callback(true);
		}

		/// <summary>
		/// Synchronous counterpart for images shipped under Resources; it also overwrites the
		/// featured total, so whichever loader runs last decides that value.
		/// </summary>
		public static void LoadPreloadedAd(List<HouseAdData> allPreloadedGamesAdList, List<HouseAdData> preloadMoreGamesAdList, List<HouseAdData> preloadFeaturedAdList)
		{
			if (settings == null)
			{
				settings = HouseAdSettings.GetInstance();
			}

			persistentPath = GetPersistentPath();

			int totalFeaturedAdPriority = 0;
			int totalAdCount = allPreloadedGamesAdList.Count;

			for (int i = 0; i < totalAdCount; i++)
			{
				//Load preloaded more image
				if (settings.GetApiVersion() == HouseAdSettings.ApiVersion.v1 || allPreloadedGamesAdList[i].moreOrder > 0)
				{
					stringBuilder.Length = 0;
					// Resources paths carry no extension, so the ad's buildId is the asset name
					// inside the PreloadedHouseAd folder.
					stringBuilder.Append("PreloadedHouseAd/").Append(allPreloadedGamesAdList[i].buildId);
					string path = stringBuilder.ToString();

					// When no asset exists at that path the texture is null and the ad is left out
					// of the more list.
					Texture2D texture = (Texture2D)Resources.Load(path);
					if (texture != null)
					{
						allPreloadedGamesAdList[i].moreTexture = texture;
						preloadMoreGamesAdList.Add(allPreloadedGamesAdList[i]);
					}
				}
				//Load preloaded featured image
				if (settings.GetApiVersion() == HouseAdSettings.ApiVersion.v1 && allPreloadedGamesAdList[i].isFeatured || allPreloadedGamesAdList[i].featurePriority > 0)
				{
					stringBuilder.Length = 0;
					stringBuilder.Append("PreloadedFeaturedAd/").Append(allPreloadedGamesAdList[i].buildId);
					string path = stringBuilder.ToString();

					Texture2D texture = (Texture2D)Resources.Load(path);
					if (texture != null)
					{
						allPreloadedGamesAdList[i].featuredTexture = texture;
						preloadFeaturedAdList.Add(allPreloadedGamesAdList[i]);
						totalFeaturedAdPriority += allPreloadedGamesAdList[i].featurePriority;
					}
				}
			}
			settings.featuredAdSettings.SetTotalPriority(totalFeaturedAdPriority);
		}

		/// <summary>
		/// Fetches one image: on a request error the callback gets null and nothing is written;
		/// otherwise the texture is re-encoded as PNG at savePath before the callback sees it.
		/// </summary>
		private static IEnumerator LoadTextureFromRemote(string downloadPath, string savePath, Action<Texture2D> callback)
		{
			WWW www = new WWW(downloadPath);
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				HouseAd.DebugLog("ERROR(LoadTextureFromRemote) - " + www.error);
				callback(null);
			}
			else
			{
				Texture2D texture = www.texture;
				Save(savePath, texture);
				callback(texture);
			}

			www.Dispose();
		}

		/// <summary>
		/// Returns null when the file is absent; otherwise LoadImage resizes the 1x1 placeholder to
		/// the decoded image, and Clamp stops edge pixels from wrapping around when the texture is
		/// drawn.
		/// </summary>
		private static Texture2D LoadTextureFromDisc(string path)
		{
			if (File.Exists(path))
			{
				byte[] bytes = File.ReadAllBytes(path);

				Texture2D texture = new Texture2D(1, 1);
				texture.LoadImage(bytes);
				texture.wrapMode = TextureWrapMode.Clamp;

				return texture;
			}

			HouseAd.DebugLog("Disc file not found");
			return null;
		}

		public static string GetPersistentPath()
		{
			return Application.persistentDataPath;
		}

		/// <summary>
		/// Any file already at path is overwritten.
		/// </summary>
		private static void Save(string path, Texture2D texture)
		{
			byte[] bytes = texture.EncodeToPNG();
			File.WriteAllBytes(path, bytes);
		}

		public static void GetOrCreateDirectory(string path)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
		}
	}
}
