/*
 * Drives the map through EngineHost's simulated clock and input. Tests reach the map with ToMap,
 * end a sub-level with Finish, read and change the live level data through Level, and check the
 * car with Playing. They check how lock types, the static progress fields on MiniGameManager and
 * saved PlayerPrefs keys decide which level buttons open, where the car and scroll view stop, and
 * what finishing or resetting a level changes. The last tests build a timed chest and locked items
 * by hand, then check the countdown, the coin payout, the saved unlock keys and video unlocks.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The map, level progression, the timed chest and locked items.
/// </summary>
public class MapTests : GameTest
{
    /// <summary>
    /// Returns the map's MapManager after going there through the menu, so the map is built the way
    /// a player reaches it.
    /// </summary>
    static MapManager ToMap()
    {
        // When the loaded scene name is empty, the game is started first so that a Canvas with a
        // MenuManager exists for the navigation call.
        if (Application.loadedLevelName == "")
        {
            StartGame();
        }
        Find<MenuManager>("Canvas").NavigationButton("MapScene");
        // The 1.5 seconds cover the transition before the map scene and its MapManager are in
        // place.
        EngineHost.Run(1.5f);
        return Find<MapManager>("MapManager");
    }

    /// <summary>
    /// Presses space and waits out the transition; the tests use this to move from one sub-level
    /// scene to the next or back to the map.
    /// </summary>
    static void Finish()
    {
        EngineHost.Press("space");
        EngineHost.Run(1.5f);
    }

    /// <summary>
    /// Returns the shared level data object itself, so a change made here before ToMap is what the
    /// map reads when it builds its buttons.
    /// </summary>
    static LevelDataClass Level(int index)
    {
        return MiniGameManager.Instance.gameData.levels[index];
    }

    /// <summary>
    /// Checks only the animator's base layer, layer 0.
    /// </summary>
    static bool Playing(Animator animator, string state)
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    [Fact]
    public void The_map_shows_each_level_by_its_lock()
    {
        StartGame();
        // Level 0 swaps with button 4, and the test expects button 4 to be hidden on the map.
        Level(0).swapWithButton = 4;
        MapManager map = ToMap();
        // Button 0 is expected open, button 1 locked for progress and button 3 waiting on its
        // timer (it shows the clock).
        Transform open = map.levelButtons[0], locked = map.levelButtons[1], timed = map.levelButtons[3];

        Assert.True(open.GetComponent<Button>().interactable);
        Assert.False(open.Find("FlagLevel/Flag/Lock").gameObject.activeSelf);
        Assert.True(open.Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled);
        Assert.False(locked.GetComponent<Button>().interactable);
        Assert.True(locked.Find("FlagLevel/Flag/Lock").gameObject.activeSelf);
        Assert.False(locked.Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled);
        Assert.True(timed.Find("FlagLevel/Flag/Clock").gameObject.activeSelf);
        Assert.False(map.levelButtons[4].gameObject.activeSelf);
        Assert.True(Playing(map.carAnimator, "CarMap0"));

        // Ending level 3's timer by hand should open its button, hide the clock and store Unlocked
        // in the level data.
        map.UnlockButtonfromTimer(3);

        Assert.True(timed.GetComponent<Button>().interactable);
        Assert.False(timed.Find("FlagLevel/Flag/Clock").gameObject.activeSelf);
        Assert.Equal(EMiniGameLockType.Unlocked, Level(3).miniGameLockType);
    }

    [Fact]
    public void The_car_and_the_scroll_go_to_the_last_unlocked_level_or_the_end()
    {
        StartGame();
        // With level 3 as the last unlocked one, the car's state and the scroll view both follow
        // it.
        MiniGameManager.lastLevelUnlocked = 3;
        MapManager map = ToMap();
        Assert.True(Playing(map.carAnimator, "CarMap3"));
        // The scroll view's y position must match the second child of button 3, to three decimal
        // places.
        Assert.Equal(map.scrollRect.transform.position.y, map.levelButtons[3].GetChild(1).position.y, 3);

        // A finished game sends the car to the end state "CarMap9" and scrolls to the bottom
        // (normalized position 0).
        MiniGameManager.gameFinished = true;
        map = ToMap();
        Assert.True(Playing(map.carAnimator, "CarMap9"));
        Assert.Equal(0f, map.scrollRect.verticalNormalizedPosition);

        // Once the saved "GameOverShown" flag is set, the finished game no longer parks the car at
        // the end.
        PlayerPrefs.SetString("GameOverShown", "true");
        map = ToMap();
        Assert.False(Playing(map.carAnimator, "CarMap9"));
    }

    [Fact]
    public void A_level_plays_its_sub_levels_then_unlocks_the_next_one()
    {
        MapManager map = ToMap();
        // The sub-level index is set before the click, and the first scene that loads is expected
        // to be the horse-care scene.
        MiniGameManager.sublevelIndex = 3;
        EngineHost.Click(map.levelButtons[0].gameObject);
        EngineHost.Run(1.5f);
        Assert.Equal("03_0_LevelHorseCare", Application.loadedLevelName);
        Finish();
        Assert.Equal("03_1_LevelDressUp", Application.loadedLevelName);
        Finish();

        Assert.Equal("MapScene", Application.loadedLevelName);
        // Finishing both sub-levels unlocks level 1, saves 1 as "LastLevelUnlocked" and moves the
        // car to level 1.
        Assert.Equal(EMiniGameLockType.Unlocked, Level(1).miniGameLockType);
        Assert.Equal(1, PlayerPrefs.GetInt("LastLevelUnlocked"));
        Assert.True(Playing(Find<MapManager>("MapManager").carAnimator, "CarMap1"));
        // Under the default progress type, a level already played stays Unlocked.
        Assert.Equal(EMiniGameLockType.Unlocked, Level(0).miniGameLockType);

        // In one-by-one progress, finishing level 1 opens level 2 and locks level 1 again for
        // progress.
        MiniGameManager.Instance.gameData.gameProgressType = EGameProgress.OneByOne;
        Find<MapManager>("MapManager").StartLevel(1);
        EngineHost.Run(1.5f);
        Finish();

        Assert.Equal(EMiniGameLockType.Unlocked, Level(2).miniGameLockType);
        Assert.Equal(EMiniGameLockType.LockedForProgress, Level(1).miniGameLockType);
    }

    [Fact]
    public void Finishing_the_last_level_completes_the_game_until_a_reset()
    {
        MapManager map = ToMap();
        // Marking level 4 as the last unlocked one lets it start directly, without playing through
        // the earlier levels.
        MiniGameManager.lastLevelUnlocked = 4;
        map.StartLevel(4);
        EngineHost.Run(1.5f);
        Finish();
        Assert.True(MiniGameManager.gameFinished);
        Assert.Equal("true", PlayerPrefs.GetString("GameFinished"));
        Assert.Equal(EMiniGameLockType.Unlocked, Level(4).miniGameLockType);
        // Level 3 keeps its timed lock even though the game is finished.
        Assert.Equal(EMiniGameLockType.LockedForPeriodOfTime, Level(3).miniGameLockType);

        // The reset button is expected to relock level 4 and delete the saved "GameFinished" key,
        // so the car starts over at level 0.
        EngineHost.Click(GameObject.Find("Map/ResetButton"));
        Assert.Equal(EMiniGameLockType.LockedForProgress, Level(4).miniGameLockType);
        Assert.False(PlayerPrefs.HasKey("GameFinished"));
        map = ToMap();
        Assert.True(Playing(map.carAnimator, "CarMap0"));
        map.StartLevel(0);
        EngineHost.Run(1.5f);
        // The sub-level index is set after level 0's scene has loaded, and one Finish is then
        // enough to unlock level 1.
        MiniGameManager.sublevelIndex = 1;
        Finish();
        Assert.Equal(EMiniGameLockType.Unlocked, Level(1).miniGameLockType);

        // The unlock button marks the whole game as finished.
        EngineHost.Click(GameObject.Find("Map/UnlockButton"));
        Assert.True(MiniGameManager.gameFinished);
    }

    [Fact]
    public void Levels_opened_before_a_restart_are_open_again()
    {
        // A saved "LastLevelUnlocked" of 2 opens buttons up to index 2 but leaves button 4 closed.
        PlayerPrefs.SetInt("LastLevelUnlocked", 2);
        MapManager map = ToMap();

        Assert.True(map.levelButtons[2].GetComponent<Button>().interactable);
        Assert.False(map.levelButtons[4].GetComponent<Button>().interactable);
    }

    [Fact]
    public void A_game_finished_before_a_restart_has_its_levels_open()
    {
        // A saved "GameFinished" of "true" opens the last level button.
        PlayerPrefs.SetString("GameFinished", "true");
        MapManager map = ToMap();

        Assert.True(map.levelButtons[4].GetComponent<Button>().interactable);
    }

    [Fact]
    public void The_chest_counts_down_pays_three_coins_and_waits_again()
    {
        Scenes.Canvas();
        MapButtonTimer timer = Scenes.TimedChest(null);
        // A ten-second wait, so the label reads "00:00:10" on the first frame.
        timer.secondsToWait = 10;
        EngineHost.Frame();
        Button button = timer.GetComponent<Button>();
        Assert.Equal("00:00:10", timer.timerText.text);
        // At 5.5 seconds the label reads "00:00:05" and the button is still disabled.
        EngineHost.Run(5.5f);
        Assert.Equal("00:00:05", timer.timerText.text);
        Assert.False(button.enabled);
        // At 10.5 seconds the button is enabled, the chest plays "ChestReady" and the chest's
        // first child is hidden.
        EngineHost.Run(5);
        Assert.True(button.enabled);
        Assert.True(timer.timerFinishedAnimator.GetCurrentAnimatorStateInfo(0).IsName("ChestReady"));
        Assert.False(timer.transform.GetChild(0).gameObject.activeSelf);

        // Worked example: 4 coins plus the chest's 3 gives 7. The in-memory count is 5 after 2.3
        // seconds, and the saved "Coins" value reaches 7 after 2.6 seconds.
        GlobalVariables.coins = 4;
        EngineHost.Click(timer.gameObject);
        EngineHost.Run(2.3f);
        Assert.Equal(5, GlobalVariables.coins);
        EngineHost.Run(0.3f);
        Assert.Equal(7, PlayerPrefs.GetInt("Coins"));
        EngineHost.Run(1.5f);

        // After collecting, the chest locks again and restarts the full ten-second wait.
        Assert.False(button.enabled);
        Assert.Equal("00:00:10", timer.timerText.text);
    }

    [Fact]
    public void A_saved_wait_resumes_after_a_restart_and_a_video_shortens_it()
    {
        Scenes.Canvas();
        MapButtonTimer timer = Scenes.TimedChest(null);
        timer.hoursToWait = 1;
        EngineHost.Frame();
        // The map is deactivated right away and only serves as the holder whose levelButtons list
        // RewardTimeForVideo indexes.
        MapManager map = Node(null, "Map").AddComponent<MapManager>();
        map.gameObject.SetActive(false);
        map.levelButtons.Add(timer.transform);
        // The chest's end time is stored as a date string under the key the test reads here.
        DateTime end = DateTime.Parse(PlayerPrefs.GetString("MapButtonTimerTimedChest"));

        // One video moves the saved end time about 30 minutes earlier, checked within a six-second
        // window.
        map.RewardTimeForVideo(0);
        Assert.InRange(DateTime.Parse(PlayerPrefs.GetString("MapButtonTimerTimedChest")), end.AddMinutes(-30.1), end.AddMinutes(-29.9));
        UnityEngine.Object.DestroyImmediate(timer.gameObject);
        timer = Scenes.TimedChest(null);
        EngineHost.Run(1.1f);
        // A chest rebuilt from the saved end time shows about 30 minutes left out of its one-hour
        // wait.
        Assert.InRange(TimeSpan.Parse(timer.timerText.text), TimeSpan.FromMinutes(29.9), TimeSpan.FromMinutes(30.1));

        map.levelButtons[0] = timer.transform;
        // A second video on the same chest opens it at once and records one reward under
        // "MapButtonRewardTimedChest".
        map.RewardTimeForVideo(0);
        Assert.True(timer.GetComponent<Button>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("MapButtonRewardTimedChest"));

        UnityEngine.Object.DestroyImmediate(timer.gameObject);
        PlayerPrefs.SetInt("MapButtonRewardTimedChest", 0);
        // A saved end time one minute in the past, with the reward count cleared, makes a new
        // chest ready on its first frame.
        PlayerPrefs.SetString("MapButtonTimerTimedChest", DateTime.Now.AddMinutes(-1).ToString());
        timer = Scenes.TimedChest(null);
        EngineHost.Frame();
        Assert.True(timer.GetComponent<Button>().enabled);
    }

    /// <summary>
    /// A scene with two locked items under one group, deep enough for every scene's save key; in the
    /// dress-up scene each item's button stands in a holder of its own.
    /// </summary>
    static void LockedItems(string scene, int identifier)
    {
        // Registers a scene builder under the scene's name, so that loading the scene by name (now
        // or after a reset) builds these items.
        EngineHost.Scenes[scene] = () =>
        {
            Transform group = Node(Scenes.Canvas().transform, "Main/Panel/Scroll/Content/Group").transform;
            for (int i = 0; i < 2; i++)
            {
                // Only in the dress-up scene does the item get an extra "Button" level above its
                // lock. The 10-coin price and the identifier are set on every lock.
                Transform item = Node(group, "Item" + i + (scene == "03_1_LevelDressUp" ? "/Button" : ""), typeof(Button)).transform;
                Add<Text>(item, "Lock/Locks/CoinsLock/Price");
                Node(item, "Lock/Locks/VideoLock");
                LockButton lockButton = item.Find("Lock").gameObject.AddComponent<LockButton>();
                lockButton.identifier = identifier;
                lockButton.coinsRequired = 10;
            }
        };
        // The 0.1 seconds let the new scene's scripts run their setup before the test checks them.
        Application.LoadLevel(scene);
        EngineHost.Run(0.1f);
    }

    static LockButton Lock(int item)
    {
        // Looks in both item layouts. A null result means the item's lock object has gone, and the
        // tests read that as unlocked.
        return (GameObject.Find("Item" + item + "/Lock") ?? GameObject.Find("Item" + item + "/Button/Lock"))?.GetComponent<LockButton>();
    }

    [Fact]
    public void A_coins_lock_takes_its_price_and_stays_open_after_a_restart()
    {
        // A temporary prefs file holds the saved data, so pointing the host at it again after
        // Reset acts like a restart.
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        EngineHost.PrefsFile = file;
        GlobalVariables.coins = 5;
        // An unrelated saved entry is seeded, and the new unlock must be appended after it.
        PlayerPrefs.SetString("UnlockedButtons", "#04_Crops!12");
        LockedItems("04_Crops", 0);
        Assert.Equal("10", Lock(1).transform.Find("Locks/CoinsLock/Price").GetComponent<Text>().text);
        // With 5 coins against a price of 10, the header should read "Not enough coins" and the
        // lock stays.
        Lock(1).CheckForRequirement();
        Assert.Equal("Not enough coins", GameObject.Find("HeaderHolder/TextHeader").GetComponent<Text>().text);
        Assert.NotNull(Lock(1));

        // Worked example: 25 coins minus the 10-coin price leaves 15, and the lock object is
        // removed.
        GlobalVariables.coins = 25;
        Lock(1).CheckForRequirement();
        Assert.Null(Lock(1));
        Assert.Equal(15, GlobalVariables.coins);
        // The new entry for item 1 is appended, and after the restart only item 1 stays open.
        Assert.Equal("#04_Crops!12#04_Crops!1", PlayerPrefs.GetString("UnlockedButtons"));
        EngineHost.Reset();
        EngineHost.PrefsFile = file;
        LockedItems("04_Crops", 0);
        Assert.Null(Lock(1));
        Assert.NotNull(Lock(0));

        // In each scene, opening item 0 and then reloading the scene keeps item 0 open and item 1
        // locked, in both item layouts.
        foreach (string scene in new[] { "03_1_LevelDressUp", "07_GardenDecoration" })
        {
            LockedItems(scene, 0);
            Lock(0).CheckForRequirement();
            LockedItems(scene, 0);
            Assert.Null(Lock(0));
            Assert.NotNull(Lock(1));
        }
        File.Delete(file);
    }

    [Fact]
    public void A_video_lock_opens_after_the_video_one_at_a_time_and_unlock_all_opens_every_lock()
    {
        // Identifier 1 is the lock type that asks for a video.
        LockedItems("08_PigDoctor", 1);
        LockButton first = Lock(0);
        first.CheckForRequirement();
        // A second request while one video unlock is pending does not replace the item waiting for
        // the video.
        Lock(1).CheckForRequirement();
        Assert.Same(first.gameObject, AdsManager.itemToUnlock);
        // Accepting the video dialog opens only the first item, clears the pending flag and saves
        // an entry for this scene.
        EngineHost.Click(GameObject.Find("PopUpDialogVideo/AnimationHolder/Body/ButtonsHolder/ButtonYes"));

        Assert.Null(Lock(0));
        Assert.NotNull(Lock(1));
        Assert.False(AdsManager.unlockingInProgress);
        Assert.StartsWith("#08_PigDoctor!", PlayerPrefs.GetString("UnlockedButtons"));

        // Owning unlock-all makes the rebuilt scene open its remaining lock.
        GlobalVariables.unlockAllOwned = true;
        LockedItems("08_PigDoctor", 1);
        Assert.Null(Lock(1));
    }
}
