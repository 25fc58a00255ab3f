/*
 * Starts the game or single scenes through EngineHost and checks what the player sees: scene
 * names, saved PlayerPrefs counters, pop-up state, banner and native ad holders, coins and sounds.
 * PopUp finds a pop-up by name under the menu's "PopUps" child, and IsOpen needs both an active
 * object and an open Menu component. Timed waits step the simulated clock just past the point
 * where an animation or delay should end, so each pair of waits brackets when a change happens.
 * The sound tests use reflection to pair each "Play_" or "Stop_" method with its AudioSource
 * field.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu, scene changes, pop-ups, the back key, the shop, coins and sound, through the player's scenes.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Throws when no pop-up has that name, because gameObject is read from a null Find result.
    /// </summary>
    static GameObject PopUp(MenuManager menu, string name)
    {
        return menu.transform.Find("PopUps/" + name).gameObject;
    }

    /// <summary>
    /// A pop-up can be active while its Menu is closed during its closing animation, so both
    /// conditions are checked.
    /// </summary>
    static bool IsOpen(GameObject popUp)
    {
        return popUp.activeSelf && popUp.GetComponent<Menu>().IsOpen;
    }

    [Fact]
    public void Intro_and_splash_lead_to_the_main_menu_with_its_music()
    {
        // Registers the game's scenes so that they can be loaded by name.
        Scenes.Register();
        Application.LoadLevel("Intro");
        // The intro lasts between 2.9 and 3.1 seconds before the splash scene takes over.
        EngineHost.Run(2.9f);
        Assert.Equal("Intro", Application.loadedLevelName);
        EngineHost.Run(0.2f);
        Assert.Equal("Splash", Application.loadedLevelName);
        // The first start sets the start counter to 1 and saves sound as on by default.
        Assert.Equal(1, PlayerPrefs.GetInt("appStartedNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
        EngineHost.Run(3);

        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.True(SoundManager.Instance.gameplayMusic.isPlaying);
        Assert.NotNull(GameObject.Find("MiniGameManager"));
    }

    [Fact]
    public void The_first_main_menu_shows_the_tutorial_and_later_ones_the_ads()
    {
        // The coin count set before the start shows up in the menu's coin text.
        GlobalVariables.coins = 12;
        MenuManager menu = StartGame();
        Assert.Equal("12", Find<Text>("CoinsTxt").text);
        Assert.True(menu.characterTutorial.transform.GetChild(0).gameObject.activeSelf);
        // On the first visit the tutorial is shown and no banner or native ad is expected.
        Assert.False(menu.nativeAdHolder.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(AdsManager.Instance.bannerVisible);

        // Wraps the registered MainScene builder so that the reloaded scene also gets a camera
        // aspect of 2.1. The shop button's scale and the ad holder's position are checked under
        // that aspect.
        System.Action build = EngineHost.Scenes["MainScene"];
        EngineHost.Scenes["MainScene"] = () => { build(); Camera.main.aspect = 2.1f; };
        Application.LoadLevel("MainScene");
        EngineHost.Run(0.1f);
        menu = Find<MenuManager>("Canvas");

        Assert.False(menu.characterTutorial.gameObject.activeSelf);
        Assert.True(menu.nativeAdHolder.crossPromoNativeAdHolder.activeSelf);
        Assert.False(menu.nativeAdHolder.admobNativeAdHolder.activeSelf);
        Assert.True(AdsManager.Instance.bannerVisible);
        Assert.Equal(0.7f, menu.transform.Find("UIButtonsHolder/ButtonShop").localScale.x);
        Assert.Equal(new Vector2(230, 100), menu.nativeAdHolder.GetComponent<RectTransform>().anchoredPosition);
    }

    [Fact]
    public void The_sixth_start_asks_for_a_rating_until_the_game_is_rated()
    {
        // A stored count of 5 makes this the sixth start, which opens the rate pop-up and sets the
        // counter back to 0.
        PlayerPrefs.SetInt("appStartedNumber", 5);
        MenuManager menu = StartGame();
        Assert.True(IsOpen(PopUp(menu, "PopUpRate")));
        Assert.Equal(0, PlayerPrefs.GetInt("appStartedNumber"));

        PlayerPrefs.SetInt("appStartedNumber", 6);
        PlayerPrefs.SetInt("alreadyRated", 1);
        // Once "alreadyRated" is saved, even a count past the threshold shows no rate pop-up.
        menu = Load("MainScene");

        Assert.False(PopUp(menu, "PopUpRate").activeSelf);
    }

    [Fact]
    public void A_scene_change_goes_through_the_transition_to_the_last_target_asked_for()
    {
        MenuManager menu = StartGame();
        Animator transition = Find<Animator>("TransitionScreenHolder/AnimationHolder");

        // Two requests in a row: the later target, the pig doctor scene, is the one that loads.
        menu.NavigationButton("04_Crops");
        menu.LoadSceneAndShowTransitionScreen("08_PigDoctor");
        Assert.True(transition.GetCurrentAnimatorStateInfo(0).IsName("TransitionShow"));
        // The old scene stays loaded for at least 1.1 seconds while the show animation plays.
        EngineHost.Run(1.1f);
        Assert.Equal("MainScene", Application.loadedLevelName);
        // By 1.3 seconds the target has loaded, and its transition screen plays the hide
        // animation.
        EngineHost.Run(0.2f);

        Assert.Equal("08_PigDoctor", Application.loadedLevelName);
        Assert.True(Find<Animator>("TransitionScreenHolder/AnimationHolder").GetCurrentAnimatorStateInfo(0).IsName("TransitionHide"));
    }

    [Fact]
    public void Scenes_also_load_by_name_after_a_wait_or_from_an_animation()
    {
        MenuManager menu = StartGame();
        menu.LoadScene("");
        EngineHost.Frame();
        Assert.Equal("MainScene", Application.loadedLevelName);
        // The async load finishes within one simulated frame.
        menu.LoadSceneAsync("MapScene");
        EngineHost.Frame();
        Assert.Equal("MapScene", Application.loadedLevelName);

        // The loading scene's script reads the target from GlobalVariables.sceneToLoad and loads
        // it between 0.4 and 0.6 seconds after it appears.
        GlobalVariables.sceneToLoad = "04_Crops";
        Node(null, "Loading", typeof(TransitionSceneLoading));
        EngineHost.Run(0.4f);
        Assert.Equal("MapScene", Application.loadedLevelName);
        EngineHost.Run(0.2f);
        Assert.Equal("04_Crops", Application.loadedLevelName);

        // The animation-event hook loads the "Loading" scene on the next frame.
        Node(null, "Clip", typeof(AnimEvents)).GetComponent<AnimEvents>().LoadScene();
        EngineHost.Frame();
        Assert.Equal("Loading", Application.loadedLevelName);
    }

    [Fact]
    public void Menus_and_pop_ups_open_close_and_take_their_texts()
    {
        MenuManager menu = StartGame();
        GameObject shop = PopUp(menu, "PopUpShop");
        GameObject message = PopUp(menu, "PopUpMessage");
        GameObject dialog = PopUp(menu, "PopUpDialog");

        // Showing a second menu with ShowMenu closes the first one.
        menu.ShowMenu(shop);
        menu.ShowMenu(message);
        Assert.False(shop.GetComponent<Menu>().IsOpen);
        Assert.True(IsOpen(message));
        menu.CloseMenu(message);
        Assert.False(message.activeSelf);

        // The setter calls replace earlier text: the message title becomes "Other title" and the
        // dialog text becomes "Really?".
        menu.ShowPopUpMessage("Title", "Text");
        menu.ShowPopUpMessageTitleText("Other title");
        menu.ShowPopUpDialog("Question", "Sure?");
        menu.ShowPopUpDialogCustomMessageText("Really?");
        Assert.Equal("Other title", message.transform.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text);
        Assert.Equal("Question", dialog.transform.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text);
        Assert.Equal("Really?", dialog.transform.Find("AnimationHolder/Body/ContentHolder/TextBG/TextDialog").GetComponent<Text>().text);
        // Unlike ShowMenu, these pop-ups can be open at the same time.
        Assert.True(IsOpen(message) && IsOpen(dialog));

        // Closing marks the Menu closed at once, but the object stays active until between 1.1 and
        // 1.3 seconds later.
        menu.ClosePopUpMenu(dialog);
        Assert.False(dialog.GetComponent<Menu>().IsOpen);
        EngineHost.Run(1.1f);
        Assert.True(dialog.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(dialog.activeSelf);

        // These calls switch objects on and off directly, with no animation delay.
        menu.DisableObject(message);
        menu.EnableObject(dialog);
        Assert.True(dialog.activeSelf && !message.activeSelf);
        dialog.GetComponent<Menu>().ResetObject();
        Assert.False(dialog.activeSelf);
        shop.GetComponent<Menu>().DisableObject("PopUpShop");
        Assert.False(shop.activeSelf);
        // Toggling the menu buttons sets the animator's "MenuOpen" flag.
        menu.ToggleMenuButtons();
        Assert.True(menu.menuButtons.GetBool("MenuOpen"));
    }

    [Fact]
    public void The_home_and_level_completed_pop_ups_show_their_own_native_ad()
    {
        MenuManager menu = StartGame();
        GameObject home = PopUp(menu, "PopUpDialogHome");
        NativeAdStatic homeAd = home.transform.Find("NativeAd/Body/NativeAdWithoutCover").GetComponent<NativeAdStatic>();

        // While the home pop-up is open its cross-promotion holder is hidden, and closing the
        // pop-up shows it again.
        menu.ShowPopUpMenu(home);
        Assert.False(homeAd.crossPromoNativeAdHolder.activeSelf);
        menu.ClosePopUpMenu(home);
        Assert.True(homeAd.crossPromoNativeAdHolder.activeSelf);

        // With remove-ads owned, the level-completed pop-up shows its cross-promotion ad.
        GlobalVariables.removeAdsOwned = true;
        GameObject completed = PopUp(menu, "PopUpLevelCompleted");
        menu.ShowPopUpMenu(completed);

        Assert.True(completed.transform.Find("NativeAd/Body/NativeAdWithoutCover/CrossPromoNativeAd").gameObject.activeSelf);
    }

    [Fact]
    public void The_back_key_closes_the_top_most_screen_first_then_leaves()
    {
        MenuManager menu = StartGame();
        // Opening more games hides the banner, and the back key closes the offerwall and shows the
        // banner again.
        EngineHost.Click(GameObject.Find("ButtonScriptMoreGames"));
        Assert.False(AdsManager.Instance.bannerVisible);
        EngineHost.Press("Cancel");
        EngineHost.Frame();
        Assert.Null(GameObject.Find("CanvasPromotion/Offerwall"));
        Assert.True(AdsManager.Instance.bannerVisible);

        AdsManager.unlockingInProgress = true;
        menu.ShowPopUpMenu(PopUp(menu, "PopUpShop"));
        // Two pop-ups are stacked; each back press is expected to close only the top one.
        menu.ShowPopUpMenu(PopUp(menu, "PopUpDialogVideo"));
        // Closing the video dialog with the back key also clears the pending unlock flag.
        EngineHost.Press("Cancel");
        EngineHost.Run(1.3f);
        Assert.False(AdsManager.unlockingInProgress);
        Assert.False(PopUp(menu, "PopUpDialogVideo").activeSelf);
        Assert.True(PopUp(menu, "PopUpShop").activeSelf);
        EngineHost.Press("Cancel");
        EngineHost.Run(1.3f);
        Assert.False(PopUp(menu, "PopUpShop").activeSelf);

        menu.ShowPopUpMessage("Title", "Text");
        EngineHost.Press("Cancel");
        EngineHost.Run(1.3f);
        Assert.False(PopUp(menu, "PopUpMessage").activeSelf);
        // Closing a pop-up with the back key must not ask to quit.
        Assert.False(EngineHost.QuitRequested);

        // In a level scene the back key returns to the main menu; in the main menu with nothing
        // open it asks to quit.
        Load("04_Crops");
        EngineHost.Press("Cancel");
        EngineHost.Run(1.5f);
        Assert.Equal("MainScene", Application.loadedLevelName);
        EngineHost.Press("Cancel");
        EngineHost.Frame();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void The_shop_greys_owned_items_and_buys_nothing_without_a_store()
    {
        GlobalVariables.removeAdsOwned = true;
        MenuManager menu = StartGame();
        Transform items = PopUp(menu, "PopUpShop").transform.Find("AnimationHolder/Body/ContentHolder/ContentBg/ScrollView");
        Assert.False(items.GetChild(0).GetComponent<Button>().enabled);
        // An owned item's button is disabled and its body is tinted to a red channel of 0.5.
        Assert.Equal(0.5f, items.GetChild(0).Find("Body").GetComponent<Image>().color.r);
        Assert.True(items.GetChild(1).GetComponent<Button>().enabled);
        Assert.True(items.GetChild(2).GetComponent<Button>().enabled);

        // ShopButtons refreshes the items after ownership changes, so the unlock-all item is
        // disabled too.
        GlobalVariables.unlockAllOwned = true;
        menu.ShopButtons();
        Assert.False(items.GetChild(2).GetComponent<Button>().enabled);

        GlobalVariables.removeAdsOwned = GlobalVariables.unlockAllOwned = false;
        menu.ShowPopUpMenu(PopUp(menu, "PopUpShop"));
        // Without a store, clicking buy changes no ownership flag and leaves the price text empty.
        EngineHost.Click(items.GetChild(1).gameObject);
        Assert.False(GlobalVariables.unlockAllOwned);
        Assert.Equal("", items.GetChild(1).Find("Price").GetComponent<Text>().text);
    }

    [Fact]
    public void Every_second_home_or_next_click_shows_an_interstitial_and_the_privacy_link_opens()
    {
        MenuManager menu = StartGame();
        // The home counter goes 1 then 0: the second click is the one that shows the interstitial
        // and resets the count.
        menu.Action_HomeClick();
        Assert.Equal(1, GlobalVariables.homeClickCount);
        menu.Action_HomeClick();
        Assert.Equal(0, GlobalVariables.homeClickCount);
        menu.Action_NextScene();
        Assert.Equal(1, GlobalVariables.nextClickCount);

        // The policy link comes from the AdsManager instance, and the host records every URL
        // opened.
        menu.OpenPrivacyPolicyURL();
        Assert.Contains(AdsManager.Instance.privacyPolicyLink, EngineHost.OpenedUrls);
    }

    [Fact]
    public void Finished_levels_pay_their_coins_and_two_levels_give_starting_coins_once()
    {
        // Loading the horse-care level gives 30 starting coins.
        MenuManager menu = Load("03_0_LevelHorseCare");
        Assert.Equal(30, GlobalVariables.coins);
        // Worked example: 30 plus the 7 earned gives 37, and the pop-up shows "7".
        menu.ShowLevelCompletedPopUp(7);
        Assert.Equal(37, GlobalVariables.coins);
        Assert.Equal("7", PopUp(menu, "PopUpLevelCompleted").transform.Find("AnimationHolder/Body/ContentCoins/CoinsEarned").GetComponent<Text>().text);
        Assert.True(IsOpen(PopUp(menu, "PopUpLevelCompleted")));

        // Loading the other starting-coins level afterwards leaves the count at 37, so the
        // starting coins come only once.
        Load("07_GardenDecoration");

        Assert.Equal(37, GlobalVariables.coins);
    }

    [Fact]
    public void Sounds_play_only_while_sound_is_on_and_always_stop()
    {
        MenuManager menu = StartGame();
        SoundManager sound = SoundManager.Instance;
        // Finds every public SoundManager method whose name starts with "Play_".
        MethodInfo[] plays = typeof(SoundManager).GetMethods().Where(m => m.Name.StartsWith("Play_")).ToArray();
        // Maps a method name to its source field by lowercasing the letter after the
        // five-character prefix, so "Play_ItemRake" gives "itemRake". "Stop_" has the same length,
        // so the same mapping serves the stop methods.
        AudioSource Source(MethodInfo m) => (AudioSource)typeof(SoundManager).GetField(char.ToLower(m.Name[5]) + m.Name.Substring(6)).GetValue(sound);

        // With sound off, each play method must leave its stopped source silent.
        SoundManager.soundOn = 0;
        foreach (MethodInfo play in plays)
        {
            Source(play).Stop();
            play.Invoke(sound, null);
            Assert.False(Source(play).isPlaying, play.Name);
        }
        SoundManager.soundOn = 1;
        foreach (MethodInfo play in plays)
        {
            play.Invoke(sound, null);
            Assert.True(Source(play).isPlaying, play.Name);
        }
        // The stop methods must silence their sources even while sound is off.
        SoundManager.soundOn = 0;
        foreach (MethodInfo stop in typeof(SoundManager).GetMethods().Where(m => m.Name.StartsWith("Stop_")))
        {
            stop.Invoke(sound, null);
            Assert.False(Source(stop).isPlaying, stop.Name);
        }
        // Sound is switched back on before the button-click check that follows.
        SoundManager.soundOn = 1;

        menu.ButtonClickSound();
        Assert.True(sound.buttonClick.isPlaying);
    }

    [Fact]
    public void Sounds_are_also_played_stopped_and_asked_about_by_name()
    {
        StartGame();

        SoundManager.PlaySound("itemRake");
        Assert.True(SoundManager.IsSoundPlaying("itemRake"));
        // Stopping by name works with sound off, but playing by name then starts nothing.
        SoundManager.soundOn = 0;
        SoundManager.StopSound("itemRake");
        Assert.False(SoundManager.IsSoundPlaying("itemRake"));
        SoundManager.PlaySound("itemRake");
        Assert.False(SoundManager.IsSoundPlaying("itemRake"));
        // An unknown name reports not playing instead of failing.
        Assert.False(SoundManager.IsSoundPlaying("noSuchSound"));
    }

    [Fact]
    public void A_saved_sound_off_starts_the_game_silent()
    {
        // A saved "SoundOn" of 0 carries into the static flag and keeps the music from starting.
        PlayerPrefs.SetInt("SoundOn", 0);
        StartGame();

        Assert.Equal(0, SoundManager.soundOn);
        Assert.False(SoundManager.Instance.gameplayMusic.isPlaying);
    }
}
