using UnityEngine.Advertisements;

/// <summary>
/// The interstitial shown between a won level and the map.
/// </summary>
public class CustomAdsManager : Singleton<CustomAdsManager>
{
    public void ShowInterstitial()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }
}
