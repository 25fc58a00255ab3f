// Stand-in for the native ad plug-in's view (see README.md): no ad network is reached, so a requested ad never comes.
using UnityEngine;

public class NativeAdStatic : NativeAdBase
{
    public void ShowCrosspromoNativeAd()
    {
        if (crossPromoNativeAdHolder != null)
        {
            crossPromoNativeAdHolder.SetActive(true);
        }
        if (admobNativeAdHolder != null)
        {
            admobNativeAdHolder.SetActive(false);
        }
    }

    public void RequestNativeAd()
    {
        Debug.Log("Ads: native ad requested from " + placementID);
    }
}
