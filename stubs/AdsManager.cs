// Stand-in for the ads manager of the ad plug-in (see README.md): no ad network is reached; each call logs what a real ad would do.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static bool unlockingInProgress;
    public static GameObject itemToUnlock;

    public string privacyPolicyLink = "https://example.com/privacy-policy";
    public bool bannerVisible;

    private static AdsManager instance;

    /// <summary>Always there: made on first use and kept across scenes.</summary>
    public static AdsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("AdsManager").AddComponent<AdsManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void Initialize()
    {
        Debug.Log("Ads: initialized");
    }

    public void RefreshUIBannerHeight()
    {
        Debug.Log("Ads: banner height refreshed");
    }

    public void HideBanner(bool hide)
    {
        ShowBanner(!hide);
    }

    public void ShowBanner(bool show)
    {
        bannerVisible = show;
        Debug.Log("Ads: banner " + (bannerVisible ? "shown" : "hidden"));
    }

    public void ShowInterstitial()
    {
        Debug.Log("Ads: interstitial shown");
    }

    /// <summary>A video is always available, so the scene's video dialog opens.</summary>
    public bool IsVideoRewardAvailable()
    {
        GameObject canvas = GameObject.Find("Canvas");
        canvas.GetComponent<MenuManager>().ShowPopUpMenu(canvas.transform.Find("PopUps/PopUpDialogVideo").gameObject);
        return true;
    }

    /// <summary>The video counts as watched.</summary>
    public void ShowVideoReward()
    {
        Debug.Log("Ads: rewarded video watched");
        itemToUnlock.GetComponent<LockButton>().ItemUnlocked();
        itemToUnlock = null;
        unlockingInProgress = false;
    }
}
