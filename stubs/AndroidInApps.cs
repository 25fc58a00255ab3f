// Stand-in for the in-app billing plug-in (see README.md): no store is reached, so nothing is bought and no price is known.
using UnityEngine;

public class AndroidInApps
{
    public static string removeAdsPrice = string.Empty;
    public static string unlockAllPrice = string.Empty;
    public static string specialOfferPrice = string.Empty;

    private static AndroidInApps instance;

    public static AndroidInApps Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AndroidInApps();
            }
            return instance;
        }
    }

    public void BuyInApp(string sku)
    {
        Debug.Log("Billing: no store answered, " + sku + " is not bought");
    }
}
