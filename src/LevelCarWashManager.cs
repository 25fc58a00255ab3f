/*
 * Runs a car wash level as a row of phase objects shown one after another. Start hides every phase
 * except index 3, brings in phase 0 with its arrive animation and readies its dragging. Each
 * NextPhase call moves the counter on, sends the previous phase out by animation, brings in the
 * next one and re-initializes its draggable children. The fifth call shows the level-complete
 * popup and the success particles.
 */
using UnityEngine;

public class LevelCarWashManager : MonoBehaviour
{
    public Transform characterHolder;
    public int rewardCoins;
    public GameObject sucsessParticles;
    Coroutine currentCoroutine;

    int currentPhase;
    int itemsDoneInCurrentPhase;
    int itemsInCurrentPhase;
    int tempPhaseIndex;

    [Header("Level configuration")]
    public Transform[] gamePhases;

    private void Start()
    {
        itemsInCurrentPhase = gamePhases[0].GetChild(0).childCount;
        for (int o = 0; o < gamePhases.Length; o++)
        {
            // Phase 3 stays active from the start, which is why NextPhase case 3 enables it
            // without activating it.
            if(o != 3)
            {
                gamePhases[o].gameObject.SetActive(false);
            }
        }

        gamePhases[0].gameObject.SetActive(true);

        if (gamePhases[0].GetComponent<Animator>() != null)
        {
            gamePhases[0].GetComponent<Animator>().Play("PhaseArriveFromLeft");
        }
        // Phase 0 readies only the ItemDrag on its second child here; later phases go through
        // SetPhaseEnabled, which initializes every child.
        if (gamePhases[0].GetChild(1).GetComponent<ItemDrag>() != null)
        {
            gamePhases[0].GetChild(1).GetComponent<ItemDrag>().Initialize();
        }
    }

    public void NextPhase()
    {
        // currentPhase starts at 0, so the first call runs case 1 and the fifth runs case 5; any
        // later call falls to default.
        currentPhase++;
        itemsDoneInCurrentPhase = 0;
        // The range check stops the call that ends the level from indexing past the array; when
        // there are five phases, case 5 has no phase 5.
        if (currentPhase < gamePhases.Length)
        {
            itemsInCurrentPhase = gamePhases[currentPhase].GetChild(0).childCount;
        }
        switch (currentPhase)
        {
            case 1:
                if (gamePhases[0].GetComponent<Animator>() != null)
                {
                    // Invoke passes no arguments, so the phase to hide waits in tempPhaseIndex
                    // until DeactivatePhaseAfterAnimation runs. The Invoke is scheduled before the
                    // depart clip is played.
                    tempPhaseIndex = 0;
                    Invoke("DeactivatePhaseAfterAnimation", gamePhases[0].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                    gamePhases[0].GetComponent<Animator>().Play("PhaseDepartToLeft");
                }
                gamePhases[currentPhase].gameObject.SetActive(true);
                if (gamePhases[currentPhase].GetComponent<Animator>() != null)
                {
                    gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromLeft");
                }
                    SetPhaseEnabled(currentPhase, true);
                break;
            case 2:
                if (gamePhases[1].GetComponent<Animator>() != null)
                {
                    tempPhaseIndex = 1;
                    Invoke("DeactivatePhaseAfterAnimation", gamePhases[1].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                    gamePhases[1].GetComponent<Animator>().Play("PhaseDepartToLeft");
                }
                gamePhases[currentPhase].gameObject.SetActive(true);
                if (gamePhases[currentPhase].GetComponent<Animator>() != null)
                {
                    gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromRight");
                }
                SetPhaseEnabled(currentPhase, true);
                break;
            // Phase 3 is already active from Start, so here it is only enabled, and the first
            // child of its first drag target is switched on.
            case 3:
                if (gamePhases[2].GetComponent<Animator>() != null)
                {
                    tempPhaseIndex = 2;
                    Invoke("DeactivatePhaseAfterAnimation", gamePhases[2].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                    gamePhases[2].GetComponent<Animator>().Play("PhaseDepartToRight");
                }
                SetPhaseEnabled(currentPhase, true);
                gamePhases[currentPhase].GetChild(0).GetComponent<ItemDrag>().targets[0].transform.GetChild(0).gameObject.SetActive(true);
                break;
            // Phase 3 is not sent out here, so phase 4 arrives while phase 3 stays active.
            case 4:
                gamePhases[currentPhase].gameObject.SetActive(true);
                if (gamePhases[currentPhase].GetComponent<Animator>() != null)
                {
                    gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromRight");
                }
                SetPhaseEnabled(currentPhase, true);
                gamePhases[currentPhase].GetChild(0).GetComponent<ItemDrag>().targets[0].transform.GetChild(0).gameObject.SetActive(true);
                break;
            // The last phase leaves and the level finishes at once, without waiting for the depart
            // animation.
            case 5:
                if (gamePhases[4].GetComponent<Animator>() != null)
                {
                    tempPhaseIndex = 4;
                    Invoke("DeactivatePhaseAfterAnimation", gamePhases[4].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                    gamePhases[4].GetComponent<Animator>().Play("PhaseDepartToRight");
                }
                AllPhasesDone();
                break;
            default:
                break;
        }
    }

    private void DeactivatePhaseAfterAnimation()
    {
        gamePhases[tempPhaseIndex].gameObject.SetActive(false);
    }

    /// <summary>
    /// Only direct children of the phase are visited. The enabled flag reaches BasicEffects_Other,
    /// while each ItemDrag child is initialized whatever the flag.
    /// </summary>
    void SetPhaseEnabled(int phaseIndex, bool enabled)
    {
        Debug.Log("Phase enabled: " + gamePhases[phaseIndex].name);
        for (int i = 0; i < gamePhases[phaseIndex].childCount; i++)
        {
            if (gamePhases[phaseIndex].GetChild(i).GetComponent<BasicEffects_Other>() != null)
            {
                gamePhases[phaseIndex].GetChild(i).GetComponent<BasicEffects_Other>().Effect_EnableDragableItem(enabled);
            }

            if (gamePhases[phaseIndex].GetChild(i).GetComponent<ItemDrag>() != null)
            {
                gamePhases[phaseIndex].GetChild(i).GetComponent<ItemDrag>().Initialize();
            }
        }
    }

    public void AllPhasesDone()
    {
        Debug.Log("All phases done");
        // Needs an object named Canvas with a MenuManager in the loaded scene; the sound is
        // skipped when no SoundManager instance exists.
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowLevelCompletedPopUp(rewardCoins);
        sucsessParticles.SetActive(true);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_BigParticle();
        }
    }
}
