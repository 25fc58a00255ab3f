/*
 * Holds the inspector references a native ad view needs: holders for the AdMob ad, the
 * cross-promotion ad and a loading state, plus the title, call-to-action, icon, cover list and
 * ad-choice objects, a placement ID and dual-ad settings. The only behavior is OpenDualAd, which
 * passes dualAdUrl to the system URL handler.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections.Generic;

public class NativeAdBase : MonoBehaviour
{
    [Header("Admob Native Ad Holder")]
    public GameObject admobNativeAdHolder;

    [Header("CrossPromo Native Ad Holder")]
    public GameObject crossPromoNativeAdHolder;


    [Header("Admob Native Ad Holder")]
    public GameObject loadingHolder;

    [Space]
    [Header("Title Text:")]
    [Tooltip("GameObject koji predstavlja naslov reklame i na sebi ima componentu Text i BoxCollider")]
    public GameObject titleText;

    [Header("CallToAction Text:")]
    [Tooltip("GameObject koji predstavlja callToAction text reklame i na sebi ima componentu Text i BoxCollider")]
    public GameObject callToActionText;

    [Header("Icon:")]
    [Tooltip("GameObject koji predstavlja ikonu reklame i na sebi ima componentu RawImage i BoxCollider")]
    public GameObject icon;

    [Header("Cover:")]
    [Tooltip("Flag koji obelezava da li postoji ili ne objekat koji predstavlja cover image reklame")]
    public bool hasCoverPhoto;
    [Tooltip("GameObject koji predstavlja cover reklame i na sebi ima componentu RawImage i BoxCollider")]
    public List<GameObject> cover;

    [Space]
    [Tooltip("GameObject koji predstavlja cover reklame i na sebi ima componentu RawImage i BoxCollider")]
    public GameObject adChoice;

    [Space]
    [Tooltip("Url za dual ad")]
    public string dualAdUrl;

    [Space]
    [Header("Placement ID:")]
    public string placementID = "ca-app-pub-3940256099942544/2247696110";

    [Space]
    [Header("Dual Ad")]
    public bool hasDualAd = true;

    /// <summary>
    /// Passes dualAdUrl to Application.OpenURL as is, with no check.
    /// </summary>
    public void OpenDualAd()
    {
        Application.OpenURL(dualAdUrl);
    }
}
