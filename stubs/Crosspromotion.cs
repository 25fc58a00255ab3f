// Stand-in for the cross-promotion plug-in (see README.md): its screens' exit buttons, and an interstitial that only logs.
using UnityEngine;
using UnityEngine.UI;

public class CrosspromotionMenuManager : MonoBehaviour
{
    public Button exitOfferwall;
    public Button exitInterstitial;
}

public class CrosspromotionInterstital
{
    private static CrosspromotionInterstital instance;

    public static CrosspromotionInterstital Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CrosspromotionInterstital();
            }
            return instance;
        }
    }

    public void ShowPromotionInterstital()
    {
        Debug.Log("Cross-promotion: interstitial shown");
    }
}
