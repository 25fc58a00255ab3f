/*
 * Runs a planting level as a chain of phases in gamePhases, each holding its draggable items under
 * an ItemsHolder child. Items report completion through ItemDoneInPhase, which counts them and,
 * once the phase's total is reached, calls NextPhase a second later. NextPhase slides the previous
 * phase out, brings the next one in and applies that step's extra setup. SelectCrops records the
 * chosen crop, and GrowCrops advances its growth animation as progress accumulates. After the last
 * phase the level-completed pop-up appears with rewardCoins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelPlantingManager : MonoBehaviour
{
    public int rewardCoins;
    public GameObject SucsessParticles;

    [Header("Level configuration")]
    public Transform growingCropsHolder;
    public Transform seedsLabelHolder;
    public Transform seedsLabelHolder2;
    public ParticleSystemRenderer cropsParticle;
    public Material[] cropsMaterials;
    /// <summary>
    /// Entry i is phase i. NextPhase activates indices 1–4, and its step 5 ends the level.
    /// </summary>
    public Transform[] gamePhases;

    private int currentPhase;
    private int itemsDoneInCurrentPhase;
    /// <summary>
    /// Usually the child count of the phase's first child, but phase 4 overrides it with 5.
    /// </summary>
    private int itemsInCurrentPhase;
    /// <summary>
    /// Remembers which phase the delayed DeactivatePhaseAfterAnimation will hide, since Invoke
    /// passes no arguments; each transition overwrites it.
    /// </summary>
    private int tempPhaseIndex;
    private int chosenCrops;
    /// <summary>
    /// Growth accumulated by GrowCrops. cropsGrowCurrentPhase tracks the stage (0, 1 or 2) the crop
    /// animators were last set to.
    /// </summary>
    private float cropsGrowCounter;
    private int cropsGrowCurrentPhase;

    private Coroutine currentCoroutine;



    void Start()
    {
        // Phase 0's item total is read before the loop below deactivates every phase.
        itemsInCurrentPhase = gamePhases[0].GetChild(0).childCount;
        for (int i = 0; i < gamePhases.Length; i++)
        {
            gamePhases[i].gameObject.SetActive(false);
        }

        gamePhases[0].gameObject.SetActive(true);

        if (gamePhases[0].GetComponent<Animator>() != null)
        {
            gamePhases[0].GetComponent<Animator>().Play("PhaseArriveFromLeft");
        }

        foreach (Transform t in gamePhases[0].FindChild("ItemsHolder"))
        {
            if (t.GetComponent<BasicEffects_Other>() != null)
            {
                // Passes this component's own enabled flag, which is true while the script is
                // running.
                t.GetComponent<BasicEffects_Other>().Effect_EnableDragableItem(enabled);
            }
            if (t.GetComponent<ItemDrag>() != null)
            {
                t.GetComponent<ItemDrag>().Initialize();
            }
        }
    }

    public void NextPhase()
    {
        currentPhase++;
        itemsDoneInCurrentPhase = 0;

        // The guard skips the count once currentPhase passes the last phase. With five phases that
        // is step 5, which only ends the level.
        if (currentPhase < gamePhases.Length)
        {
            itemsInCurrentPhase = gamePhases[currentPhase].GetChild(0).childCount;
        }

        // Cases 1–4 share one pattern: schedule the previous phase to be hidden, play its
        // departure, activate and animate the new phase, then enable its items.
        switch (currentPhase)
        {
            case 1:
                if (gamePhases[currentPhase - 1].GetComponent<Animator>() != null)
                {
                    tempPhaseIndex = currentPhase - 1;
                    Invoke("DeactivatePhaseAfterAnimation", gamePhases[currentPhase - 1].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                    gamePhases[currentPhase - 1].GetComponent<Animator>().Play("PhaseDepartToLeft");
                }

                gamePhases[currentPhase].gameObject.SetActive(true);

                if (gamePhases[currentPhase].GetComponent<Animator>() != null)
                {
                    gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromLeft");
                }

                SetPhaseEnabled(currentPhase, true);
                break;



            case 2:
                // Shovel and seed targets in this step switch to finishing after an item stays on
                // them for 0.5 seconds.
                foreach (Transform t in GameObject.Find("ItemShovelAndSeedTargets").transform)
                {
                    t.GetComponent<TargetCondition_FinishAfterPeriodOfTime>().effectTriggerEnum = EEffectTriggerEnum.OnTriggerStay;
                    t.GetComponent<TargetCondition_FinishAfterPeriodOfTime>().periodOfTime = .5f;
                }

                if (gamePhases[currentPhase - 1].GetComponent<Animator>() != null)
                {
                    tempPhaseIndex = currentPhase - 1;
                    Invoke("DeactivatePhaseAfterAnimation", gamePhases[currentPhase - 1].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                    gamePhases[currentPhase - 1].GetComponent<Animator>().Play("PhaseDepartToLeft");
                }

                gamePhases[currentPhase].gameObject.SetActive(true);

                if (gamePhases[currentPhase].GetComponent<Animator>() != null)
                {
                    gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromLeft");
                }

                SetPhaseEnabled(currentPhase, true);
                break;



            case 3:
                if (gamePhases[currentPhase - 1].GetComponent<Animator>() != null)
                {
                    tempPhaseIndex = currentPhase - 1;
                    Invoke("DeactivatePhaseAfterAnimation", gamePhases[currentPhase - 1].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                    gamePhases[currentPhase - 1].GetComponent<Animator>().Play("PhaseDepartToLeft");
                }

                gamePhases[currentPhase].gameObject.SetActive(true);

                if (gamePhases[currentPhase].GetComponent<Animator>() != null)
                {
                    gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromLeft");
                }

                SetPhaseEnabled(currentPhase, true);
                Debug.Log("Chosen crops: " + chosenCrops);
                // chosenCrops comes from SelectCrops and stays 0 if that was never called. The
                // RaycastBlock shown here is hidden again 1.6 seconds into phase 4.
                growingCropsHolder.GetChild(chosenCrops).gameObject.SetActive(true);
                growingCropsHolder.Find("RaycastBlock").gameObject.SetActive(true);
                break;




            case 4:
                // This is set after the child count read above, so phase 4 always needs five
                // completions.
                itemsInCurrentPhase = 5;
                if (gamePhases[currentPhase - 1].GetComponent<Animator>() != null)
                {
                    tempPhaseIndex = currentPhase - 1;
                    Invoke("DeactivatePhaseAfterAnimation", gamePhases[currentPhase - 1].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                    gamePhases[currentPhase - 1].GetComponent<Animator>().Play("PhaseDepartToLeft");
                }

                gamePhases[currentPhase].gameObject.SetActive(true);

                if (gamePhases[currentPhase].GetComponent<Animator>() != null)
                {
                    gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromLeft");
                }

                SetPhaseEnabled(currentPhase, true);
                Invoke("DeactivateBlockAfterAnimation", 1.6f);
                break;




            case 5:
                if (gamePhases[currentPhase - 1].GetComponent<Animator>() != null)
                {
                    tempPhaseIndex = currentPhase - 1;
                    Invoke("DeactivatePhaseAfterAnimation", gamePhases[currentPhase - 1].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                    gamePhases[currentPhase - 1].GetComponent<Animator>().Play("PhaseDepartToLeft");
                }
                // Step 5 activates no phase; the last phase departs and the completion pop-up
                // follows.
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

    private void DeactivateBlockAfterAnimation()
    {
        growingCropsHolder.Find("RaycastBlock").gameObject.SetActive(false);
    }

    public void ItemDoneInPhase()
    {
        itemsDoneInCurrentPhase++;
        Debug.Log("Item done in phase " + itemsDoneInCurrentPhase + " of " + itemsInCurrentPhase);

        if (itemsDoneInCurrentPhase >= itemsInCurrentPhase)
        {
            // NextPhase runs one second after the completion that reaches the total, while the
            // sound below plays for every completion.
            Invoke("NextPhase", 1f);
        }

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_Complete();
        }

    }

    private void SetPhaseEnabled(int phaseIndex, bool enabled)
    {
        Debug.Log("Phase enabled: " + gamePhases[phaseIndex].name);
        // Items are looked up under the phase's ItemsHolder child; an item lacking either
        // component simply skips that step.
        foreach (Transform t in gamePhases[phaseIndex].FindChild("ItemsHolder"))
        {
            if (t.GetComponent<BasicEffects_Other>() != null)
            {
                t.GetComponent<BasicEffects_Other>().Effect_EnableDragableItem(enabled);
            }
            if (t.GetComponent<ItemDrag>() != null)
            {
                t.GetComponent<ItemDrag>().Initialize();
            }
        }
    }



    public void AllPhasesDone()
    {
        Debug.Log("All phases done");
        // Expects a GameObject named Canvas that carries a MenuManager.
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowLevelCompletedPopUp(rewardCoins);
        SucsessParticles.SetActive(true);

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_BigParticle();
        }

    }

    /// <summary>
    /// The same index i is used for both label holders, cropsMaterials and, later in NextPhase and
    /// GrowCrops, growingCropsHolder, so all of them must list crops in the same order.
    /// </summary>
    public void SelectCrops(int i)
    {
        chosenCrops = i;
        seedsLabelHolder.GetChild(i).gameObject.SetActive(true);
        seedsLabelHolder2.GetChild(i).gameObject.SetActive(true);
        cropsParticle.material = cropsMaterials[i];
    }

    /// <summary>
    /// The else-if lets a call advance at most one stage. From a counter of 0, one call with 2.5
    /// sets stage 1, and the next call, even with 0, sets stage 2. After stage 2, calls only add to
    /// the counter.
    /// </summary>
    public void GrowCrops(float cnt)
    {
        cropsGrowCounter += cnt;
        if (cropsGrowCounter >= 1f && cropsGrowCurrentPhase == 0)
        {
            // Each crop under the chosen holder keeps its Animator on its first child.
            for (int i = 0; i < growingCropsHolder.GetChild(chosenCrops).childCount; i++)
            {
                growingCropsHolder.GetChild(chosenCrops).GetChild(i).GetChild(0).GetComponent<Animator>().SetInteger("CropPhase",1);
            }
            cropsGrowCurrentPhase = 1;
        }
        else if (cropsGrowCounter >= 2f && cropsGrowCurrentPhase == 1)
        {
            for (int i = 0; i < growingCropsHolder.GetChild(chosenCrops).childCount; i++)
            {
                growingCropsHolder.GetChild(chosenCrops).GetChild(i).GetChild(0).GetComponent<Animator>().SetInteger("CropPhase", 2);
            }
            cropsGrowCurrentPhase = 2;
        }
    }
}
