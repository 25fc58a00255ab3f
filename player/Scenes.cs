/*
 * Builds each scene's objects in code when EngineHost loads it: Register maps scene names to
 * builders, and each builder makes its hierarchy with Node and Add, fills the fields the scripts
 * read and wires clicks with EngineHost.Persist. Every scene except Intro, Splash and
 * TransitionScene gets the shared Canvas with its menu, pop-ups, tutorial character and native ad.
 * Splash makes the SoundManager and the MiniGameManager with its level data, which MapScene reads
 * to lay out one map button per level, so MapScene needs that manager when it is built.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes the game starts through and comes back to, built as their scene files would be: only
/// the objects, names and inspector fields that their scripts look up, with blank placeholder art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each of these names gets a scene holding only the shared Canvas and camera.
    /// </summary>
    public static readonly string[] LevelScenes = { "03_0_LevelHorseCare", "03_1_LevelDressUp", "04_Crops", "05_StandClassification", "07_GardenDecoration", "08_PigDoctor" };

    public static void Register()
    {
        // Builders are stored as delegates, so a scene's objects are made only when that scene is
        // loaded, not here.
        EngineHost.Scenes["Intro"] = () => Node(null, "IntroScene", typeof(IntroScene));
        EngineHost.Scenes["Splash"] = Splash;
        EngineHost.Scenes["TransitionScene"] = () => Node(null, "TransitionScene", typeof(TransitionScene));
        EngineHost.Scenes["MainScene"] = MainScene;
        EngineHost.Scenes["MapScene"] = MapScene;
        foreach (string level in LevelScenes)
        {
            EngineHost.Scenes[level] = () => Canvas();
        }
    }

    /// <summary>
    /// Finds or makes the object at path under parent (a new root when parent is null) and adds the
    /// given components to it.
    /// </summary>
    public static GameObject Node(Transform parent, string path, params Type[] components)
    {
        // Walks the path one name at a time, reusing a child of that name and making any that is
        // missing. With a null parent the first name is never looked up, so each call makes a new
        // root; under a parent, Canvas can first make
        // "UIButtonsHolder/CoinsBg/AnimationHolder/CoinsTxt" and then reach the same
        // AnimationHolder to add its Animator.
        Transform node = parent;
        foreach (string part in path.Split('/'))
        {
            Transform next = node == null ? null : node.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                // With a null node the new object stays a root.
                next.SetParent(node, false);
            }
            node = next;
        }
        // Components are added on every call, so naming a type again on an existing node adds a
        // second one.
        foreach (Type type in components)
        {
            node.gameObject.AddComponent(type);
        }
        return node.gameObject;
    }

    public static T Add<T>(Transform parent, string path) where T : Component
    {
        return Node(parent, path).AddComponent<T>();
    }

    /// <summary>
    /// The list order is the map's button order: MapScene gives button i the level at index i, so
    /// HorseCare is button 0 and PigDoctor button 4. DressUp is only a sub-level of HorseCare, and
    /// only HorseCare starts unlocked.
    /// </summary>
    public static GameDataScriptableObj GameData()
    {
        var gameData = ScriptableObject.CreateInstance<GameDataScriptableObj>();
        gameData.levels.Add(Level("03_0_LevelHorseCare", EMiniGameLockType.Unlocked, "03_1_LevelDressUp"));
        gameData.levels.Add(Level("04_Crops", EMiniGameLockType.LockedForProgress));
        gameData.levels.Add(Level("05_StandClassification", EMiniGameLockType.LockedForProgress));
        gameData.levels.Add(Level("07_GardenDecoration", EMiniGameLockType.LockedForPeriodOfTime));
        gameData.levels.Add(Level("08_PigDoctor", EMiniGameLockType.LockedForProgress));
        return gameData;
    }

    static LevelDataClass Level(string name, EMiniGameLockType lockType, params string[] subLevels)
    {
        return new LevelDataClass { levelName = name, subLevelNames = subLevels, miniGameLockType = lockType, swapWithButton = -1 };
    }

    static void Splash()
    {
        Node(null, "SplashScene", typeof(SplashScene));

        Sound();
        // MapScene reads its levels through MiniGameManager.Instance.gameData, so that manager
        // needs this data.
        Add<MiniGameManager>(null, "MiniGameManager").gameData = GameData();
    }

    /// <summary>
    /// The SoundManager with an AudioSource and a clip for each of its sounds.
    /// </summary>
    public static SoundManager Sound()
    {
        SoundManager sound = Add<SoundManager>(null, "SoundManager");
        // Every public AudioSource field gets its own source on the SoundManager object, with an
        // empty clip named after the field.
        foreach (FieldInfo field in typeof(SoundManager).GetFields())
        {
            if (field.FieldType == typeof(AudioSource))
            {
                AudioSource source = sound.gameObject.AddComponent<AudioSource>();
                source.clip = new AudioClip { name = field.Name };
                field.SetValue(sound, source);
            }
        }
        return sound;
    }

    /// <summary>
    /// The Canvas every scene has: coins, pop-ups, the transition screen, the tutorial character and
    /// the native ad, with the main camera.
    /// </summary>
    public static MenuManager Canvas()
    {
        // Tagged so that Camera.main finds it.
        Node(null, "Main Camera", typeof(Camera)).tag = "MainCamera";
        // Named Canvas as a root, so GlobalVariables.ChangeCoins finds CoinsTxt at its full path
        // from here.
        MenuManager menu = Add<MenuManager>(null, "Canvas");
        Transform canvas = menu.transform;

        Add<Text>(canvas, "UIButtonsHolder/CoinsBg/AnimationHolder/CoinsTxt");
        Node(canvas, "UIButtonsHolder/CoinsBg/AnimationHolder", typeof(Animator));
        menu.menuButtons = Add<Animator>(canvas, "UIButtonsHolder/MenuButtons");
        Add<Animator>(canvas, "TransitionScreenHolder/AnimationHolder");

        Transform popUps = Node(canvas, "PopUps").transform;
        GameObject shop = PopUp(popUps, "PopUpShop", menu, "ButtonExit");
        string[] skus = { "RemoveAds", "UnlockAll", "SpecialOffer" };
        foreach (string sku in skus)
        {
            GameObject item = Node(shop.transform, "AnimationHolder/Body/ContentHolder/ContentBg/ScrollView/" + sku, typeof(Button));
            Add<Image>(item.transform, "Body");
            Add<Text>(item.transform, "Price");
            // foreach gives each pass its own sku, so each button buys its own item.
            EngineHost.Persist(item.GetComponent<Button>().onClick, () => menu.BuyInApp(sku));
        }
        EngineHost.Persist(Add<Button>(canvas, "UIButtonsHolder/ButtonShop").onClick, () => menu.ShowPopUpMenu(shop));

        GameObject message = PopUp(popUps, "PopUpMessage", menu, "ButtonsHolder/ButtonOk");
        Add<Text>(message.transform, "AnimationHolder/Body/HeaderHolder/TextHeader");
        Add<Text>(message.transform, "AnimationHolder/Body/ContentHolder/TextBG/TextMessage");
        GameObject dialog = PopUp(popUps, "PopUpDialog", menu, "ButtonsHolder/ButtonYes", "ButtonsHolder/ButtonNo");
        Add<Text>(dialog.transform, "AnimationHolder/Body/HeaderHolder/TextHeader");
        Add<Text>(dialog.transform, "AnimationHolder/Body/ContentHolder/TextBG/TextDialog");
        GameObject home = PopUp(popUps, "PopUpDialogHome", menu, "ButtonsHolder/ButtonYes", "ButtonsHolder/ButtonNo");
        NativeAd(home.transform, "NativeAd/Body/NativeAdWithoutCover");
        GameObject completed = PopUp(popUps, "PopUpLevelCompleted", menu, "ButtonExit");
        Add<Text>(completed.transform, "AnimationHolder/Body/ContentCoins/CoinsEarned");
        NativeAd(completed.transform, "NativeAd/Body/NativeAdWithoutCover");
        // Seven pop-ups; PopUpRate and PopUpDialogVideo are made only here, and the ads stub looks
        // up PopUps/PopUpDialogVideo under Canvas by that path.
        menu.disabledObjects = new[] { PopUp(popUps, "PopUpRate", menu, "ButtonExit"), shop, message, dialog,
            PopUp(popUps, "PopUpDialogVideo", menu, "ButtonsHolder/ButtonYes", "ButtonsHolder/ButtonNo"), home, completed };

        // RaycastTarget gives the character an invisible tap area; a tap on it moves the tutorial
        // on, and its continue button hides it.
        GameObject character = Node(canvas, "CharacterTutorial", typeof(Button), typeof(BoxCollider2D), typeof(RaycastTarget));
        CharacterTutorial tutorial = character.AddComponent<CharacterTutorial>();
        tutorial.characterAnimator = Add<Animator>(character.transform, "AnimationHolder");
        tutorial.characterText = Add<Text>(character.transform, "AnimationHolder/Bubble/Text");
        tutorial.continueButtonHolder = Node(character.transform, "AnimationHolder/ButtonContinue", typeof(Button));
        tutorial.textPool = new[] { "Hello! Welcome to the farm.", "Tap Play to see the map." };
        EngineHost.Persist(character.GetComponent<Button>().onClick, tutorial.Next);
        EngineHost.Persist(tutorial.continueButtonHolder.GetComponent<Button>().onClick, tutorial.HideCharacterTutorial);
        menu.characterTutorial = tutorial;

        menu.nativeAdHolder = NativeAd(canvas, "NativeAdHolder");
        return menu;
    }

    static NativeAdStatic NativeAd(Transform parent, string path)
    {
        NativeAdStatic nativeAd = Add<NativeAdStatic>(parent, path);
        nativeAd.admobNativeAdHolder = Node(nativeAd.transform, "AdmobNativeAd");
        nativeAd.crossPromoNativeAdHolder = Node(nativeAd.transform, "CrossPromoNativeAd");
        // Only the AdMob holder starts active; ShowCrosspromoNativeAd on NativeAdStatic swaps the
        // two.
        nativeAd.crossPromoNativeAdHolder.SetActive(false);
        nativeAd.dualAdUrl = "https://example.com/dual-ad";
        return nativeAd;
    }

    /// <summary>
    /// A pop-up whose named buttons close it, as the scene file wires them.
    /// </summary>
    static GameObject PopUp(Transform popUps, string name, MenuManager menu, params string[] buttons)
    {
        // Each named button path lies under AnimationHolder/Body and closes only this pop-up.
        GameObject popUp = Node(popUps, name, typeof(Animator), typeof(Menu));
        foreach (string button in buttons)
        {
            EngineHost.Persist(Add<Button>(popUp.transform, "AnimationHolder/Body/" + button).onClick, () => menu.ClosePopUpMenu(popUp));
        }
        return popUp;
    }

    static void MainScene()
    {
        MenuManager menu = Canvas();
        // Play goes to the map through the menu's navigation.
        EngineHost.Persist(Add<Button>(menu.transform, "ButtonPlay").onClick, () => menu.NavigationButton("MapScene"));

        // A root apart from Canvas: the offerwall and interstitial each close with their own exit
        // button, and only More Games opens the offerwall.
        CrosspromotionMenuManager promotion = Add<CrosspromotionMenuManager>(null, "CanvasPromotion");
        GameObject offerwall = Node(promotion.transform, "Offerwall");
        GameObject interstitial = Node(promotion.transform, "Interstitial");
        promotion.exitOfferwall = Add<Button>(offerwall.transform, "ButtonExit");
        promotion.exitInterstitial = Add<Button>(interstitial.transform, "ButtonExit");
        EngineHost.Persist(promotion.exitOfferwall.onClick, () => offerwall.SetActive(false));
        EngineHost.Persist(promotion.exitInterstitial.onClick, () => interstitial.SetActive(false));
        // Both screens are hidden after their buttons are made and wired.
        offerwall.SetActive(false);
        interstitial.SetActive(false);
        EngineHost.Persist(Add<Button>(menu.transform, "ButtonScriptMoreGames").onClick, () => offerwall.SetActive(true));
    }

    static void MapScene()
    {
        MenuManager menu = Canvas();
        Transform map = Node(menu.transform, "Map").transform;
        MapManager mapManager = Add<MapManager>(null, "MapManager");
        mapManager.menuManager = menu;
        mapManager.carAnimator = Add<Animator>(map, "Car");
        mapManager.scrollRect = Add<ScrollRect>(map, "ScrollView");
        mapManager.scrollRect.content = (RectTransform)Node(map, "ScrollView/Content").transform;

        // One button per level in gameData; with five levels, buttons 0 to 4 sit 300 units apart,
        // from y 0 to y 1200.
        for (int i = 0; i < MiniGameManager.Instance.gameData.levels.Count; i++)
        {
            // A copy per pass, since the for loop's i is shared by every closure and ends at the
            // level count; without it every button would start level 5.
            int level = i;
            GameObject button = Node(mapManager.scrollRect.content, "LevelButton" + i, typeof(Button));
            Node(button.transform, "FlagLevel/Flag/Lock");
            // The lock shows by default and the clock starts hidden.
            Node(button.transform, "FlagLevel/Flag/Clock").SetActive(false);
            Node(button.transform, "FlagLevel/LevelUnlocked/AnimationHolder", typeof(Animator));
            Node(button.transform, "ScrollPoint");
            button.transform.localPosition = new Vector3(0, 300 * i, 0);
            EngineHost.Persist(button.GetComponent<Button>().onClick, () => mapManager.StartLevel(level));
            mapManager.levelButtons.Add(button.transform);
        }
        EngineHost.Persist(Add<Button>(map, "UnlockButton").onClick, mapManager.UnlockButton);
        EngineHost.Persist(Add<Button>(map, "ResetButton").onClick, mapManager.ResetButton);

        // The map's chest waits 20 seconds.
        TimedChest(map).secondsToWait = 20;
    }

    /// <summary>
    /// A chest that pays coins when its wait is over.
    /// </summary>
    public static MapButtonTimer TimedChest(Transform parent)
    {
        // A tap on the chest asks its timer to pay out; the timer text sits under Clock.
        GameObject chest = Node(parent, "TimedChest", typeof(Button));
        Text timerText = Add<Text>(chest.transform, "Clock/TimerText");
        MapButtonTimer timer = chest.AddComponent<MapButtonTimer>();
        timer.timerText = timerText;
        timer.timerFinishedAnimator = Add<Animator>(chest.transform, "ChestAnimation");
        EngineHost.Persist(chest.GetComponent<Button>().onClick, timer.CollectReward);
        return timer;
    }
}
