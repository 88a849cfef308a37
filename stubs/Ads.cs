// Stand-ins for the ad services (AdMob, AdColony, IAS): no ad network is reachable here, so each
// prints what it is asked to do.
using System;

public class AdmobManager
{
    public static AdmobManager instance = new AdmobManager();

    public void RequestBanner()
    {
        Console.WriteLine("AdmobManager: banner requested");
    }

    public void ShowBannerAd()
    {
        Console.WriteLine("AdmobManager: banner shown");
    }

    public void RequestInterstitial(bool value)
    {
        Console.WriteLine("AdmobManager: interstitial requested");
    }

    public void ShowInterstitial()
    {
        Console.WriteLine("AdmobManager: interstitial shown");
    }
}

public class IAS_Manager
{
    public static IAS_Manager Instance = new IAS_Manager();

    public void ResetMainBanners()
    {
        Console.WriteLine("IAS_Manager: main banners reset");
    }
}

/// <summary>
/// A video is available unless videoAvailable is switched off; a shown video finishes at once and
/// tells OnVideoFinished, the callback the game registers.
/// </summary>
public class AdColony
{
    public static bool videoAvailable = true;
    public static Action<bool> OnVideoFinished;

    public static bool IsVideoAvailable(string zoneId)
    {
        return videoAvailable;
    }

    public static void ShowVideoAd(string zoneId)
    {
        Console.WriteLine("AdColony: video shown for zone " + zoneId);
        OnVideoFinished?.Invoke(true);
    }
}
