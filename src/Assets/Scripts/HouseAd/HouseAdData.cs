using UnityEngine;

public class HouseAdData
{
    public string buildId;

    public string iOSUrl;
    public string androidUrl;

    public string moreImageDownloadLink;
    public string featuredImageDownloadLink;

    public int featurePriority;

    public int moreOrder;

    public bool isFeatured;

    public int updatedEpoch;

    public Texture2D moreTexture;
    public Texture2D featuredTexture;

    public string GetPlatformBasedUrl()
    {
        #if UNITY_IPHONE
        return iOSUrl;
        #else
        return androidUrl;
        #endif
    }

    public bool isUpdated()
    {
        return updatedEpoch > PlayerPrefs.GetInt(buildId);
    }

    public void SetUpdatedEpoch(int epoch)
    {
        PlayerPrefs.SetInt(buildId, epoch);
    }

    public void SetUpdatedEpoch()
    {
        PlayerPrefs.SetInt(buildId, updatedEpoch);
    }
}
