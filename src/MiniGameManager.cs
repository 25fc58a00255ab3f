/*
 * Persistent manager holding the level data asset and static progress that outlives scene loads:
 * the level played, the sub-level reached, the last level unlocked and whether the game is
 * finished. Awake rebuilds lock states from the saved last unlocked level and the saved finished
 * flag. MiniGameFinished steps through a level's sub-level scenes, then unlocks and saves the next
 * level and returns to the map. GameProgressCompleted opens every progress-locked level and
 * ResetGameData relocks them.
 */
using UnityEngine;

public class MiniGameManager : MonoBehaviour
{
    public GameDataScriptableObj gameData;

    public static int lastLevelPlayedIndex = 0;
    public string mapSceneName = "MapScene";
    public static int sublevelIndex;
    public static int lastLevelUnlocked;
    public static bool gameFinished;

    private static MiniGameManager instance;
    public static MiniGameManager Instance
    {
        // Uses the cached manager, or searches the loaded scenes when none is cached; the result
        // is null if no manager exists.
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(MiniGameManager)) as MiniGameManager;
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            DestroyImmediate(this.gameObject);
        }

        if (PlayerPrefs.HasKey("LastLevelUnlocked"))
        {
            lastLevelUnlocked = PlayerPrefs.GetInt("LastLevelUnlocked");

            // Lock states are not saved, so the levels opened before a restart open again, as
            // MiniGameFinished opened them.
            for (int i = 1; i <= lastLevelUnlocked; i++)
            {
                // With OneByOne and a saved value of 3, levels 1 to 3 open in turn and each
                // relocks the level before it, leaving only level 3 open among levels 0 to 3.
                if (gameData.levels[i].miniGameLockType == EMiniGameLockType.LockedForProgress)
                {
                    gameData.levels[i].miniGameLockType = EMiniGameLockType.Unlocked;
                    if (gameData.gameProgressType == EGameProgress.OneByOne && gameData.levels[i - 1].miniGameLockType == EMiniGameLockType.Unlocked)
                    {
                        gameData.levels[i - 1].miniGameLockType = EMiniGameLockType.LockedForProgress;
                    }
                }
            }
        }

        // Runs after the restore loop, so a finished game ends with every progress-locked level
        // open.
        if (PlayerPrefs.HasKey("GameFinished") && PlayerPrefs.GetString("GameFinished") == "true")
        {
            GameProgressCompleted();
        }

        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        // Pressing space ends the current mini-game as if it had been completed.
        if (Input.GetKeyDown("space"))
        {
            MiniGameFinished();
        }
    }

    public void MiniGameFinished()
    {
        // sublevelIndex starts at 0 from StartLevel. With two sub-levels, finishing the level
        // loads sub-level 0 and finishing that loads sub-level 1. Finishing sub-level 1 takes the
        // else branch. A null or empty list goes straight there.
        if(gameData.levels[lastLevelPlayedIndex].subLevelNames != null && gameData.levels[lastLevelPlayedIndex].subLevelNames.Length > 0 && sublevelIndex < gameData.levels[lastLevelPlayedIndex].subLevelNames.Length)
        {
            GameObject.Find("Canvas").GetComponent<MenuManager>().LoadSceneAndShowTransitionScreen(gameData.levels[lastLevelPlayedIndex].subLevelNames[sublevelIndex]);
            sublevelIndex++;
            Debug.Log("SubLevelIndex: " + sublevelIndex);
        }
        else
        {
            // Finishing the final level completes the game.
            if (lastLevelPlayedIndex == gameData.levels.Count - 1)
            {
                GameProgressCompleted();
            }

            // Finishing the final level sets gameFinished above, so the lookup past the end of the
            // list is not reached.
            if (!gameFinished)
            {
                // Only a progress-locked next level advances progress. Replaying an older level,
                // or reaching a time-locked next level, leaves lastLevelUnlocked as it was.
                if (gameData.levels[lastLevelPlayedIndex + 1].miniGameLockType == EMiniGameLockType.LockedForProgress)
                {
                    gameData.levels[lastLevelPlayedIndex + 1].miniGameLockType = EMiniGameLockType.Unlocked;
                    lastLevelUnlocked = lastLevelPlayedIndex + 1;

                    PlayerPrefs.SetInt("LastLevelUnlocked", lastLevelUnlocked);
                    PlayerPrefs.Save();

                    if (gameData.gameProgressType == EGameProgress.OneByOne)
                    {
                        // In OneByOne mode the level just played is relocked, so only the newest
                        // level stays playable.
                        if (gameData.levels[lastLevelPlayedIndex].miniGameLockType == EMiniGameLockType.Unlocked)
                        {
                            gameData.levels[lastLevelPlayedIndex].miniGameLockType = EMiniGameLockType.LockedForProgress;
                        }
                    }
                }

                Debug.Log("LastUnlocked: " + lastLevelUnlocked + "Last played " + lastLevelPlayedIndex);
            }

            GameObject.Find("Canvas").GetComponent<MenuManager>().LoadSceneAndShowTransitionScreen(mapSceneName);
        }
    }

    public void GameProgressCompleted()
    {
        Debug.Log("GameProgressCompleted called");
        gameFinished = true;
        PlayerPrefs.SetString("GameFinished", "true");
        PlayerPrefs.Save();

        // Time-locked levels are left locked.
        for (int i = 0; i < gameData.levels.Count; i++)
        {
            if(gameData.levels[i].miniGameLockType == EMiniGameLockType.LockedForProgress)
            {
                gameData.levels[i].miniGameLockType = EMiniGameLockType.Unlocked;
            }
        }
    }

    public void ResetGameData()
    {
        Debug.Log("Reseting level lock status");
        // Also wipes every MapButtonTimer key.
        PlayerPrefs.DeleteAll();
        lastLevelUnlocked = 0;
        gameFinished = false;

        // Every other level becomes progress-locked, time-locked ones included;
        // lastLevelPlayedIndex and sublevelIndex keep their values.
        gameData.levels[0].miniGameLockType = EMiniGameLockType.Unlocked;

        for (int i = 1; i < gameData.levels.Count; i++)
        {
            gameData.levels[i].miniGameLockType = EMiniGameLockType.LockedForProgress;
        }
    }
}
