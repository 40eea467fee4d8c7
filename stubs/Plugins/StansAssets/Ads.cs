// Stand-in for Stan's Assets ads (GoogleMobileAdSettings, UM_AdManager, GADBannerSize): keeps banner/interstitial state and prints each call.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER }

public class GoogleMobileAdSettings
{
    public static readonly GoogleMobileAdSettings Instance = new GoogleMobileAdSettings();
    public string Android_InterstisialsUnitId = "";
    public string Android_BannersUnitId = "";
    public List<string> DefaultKeywords = new List<string>();
}

public static class UM_AdManager
{
    static bool initialized, interstitialLoaded;
    static int lastBannerId;
    static readonly Dictionary<int, bool> bannerVisible = new Dictionary<int, bool>();

    public static void Init()
    {
        initialized = true;
        GoogleMobileAdSettings s = GoogleMobileAdSettings.Instance;
        Console.WriteLine("[Ads] Init banners=" + s.Android_BannersUnitId + " interstitials=" + s.Android_InterstisialsUnitId + " keywords=" + string.Join(",", s.DefaultKeywords));
    }

    public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        int id = ++lastBannerId;
        bannerVisible[id] = true;
        Console.WriteLine("[Ads] CreateAdBanner #" + id + " " + anchor + " " + size + (initialized ? "" : " (not initialised)"));
        return id;
    }

    public static void ShowBanner(int id) { SetBanner(id, true, "ShowBanner"); }
    public static void HideBanner(int id) { SetBanner(id, false, "HideBanner"); }

    public static void RefreshBanner(int id)
    {
        Console.WriteLine("[Ads] RefreshBanner #" + id + (bannerVisible.ContainsKey(id) ? "" : " (no such banner)"));
    }

    static void SetBanner(int id, bool visible, string call)
    {
        bool known = bannerVisible.ContainsKey(id);
        if (known) bannerVisible[id] = visible;
        Console.WriteLine("[Ads] " + call + " #" + id + (known ? "" : " (no such banner)"));
    }

    public static void LoadInterstitialAd()
    {
        interstitialLoaded = true;
        Console.WriteLine("[Ads] LoadInterstitialAd" + (initialized ? "" : " (not initialised)"));
    }

    public static void ShowInterstitialAd()
    {
        // The interstitial is only logged and marked as used; unlike the plug-in, which puts a
        // full-screen ad on the device, nothing is shown here.
        Console.WriteLine("[Ads] ShowInterstitialAd" + (interstitialLoaded ? "" : " (none loaded)"));
        interstitialLoaded = false;
    }
}
