using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// State shared by every scene. Coins and the unlocked buttons are kept in PlayerPrefs, so they
/// survive a restart.
/// </summary>
public static class GlobalVariables
{
    public static int coins
    {
        get { return PlayerPrefs.GetInt("Coins"); }
        set
        {
            PlayerPrefs.SetInt("Coins", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Each unlocked LockButton adds its save string; LockButton saves the whole string.
    /// </summary>
    public static string unlockedButtons
    {
        get { return PlayerPrefs.GetString("UnlockedButtons"); }
        set { PlayerPrefs.SetString("UnlockedButtons", value); }
    }
    public static string unlockedButtonsForSession = string.Empty;

    // Only billing would set these.
    public static bool removeAdsOwned;
    public static bool unlockAllOwned;

    public static string sceneToLoad;
    public static bool levelIsLoading;
    public static int homeClickCount;
    public static int nextClickCount;

    public static int instantiatedHorseIndex;
    public static int currentReins;
    public static int currentSaddle;
    public static int currentTail;
    public static int currentSaddleBlanket;
    public static int currentMane;

    public static int gardenDecorationCounter;
    public static int fenceIndex;
    public static int mainDecoIndex;
    public static int chairIndex;
    public static int flower0Index;
    public static int flower1Index;
    public static int flower2Index;
    public static int flower3Index;
    public static int flower4Index;

    public static void ChangeCoins(int amount)
    {
        coins += amount;

        GameObject coinsText = GameObject.Find("Canvas/UIButtonsHolder/CoinsBg/AnimationHolder/CoinsTxt");
        if (coinsText != null)
        {
            coinsText.GetComponent<Text>().text = coins.ToString();
        }
    }
}
