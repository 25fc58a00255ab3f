/*
 * Lays out the level map from MiniGameManager's level data. Button i shows the lock state of level
 * i, a car animation is posed at the furthest unlocked level and the scroll view is moved near it.
 * StartLevel records the chosen level in MiniGameManager's static fields before loading its scene,
 * and MiniGameFinished reads them when the level ends. The remaining public methods forward timer
 * and unlock actions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapManager : MonoBehaviour
{
    public Animator carAnimator;
    public ScrollRect scrollRect;
    public List<Transform> levelButtons;
    public MenuManager menuManager;
    private EMiniGameLockType tempLockType;
    private bool gameOverShown = false;

    private Transform scrollTransform;
    private RectTransform scrollContent;
    private Vector3 levelPositionInScroll;
    private Vector3 targetPositionInScroll;
    private Vector3 difference;
    private Vector3 newAnchorPosition;
    private float prevValue = 0;

    private void Start()
    {
       scrollTransform = scrollRect.transform;
       scrollContent = scrollRect.content;

        // The flag is kept as the string "true", as MiniGameManager stores its finished flag.
        if (PlayerPrefs.HasKey("GameOverShown") && PlayerPrefs.GetString("GameOverShown") == "true")
        {
            gameOverShown = true;
        }

        RefreshMapButtons();

        if (!MiniGameManager.gameFinished)
        {
            carAnimator.SetInteger("Counter", MiniGameManager.lastLevelUnlocked);
            // A normalized time of 1 jumps to the clip's last frame, so a lastLevelUnlocked of 3
            // poses the car at the end of CarMap3.
            carAnimator.Play("CarMap" + MiniGameManager.lastLevelUnlocked.ToString(), 0, 1f);
        }
        else if(!gameOverShown)
        {
            carAnimator.SetInteger("Counter", 9);
            carAnimator.Play("CarMap9", 0, 1f);
        }


        // A vertical normalized position of 0 is the bottom of the content; levels 0 to 2 keep the
        // default scroll position.
        if (MiniGameManager.gameFinished || MiniGameManager.lastLevelUnlocked == 8)
        {
            scrollRect.verticalNormalizedPosition = 0f;
        }
        else if(MiniGameManager.lastLevelUnlocked > 2)
        {
            PositionMapToLastUnlockedLevel(MiniGameManager.lastLevelUnlocked);
        }
    }

    public void RefreshMapButtons()
    {
        Debug.Log("Refreshing buttons");

        // Levels are read by the same index, so the level list needs at least as many entries as
        // there are buttons.
        for (int i = 0; i < levelButtons.Count; i++)
        {
            LockButton(i);
        }
    }

    private void LockButton(int index)
    {
        tempLockType = MiniGameManager.Instance.gameData.levels[index].miniGameLockType;
        switch (tempLockType)
        {
            case EMiniGameLockType.Unlocked:
                levelButtons[index].GetComponent<Button>().interactable = true;
                levelButtons[index].Find("FlagLevel/Flag").GetChild(0).gameObject.SetActive(false);
                levelButtons[index].Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled = true;
                // A negative swapWithButton means no swap. With 5 on level 4, unlocking level 4
                // shows its button and hides button 5. After the game is finished no swap is made.
                if (MiniGameManager.Instance.gameData.levels[index].swapWithButton >= 0 && !MiniGameManager.gameFinished)
                {
                    levelButtons[index].gameObject.SetActive(true);
                    levelButtons[MiniGameManager.Instance.gameData.levels[index].swapWithButton].gameObject.SetActive(false);
                }
                break;
            case EMiniGameLockType.LockedForProgress:
                levelButtons[index].GetComponent<Button>().interactable = false;
                levelButtons[index].Find("FlagLevel/Flag").GetChild(0).gameObject.SetActive(true);
                levelButtons[index].Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled = false;
                break;
            case EMiniGameLockType.LockedForPeriodOfTime:
                levelButtons[index].GetComponent<Button>().interactable = false;
                levelButtons[index].Find("FlagLevel/Flag").GetChild(0).gameObject.SetActive(true);
                // The time lock also shows the flag's second child, which UnlockButtonfromTimer
                // hides again.
                levelButtons[index].Find("FlagLevel/Flag").GetChild(1).gameObject.SetActive(true);
                levelButtons[index].Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled = false;
                break;
            default:
                break;
        }
    }

    public void StartLevel(int index)
    {
        MiniGameManager.lastLevelPlayedIndex = index;
        // Resetting the sub-level index makes the first sub-level scene follow this level.
        MiniGameManager.sublevelIndex = 0;
        menuManager.LoadSceneAndShowTransitionScreen(MiniGameManager.Instance.gameData.levels[index].levelName);
    }

    public void PositionMapToLastUnlockedLevel(int index)
    {
        // Only the vertical gap between the button's second child and the scroll view is applied
        // to the content, so the level lines up with the scroll view. A button at y -800 with the
        // view at 0 moves the content up by 800.
        levelPositionInScroll = levelButtons[index].transform.GetChild(1).position;
        targetPositionInScroll = scrollTransform.position;

        difference = targetPositionInScroll - levelPositionInScroll;
        difference.x = 0;
        difference.z = 0;

        newAnchorPosition = scrollContent.position + difference;
        scrollContent.position = newAnchorPosition;
    }

    public void RewardTimeForVideo(int index)
    {
        // The button must carry a MapButtonTimer; the call takes 30 minutes off its running wait.
        levelButtons[index].GetComponent<MapButtonTimer>().RewardTime();
    }

    public void UnlockButtonfromTimer(int index)
    {
        levelButtons[index].GetComponent<Button>().interactable = true;
        levelButtons[index].Find("FlagLevel/Flag").GetChild(0).gameObject.SetActive(false);
        levelButtons[index].Find("FlagLevel/Flag").GetChild(1).gameObject.SetActive(false);
        levelButtons[index].Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled = true;
        // Stored on the shared level data, so a later RefreshMapButtons keeps this level unlocked.
        MiniGameManager.Instance.gameData.levels[index].miniGameLockType = EMiniGameLockType.Unlocked;
    }

    public void UnlockButton()
    {
        MiniGameManager.Instance.GameProgressCompleted();
    }

    public void ResetButton()
    {
        MiniGameManager.Instance.ResetGameData();
    }

}
