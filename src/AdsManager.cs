using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Stand-in for an ad network, of which the project has none: a shown ad is a log line and counts
/// as watched. No ad loads offline. Once No Ads is bought, no interstitial is available; rewarded
/// videos still are.
/// </summary>
public class AdsManager : Singleton<AdsManager>
{
    public enum AdType { INTERSTATIAL, REWARDED_VIDEO }

    public bool IsAdAvailable(AdType type)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return type == AdType.REWARDED_VIDEO || !DataCentre.NoAds;
    }

    public void ShowAd(AdType type, UnityAction<bool> callback)
    {
        Debug.Log("Ad shown: " + type);
        callback(true);
    }
}
