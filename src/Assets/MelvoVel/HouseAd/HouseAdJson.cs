/*
 * Gets the house ad JSON either over the network or from the copy bundled in Resources, and turns
 * it into HouseAdData objects; Parse reads the document by position, not by key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace MelvoVel.HouseAd 
{
	public class HouseAdJson
	{
		public HouseAdJson()
		{
		}

		public static void FetchRemoteJson(MonoBehaviour mono, string jsonUrl, Action<bool, string> callback)
		{
			mono.StartCoroutine(FetchRemoteJsonEnumerator(jsonUrl, callback));
		}

		/// <summary>
		/// The callback gets (true, body) on success and (false, null) on any request error.
		/// </summary>
		private static IEnumerator FetchRemoteJsonEnumerator(string jsonUrl, Action<bool, string> callback)
		{

			WWW www = new WWW(jsonUrl);
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				
				callback(true, www.text);
			}
			else
			{
				
				callback(false, null);
			}
		}

		public static string FetchPreloadJson()
		{
			TextAsset preloadJson = (TextAsset)Resources.Load("PreloadedJson/housead");
			if (preloadJson == null)
			{
				HouseAd.DebugLog("Preload json not found");
				return null;
			}
			return preloadJson.text;
		}

		/// <summary>
		/// Expects index 0 to be a success flag and index 1 an array of ads, each an array whose
		/// slots 0–6 hold id, store urls, image links, featured flag and epoch; under v2 slots 7
		/// and 8 add moreOrder and featurePriority, and top-level index 2 is the frequency. Returns
		/// null when the flag is false, and featuredAdFrequency stays -1 unless v2.
		/// </summary>
		public static List<HouseAdData> Parse(string json, out int featuredAdFrequency)
		{
			featuredAdFrequency = -1;
			SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(json);

			bool success = node[0].AsBool;
			if (success)
			{
				List<HouseAdData> houseAdDatas = new List<HouseAdData>();

				int adNodeCount = node[1].Count;
				for (int i = 0; i < adNodeCount; i++)
				{
					HouseAdData data = new HouseAdData();

					data.buildId = node[1][i][0];
					data.iOSUrl = node[1][i][1];
					data.androidUrl = node[1][i][2];
					data.moreImageDownloadLink = node[1][i][3];
					data.featuredImageDownloadLink = node[1][i][4];
					data.isFeatured = node[1][i][5].AsBool;
					data.updatedEpoch = node[1][i][6].AsInt;

					//Extract extra data in v2
					if (HouseAdSettings.GetInstance().GetApiVersion() == HouseAdSettings.ApiVersion.v2)
					{
						data.moreOrder = node[1][i][7].AsInt;
						data.featurePriority = node[1][i][8].AsInt;
					}

					houseAdDatas.Add(data);
				}

				//Load featured ads frequency
				if (HouseAdSettings.GetInstance().GetApiVersion() == HouseAdSettings.ApiVersion.v2)
				{
					featuredAdFrequency = node[2].AsInt;
				}

				return houseAdDatas;
			}
			return null;
		}
	}
}
