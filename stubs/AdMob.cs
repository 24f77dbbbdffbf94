// Stand-in for the AdMob plug-in: an ad service, not rebuilt. It shows no ads; each call is logged.
using AdmobAdLib;

namespace AdmobAdLib
{
    /// <summary>Writes the game's calls to the ad plug-in to the log.</summary>
    public static class AdmobCalls
    {
        public static void Log(string call) => UnityEngine.Debug.Log("AdMob " + call);
    }
}

public class AdmobAd
{
    public enum BannerAdType
    {
        SmartBanner
    }

    public enum AdLayout
    {
        Bottom
    }
}

public class AdMob_Manager
{
    public static readonly AdMob_Manager Instance = new AdMob_Manager();

    public void loadBanner(AdmobAd.BannerAdType type, AdmobAd.AdLayout layout, bool value) => AdmobCalls.Log($"loadBanner {type} {layout} {value}");
    public void showInterstitial(bool value) => AdmobCalls.Log($"showInterstitial {value}");
    public void hideBanner(bool value) => AdmobCalls.Log($"hideBanner {value}");
    public void showBanner(bool value, bool other) => AdmobCalls.Log($"showBanner {value} {other}");
}
