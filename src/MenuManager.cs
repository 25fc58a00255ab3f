/*
 * Drives the per-scene UI. On start it adapts the layout for wide screens, wires pop-up buttons to
 * the ads manager, hides the objects in disabledObjects and, based on the loaded scene name, shows
 * the rate pop-up, ads or a character tutorial. Menus and pop-ups open by activating their
 * GameObject and setting IsOpen on their Menu component; pop-ups close by clearing IsOpen and are
 * deactivated 1.2 seconds later. Scene changes go through LoadSceneAndShowTransitionScreen, which
 * records the target in GlobalVariables.sceneToLoad, plays the transition animation and loads
 * TransitionScene, which then loads the target. Update maps the Cancel button to closing the
 * topmost open pop-up, returning to MainScene, or quitting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour
{
    public Menu currentMenu;
    /// <summary>
    /// Set by ShowPopUpMenu to the Menu component of the last pop-up it opened.
    /// </summary>
    private Menu currentPopUpMenu;
    /// <summary>
    /// Pop-ups deactivated in Start and scanned from the last index to the first by Update, so a
    /// later entry wins when several are open at a Cancel press.
    /// </summary>
    public GameObject[] disabledObjects;
    [Space(5)]
	public NativeAdStatic nativeAdHolder;
    [Space(5)]
	public Animator menuButtons;

    [Space(5)]
    public CharacterTutorial characterTutorial;

    private Animator loadingAnimator;
	private GameObject ratePopUp;
	private GameObject levelCompletedPopUp;
    /// <summary>
    /// Static, so it survives scene loads for the life of the process; it is incremented on each
    /// MainScene start, and ads run from the second visit on (count &gt;= 2).
    /// </summary>
    private static int mainSceneLoadCount = 0;
    private CrosspromotionMenuManager crosspromotionMenuManager;

    void Start ()
    {
        // Screens wider than 1.9:1 (e.g. 2160x1080 gives 2.0) get the UI buttons shrunk to 70% and
        // the native ad scaled to 80% and moved.
        if (Camera.main.aspect > 1.9f)
        {
            try
            {
                // transform.Find returns null when the holder is absent, and a foreach over null
                // throws, which the catch turns into a log message.
                foreach (Transform child in this.transform.Find("UIButtonsHolder"))
                {
                    child.localScale = new Vector3(0.7f, 0.7f, 1);
                }
            }
            catch (Exception e)
            {
                Debug.Log("There is no UIButtonsHolder on this scene " + e);
            }
            if (nativeAdHolder != null)
            {
                nativeAdHolder.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                nativeAdHolder.GetComponent<RectTransform>().anchoredPosition = new Vector3(230, 100);
            }
        }

        if (AdsManager.Instance != null)
            AdsManager.Instance.RefreshUIBannerHeight();

        // Cleared on every scene start so LoadSceneAndShowTransitionScreen accepts a new request
        // once the next scene is running.
        GlobalVariables.levelIsLoading = false;

        // One-time starting grant: the first start of either listed scene without the
        // CoinsRewarded key sets coins to 30 and saves the key, so later starts skip this.
        if (!PlayerPrefs.HasKey ("CoinsRewarded")) 
        {
            if (Application.loadedLevelName == "03_0_LevelHorseCare" || Application.loadedLevelName == "07_GardenDecoration")
            {
                GlobalVariables.coins = 30;
                PlayerPrefs.SetInt("CoinsRewarded", 30);
                PlayerPrefs.Save();
            }
        }

        Transform videoRewardPopUp = this.transform.Find("PopUps/PopUpDialogVideo");
        if (videoRewardPopUp != null)
        {
            // Runtime listeners are cleared before adding, so each Start leaves exactly one
            // handler from this script: No clears AdsManager.unlockingInProgress, Yes starts the
            // rewarded video.
            videoRewardPopUp.transform.Find ("AnimationHolder/Body/ButtonsHolder/ButtonNo").GetComponent<Button> ().onClick.RemoveAllListeners ();
            videoRewardPopUp.transform.Find ("AnimationHolder/Body/ButtonsHolder/ButtonNo").GetComponent<Button> ().onClick.AddListener (() => 
            {
                AdsManager.unlockingInProgress = false;
            });
            videoRewardPopUp.transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.RemoveAllListeners();
            videoRewardPopUp.transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(() =>
            {
                AdsManager.Instance.ShowVideoReward();
            });
        }

        // ShowHideLoading depends on this animator, and Start calls it below for scenes other than
        // MainScene, so this lookup must come first.
        loadingAnimator = GameObject.Find ("TransitionScreenHolder/AnimationHolder").GetComponent<Animator> ();

		if (GameObject.Find ("UIButtonsHolder/CoinsBg/AnimationHolder/CoinsTxt") != null) {
			GameObject.Find ("UIButtonsHolder/CoinsBg/AnimationHolder/CoinsTxt").GetComponent<Text> ().text = GlobalVariables.coins.ToString ();
		}

		levelCompletedPopUp = GameObject.Find ("PopUps/PopUpLevelCompleted");

        // MainScene-only wiring: the banner is hidden when the more-games button is pressed and
        // shown again when either cross-promotion exit button is pressed.
        if (Application.loadedLevelName == "MainScene")
        {
            crosspromotionMenuManager = GameObject.Find("CanvasPromotion").GetComponent<CrosspromotionMenuManager>();
            GameObject.Find ("ButtonScriptMoreGames").GetComponent<Button> ().onClick.AddListener (() => 
            {
                AdsManager.Instance.HideBanner(true);
            });
            crosspromotionMenuManager.exitOfferwall.onClick.AddListener(() =>
            {
                AdsManager.Instance.ShowBanner(true);
            });
            crosspromotionMenuManager.exitInterstitial.onClick.AddListener(() =>
            {
                AdsManager.Instance.ShowBanner(true);
            });
            
            ShopButtons();
            mainSceneLoadCount++;

            Debug.Log("Main scene load count: " + mainSceneLoadCount);

            if (SoundManager.Instance != null && !SoundManager.Instance.gameplayMusic.isPlaying)
                SoundManager.Instance.Play_GameplayMusic();

            // ratePopUp is only looked up here, so it stays null in every other scene.
            ratePopUp = GameObject.Find ("PopUps/PopUpRate");
        }
        else
        {
            ShowHideLoading(false);
        }

        // Each listed pop-up starts hidden; null slots are skipped.
        if (disabledObjects != null)
        {
            for (int i = 0; i < disabledObjects.Length; i++)
            {
                if (disabledObjects[i] != null)
                    disabledObjects[i].SetActive(false);
            }
        }

        if (Application.loadedLevelName  == "MainScene")
        {
            // A missing alreadyRated key counts as not rated (0).
            if (PlayerPrefs.HasKey("alreadyRated"))
            {
                Rate.alreadyRated = PlayerPrefs.GetInt("alreadyRated");
            }
            else
            {
                Rate.alreadyRated = 0;
            }

            if (Rate.alreadyRated == 0)
            {
                // SplashScene counts the starts; at 6 or more the count is zeroed and the rate
                // pop-up shown instead of the loading hide and ads.
                Rate.appStartedNumber = PlayerPrefs.GetInt("appStartedNumber");

                // E.g. a stored count of 6 is reset to 0 and saved before the pop-up opens, so the
                // pop-up returns only after the count builds up again.
                if (Rate.appStartedNumber >= 6)
                {
                    Rate.appStartedNumber = 0;
                    PlayerPrefs.SetInt("appStartedNumber", Rate.appStartedNumber);
                    PlayerPrefs.Save();
                    ShowPopUpMenu(ratePopUp);
                }
                else
                {
                    ShowHideLoading(false);

                    // On the first MainScene visit of the process (count 1), the second child of
                    // the native ad holder is hidden and the character tutorial shown after 0.5
                    // seconds; from the second visit, the banner call, the native cross-promo ad
                    // and the promotion interstitial run and the tutorial is hidden.
                    if (mainSceneLoadCount >= 2)
                    {
                        AdsManager.Instance.HideBanner(false);

                        if (nativeAdHolder != null)
                        {
                            nativeAdHolder.ShowCrosspromoNativeAd();
                        }

                        CrosspromotionInterstital.Instance.ShowPromotionInterstital();
                        characterTutorial.gameObject.SetActive(false);
                    }
                    else
                    {
                        nativeAdHolder.transform.GetChild(1).gameObject.SetActive(false);
                        characterTutorial.ShowCharacterTutorial(0.5f);
                    }
                }
            }
            else
            {
                // Already rated: the same visit-count split as above, without the rate check.
                ShowHideLoading(false);

                if (mainSceneLoadCount >= 2)
                {
                    AdsManager.Instance.HideBanner(false);

                    if(nativeAdHolder != null)
                    {
                        nativeAdHolder.ShowCrosspromoNativeAd();
                    }

                    CrosspromotionInterstital.Instance.ShowPromotionInterstital();
                    characterTutorial.gameObject.SetActive(false);
                }
                else
                {
                    nativeAdHolder.transform.GetChild(1).gameObject.SetActive(false);
                    characterTutorial.ShowCharacterTutorial(0.5f);
                }
            }
        }
        else if ( Application.loadedLevelName == "03_1_LevelDressUp")
        {
            // Dress-up scene: with ads removed, the category holder is moved to its local origin;
            // otherwise a native ad is requested.
            if (GlobalVariables.removeAdsOwned)
            {
                GameObject.Find("Canvas/Main/GameplayButtonsHolder/CategoryHolder").transform.localPosition = Vector2.zero;
            }
            else
            {
                if(nativeAdHolder != null)
                {
                    nativeAdHolder.RequestNativeAd();
                }
            }
        }
        else if (Application.loadedLevelName == "05_StandClassification")
        {
            // This scene delays the tutorial by 2 seconds; the other branches use 0.5 seconds.
            characterTutorial.ShowCharacterTutorial(2f);
        }
        else if (Application.loadedLevelName == "06_Fishing")
        {
            characterTutorial.ShowCharacterTutorial(0.5f);
        }else if(Application.loadedLevelName == "07_GardenDecoration")
        {
            // The garden tutorial appears only while gardenDecorationCounter is 0.
            if(GlobalVariables.gardenDecorationCounter == 0)
            {
                characterTutorial.ShowCharacterTutorial(0.5f);
            }
            else
            {
                characterTutorial.gameObject.SetActive(false);
            }
        }
        else
        {
            characterTutorial.ShowCharacterTutorial(0.5f);
        }
     }

    /// <summary>
    /// Back handling is a priority chain: open cross-promotion screens first, then the
    /// highest-index active disabledObjects entry, then scene navigation; each handled level
    /// returns, so one press triggers one action.
    /// </summary>
    void Update()
    {
        if(Input.GetButtonDown("Cancel"))
        {
            Debug.Log("Back pressed");

            if (crosspromotionMenuManager != null)
            {
                if (crosspromotionMenuManager.exitOfferwall.gameObject.activeInHierarchy)
                {
                    crosspromotionMenuManager.exitOfferwall.onClick.Invoke();
                    return;
                }else if(crosspromotionMenuManager.exitInterstitial.gameObject.activeInHierarchy)
                {
                    crosspromotionMenuManager.exitInterstitial.onClick.Invoke();
                    return;
                }
            }
			
            for(int i = disabledObjects.Length-1; i >= 0; i--)
            {
                if(disabledObjects[i].activeInHierarchy)
                {
                    // The button invoked depends on the pop-up's name: dialogs get No,
                    // PopUpMessage gets Ok, and others get ButtonExit if it has a Button; the
                    // return runs even when none matched, so the press is consumed either way.
                    if (disabledObjects[i].name.Contains("PopUpDialog"))
                    {
						disabledObjects [i].transform.Find ("AnimationHolder/Body/ButtonsHolder/ButtonNo").GetComponent<Button>().onClick.Invoke();
                    }
                    else if (disabledObjects[i].name == "PopUpMessage")
                    {
						disabledObjects [i].transform.Find ("AnimationHolder/Body/ButtonsHolder/ButtonOk").GetComponent<Button>().onClick.Invoke();
                    }
					else if (disabledObjects [i].transform.Find ("AnimationHolder/Body/ButtonExit") != null && disabledObjects [i].transform.Find ("AnimationHolder/Body/ButtonExit").GetComponent<Button> () != null) {
						disabledObjects [i].transform.Find ("AnimationHolder/Body/ButtonExit").GetComponent<Button>().onClick.Invoke();
					}

                    return;
                }
            }


            //Nista nije otvoren izadji na meniju ili iz aplikacije
            if(Application.loadedLevelName != "MainScene")
            {
                LoadSceneAndShowTransitionScreen("MainScene");
            }
            else
            {
                Application.Quit();
            }
        }
    }
    /// <summary>
    /// Null-tolerant helper for UI events; it activates the object only when it is inactive itself.
    /// </summary>
    public void EnableObject(GameObject gameObject)
    {
        if (gameObject != null)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Counterpart of EnableObject; deactivates only an object that is active itself.
    /// </summary>
    public void DisableObject(GameObject gameObject)
    {
        if (gameObject != null)
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads immediately, bypassing the transition screen and the levelIsLoading guard; an empty
    /// name is only logged, as is any exception from the load.
    /// </summary>
    public void LoadScene(string levelName)
    {
		if (levelName != string.Empty) {
            try
            {
                Debug.Log("Pokusava da ucita scenu: " + levelName);

                Application.LoadLevel (levelName);
            }
            catch (Exception e)
            {
                Debug.Log("Can't load scene: " + e.Message);
            }
		} else {
			Debug.Log ("Can't load scene: Level name to set");
		}
    }


	/// <summary>
	/// Same checks as LoadScene, but it starts an asynchronous load and discards the returned
	/// operation.
	/// </summary>
	public void LoadSceneAsync (string levelName) {
		if (levelName != string.Empty) {
            try
            {
                Application.LoadLevelAsync(levelName);
            }
            catch (Exception e)
            {
                Debug.Log("Can't load scene: " + e.Message);
            }
		} else {
			Debug.Log ("Can't load scene: Level name to set");
		}
	}

    /// <summary>
    /// Only one menu is tracked as open: the previous currentMenu gets IsOpen false (its GameObject
    /// stays active) before the new one is activated and becomes currentMenu. The object must carry
    /// a Menu component.
    /// </summary>
    public void ShowMenu(GameObject menu)
    {
        if (currentMenu != null)
        {
            currentMenu.IsOpen = false;
        }
        menu.gameObject.SetActive(true);
        currentMenu = menu.GetComponent<Menu>();
        currentMenu.IsOpen = true;
    }

    /// <summary>
    /// Unlike ClosePopUpMenu, this deactivates the object at once, with no delay after clearing
    /// IsOpen.
    /// </summary>
    public void CloseMenu(GameObject menu)
    {
        if (menu != null)
        {
            menu.GetComponent<Menu>().IsOpen = false;
            menu.SetActive(false);
        }
    }

    /// <summary>
    /// For the home and level-completed pop-ups, the NativeAdWithoutCover under child 1, then child
    /// 0, shows the cross-promo ad when ads are removed and requests a native ad otherwise.
    /// </summary>
    public void ShowPopUpMenu(GameObject menu)
    {
        menu.gameObject.SetActive(true);
        currentPopUpMenu = menu.GetComponent<Menu>();
        currentPopUpMenu.IsOpen = true;

        if (nativeAdHolder != null)
            nativeAdHolder.ShowCrosspromoNativeAd();

        if (menu.name == "PopUpDialogHome" || menu.name == "PopUpLevelCompleted")
        {
            if (GlobalVariables.removeAdsOwned)
            {
                menu.transform.GetChild(1).GetChild(0).Find("NativeAdWithoutCover").GetComponent<NativeAdStatic>().ShowCrosspromoNativeAd();
            }
            else
            {
                menu.transform.GetChild(1).GetChild(0).Find("NativeAdWithoutCover").GetComponent<NativeAdStatic>().RequestNativeAd();
            }
        }
    }

    /// <summary>
    /// The home and level-completed pop-ups switch their inner native ad to cross-promo before the
    /// delayed hide starts.
    /// </summary>
    public void ClosePopUpMenu(GameObject menu)
    {
        if (menu.name == "PopUpDialogHome" || menu.name == "PopUpLevelCompleted")
        {
            menu.transform.GetChild(1).GetChild(0).Find("NativeAdWithoutCover").GetComponent<NativeAdStatic>().ShowCrosspromoNativeAd();
        }

        StartCoroutine("HidePopUp", menu);
    }

    /// <summary>
    /// IsOpen is cleared first so the Menu can react while the object is still active; the
    /// GameObject is deactivated 1.2 seconds later.
    /// </summary>
    IEnumerator HidePopUp(GameObject menu)
    {
        menu.GetComponent<Menu>().IsOpen = false;

        yield return new WaitForSeconds(1.2f);

        menu.SetActive(false);
        
        foreach (GameObject current in disabledObjects)
        {
            if (current.gameObject.activeSelf)
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Only writes the message to the log.
    /// </summary>
    public void ShowMessage(string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Fills both texts of PopUpMessage under this transform, then opens it through ShowPopUpMenu,
    /// which also triggers the native cross-promo ad.
    /// </summary>
    public void ShowPopUpMessage(string messageTitleText,string messageText)
    {
        this.transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
        this.transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = messageText;

        this.ShowPopUpMenu(this.transform.Find("PopUps/PopUpMessage").gameObject);
    }

    /// <summary>
    /// Sets only the title and does not open the pop-up; ShowPopUpMessageCustomMessageText sets the
    /// body and opens it.
    /// </summary>
    public void ShowPopUpMessageTitleText(string messageTitleText)
    {
        this.transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
    }

    public void ShowPopUpMessageCustomMessageText( string messageText)
    {
        this.transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = messageText;

        this.ShowPopUpMenu(this.transform.Find("PopUps/PopUpMessage").gameObject);
    }

    /// <summary>
    /// Same as ShowPopUpMessage, but for PopUpDialog and its TextDialog field.
    /// </summary>
    public void ShowPopUpDialog(string dialogTitleText, string dialogMessageText)
    {
        this.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
        this.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ContentHolder/TextBG/TextDialog").GetComponent<Text>().text = dialogMessageText;

        this.ShowPopUpMenu(this.transform.Find("PopUps/PopUpDialog").gameObject);
    }

    /// <summary>
    /// Sets only the dialog title without opening it.
    /// </summary>
    public void ShowPopUpDialogTitleText(string dialogTitleText)
    {
        this.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
    }

    /// <summary>
    /// Sets the dialog body and opens PopUpDialog.
    /// </summary>
    public void ShowPopUpDialogCustomMessageText(string dialogMessageText)
    {
        this.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ContentHolder/TextBG/TextDialog").GetComponent<Text>().text = dialogMessageText;

        this.ShowPopUpMenu(this.transform.Find("PopUps/PopUpDialog").gameObject);
    }

    public void ButtonClickSound()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.Play_ButtonClick();
    }

    /// <summary>
    /// Toggles homeClickCount between 0 and 1, so an interstitial shows on every second call:
    /// starting from 0, the first call sets 1, and the second resets it to 0 and shows the ad.
    /// </summary>
    public void Action_HomeClick()
    {
        if (GlobalVariables.homeClickCount == 1)
        {
            GlobalVariables.homeClickCount = 0;
            AdsManager.Instance.ShowInterstitial();
        }
        else
        {
            GlobalVariables.homeClickCount = 1;
        }
     
    }

    /// <summary>
    /// Same every-second-call pattern as Action_HomeClick, with its own counter.
    /// </summary>
    public void Action_NextScene()
    {
        if (GlobalVariables.nextClickCount == 1)
        {
            GlobalVariables.nextClickCount = 0;
            AdsManager.Instance.ShowInterstitial();
        }
        else
        {
            GlobalVariables.nextClickCount = 1;
        }
    }

    /// <summary>
    /// sceneToLoad is written before the guard, so a call during a load replaces the target that
    /// TransitionScene reads, but a second coroutine starts only after levelIsLoading is cleared in
    /// the next scene's Start.
    /// </summary>
    public void LoadSceneAndShowTransitionScreen(string levelName)
    {
        GlobalVariables.sceneToLoad = levelName;

        if (GlobalVariables.levelIsLoading)
            return;

        GlobalVariables.levelIsLoading = true;

        StartCoroutine ("CLoadLevel");
    }

    /// <summary>
    /// Plays the show animation, waits 1.2 seconds, then loads TransitionScene, which loads the
    /// recorded target.
    /// </summary>
    IEnumerator CLoadLevel()
    {
        ShowHideLoading(true);

        yield return new WaitForSeconds(1.2f);

        Application.LoadLevel("TransitionScene");
    }

    /// <summary>
    /// Plays the animator states by name; loadingAnimator is assigned in Start, so calling this
    /// before Start has run fails.
    /// </summary>
    public void ShowHideLoading(bool show)
    {
        if (show == true) {
			loadingAnimator.Play ("TransitionShow");
		} else {
			loadingAnimator.Play ("TransitionHide");
		}
    }

    public void NavigationButton(string scene)
    {
        LoadSceneAndShowTransitionScreen(scene);
    }

    /// <summary>
    /// Flips the MenuOpen animator bool on each call.
    /// </summary>
    public void ToggleMenuButtons()
    {
        menuButtons.SetBool("MenuOpen", !menuButtons.GetBool("MenuOpen"));
    }

	/// <summary>
	/// The coins are added even when this scene has no level-completed pop-up; otherwise the pop-up
	/// shows the amount and opens.
	/// </summary>
	public void ShowLevelCompletedPopUp(int amount)
	{
		GlobalVariables.ChangeCoins(amount);

		if (levelCompletedPopUp != null)
		{
			levelCompletedPopUp.transform.Find ("AnimationHolder/Body/ContentCoins/CoinsEarned").GetComponent<Text> ().text = amount.ToString();
			
			ShowPopUpMenu(levelCompletedPopUp);
		}
	}

	public void BuyInApp(string sku)
	{
        AndroidInApps.Instance.BuyInApp(sku);    
    }

	/// <summary>
	/// Shop buttons are addressed by order under the ScrollView: child 0 is remove-ads, child 1 is
	/// unlock-all, and child 2 is the special offer, greyed out only when both others are owned. An
	/// owned item's Button is disabled and its Body tinted 50% grey; an unowned item shows its
	/// price string from AndroidInApps.
	/// </summary>
	public void ShopButtons()
	{
        Transform buttonsHolder = GameObject.Find("Canvas/PopUps").transform.Find("PopUpShop/AnimationHolder/Body/ContentHolder/ContentBg/ScrollView");

        if (GlobalVariables.removeAdsOwned)
        {
            buttonsHolder.GetChild(0).GetComponent<Button>().enabled = false;
            buttonsHolder.GetChild(0).Find("Body").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        else
        {
            buttonsHolder.GetChild(0).Find("Price").GetComponent<Text>().text = AndroidInApps.removeAdsPrice;
        }

        if (GlobalVariables.unlockAllOwned)
        {
            buttonsHolder.GetChild(1).GetComponent<Button>().enabled = false;
            buttonsHolder.GetChild(1).Find("Body").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
            
        }
        else
        {
            buttonsHolder.GetChild(1).Find("Price").GetComponent<Text>().text = AndroidInApps.unlockAllPrice;
        }

        if (GlobalVariables.removeAdsOwned && GlobalVariables.unlockAllOwned)
        {
            buttonsHolder.GetChild(2).GetComponent<Button>().enabled = false;
            buttonsHolder.GetChild(2).Find("Body").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        else
        {
            buttonsHolder.GetChild(2).Find("Price").GetComponent<Text>().text = AndroidInApps.specialOfferPrice;
        }
    }

    /// <summary>
    /// Opens the link stored on AdsManager with the system URL handler.
    /// </summary>
    public void OpenPrivacyPolicyURL()
    {
        Application.OpenURL(AdsManager.Instance.privacyPolicyLink);
    }
}
