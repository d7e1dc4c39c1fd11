// Stand-in for the ad service's SDK (not the SDK): there is no ad network here, so each call
// prints what was asked.
using UnityEngine;

public static class ConsoliGSSUtills
{
    public static void showAd(int placement)
    {
        Debug.Log("Ads: showAd " + placement);
    }

    public static void logScreen(string screen)
    {
        Debug.Log("Ads: logScreen " + screen);
    }

    public static void hideBanner()
    {
        Debug.Log("Ads: hideBanner");
    }
}

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    // The app's store page, built from its identifier.
    public string RateUsURL()
    {
        return "https://play.google.com/store/apps/details?id=" + Application.identifier;
    }
}
