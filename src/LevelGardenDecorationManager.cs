/*
 * Runs a garden level in two stages: a series of drag phases, then a decoration picker. Start
 * restores saved decoration choices from GlobalVariables and shows only the first phase. Each
 * finished item calls ItemDoneInPhase; after a phase's last item it schedules NextPhase, which
 * animates the old phase out and brings in the next, and after the final phase calls AllPhasesDone
 * to show the picker and Next button. Every Change method uses the same child-index layout under
 * decorationsButtonsHolder and writes the chosen index back to GlobalVariables.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGardenDecorationManager : MonoBehaviour
{
    public GameObject buttonNext;
    public GameObject sucsessParticles;

    public Transform decorationsHolder;
    public Transform decorationsButtonsHolder;
    public Transform decorationsGlow;
    public Transform targetsHolder;

    [Header("Level configuration")]
    public Transform[] gamePhases;
    /// <summary>
    /// Index into gamePhases of the active phase; it only ever increases and stops at the last
    /// index.
    /// </summary>
    private int currentPhase;
    private int itemsDoneInCurrentPhase;
    private int itemsInCurrentPhase;
    /// <summary>
    /// Holds the departing phase index for the delayed deactivation, because currentPhase is
    /// advanced before that Invoke fires.
    /// </summary>
    private int tempPhaseIndex;

    private Coroutine currentCoroutine;

    void Start()
    {
        buttonNext.SetActive(false);

        // A nonzero counter skips the phases and opens the picker at once. Trace: finishing the
        // phases sets 0 to 1; the next visit skips and sets 2; the one after skips, sets 3 and
        // resets to 0, so the following visit plays the phases again.
        if (GlobalVariables.gardenDecorationCounter != 0)
        {
            GlobalVariables.gardenDecorationCounter++;
            targetsHolder.gameObject.SetActive(false);
            gamePhases[0].transform.parent.gameObject.SetActive(false);
            decorationsGlow.gameObject.SetActive(true);
            decorationsButtonsHolder.gameObject.SetActive(true);
            buttonNext.gameObject.SetActive(true);

            if (GlobalVariables.gardenDecorationCounter >= 3)
            {
                GlobalVariables.gardenDecorationCounter = 0;
            }

            foreach (Transform child in decorationsHolder)
            {
                child.GetComponent<Button>().enabled = true;
            }
        }

        // Reapplying the saved indexes restores the sprites and check marks; each call writes the
        // same index back unchanged.
        ChangeFence(GlobalVariables.fenceIndex);
        ChangeMainDeco(GlobalVariables.mainDecoIndex);
        ChangeChair(GlobalVariables.chairIndex);
        ChangeFlower0(GlobalVariables.flower0Index);
        ChangeFlower1(GlobalVariables.flower1Index);
        ChangeFlower2(GlobalVariables.flower2Index);
        ChangeFlower3(GlobalVariables.flower3Index);
        ChangeFlower4(GlobalVariables.flower4Index);


        // childCount counts every child of ItemsHolder, including ones without ItemDrag, so the
        // phase ends only after ItemDoneInPhase has been called that many times.
        itemsInCurrentPhase = gamePhases[0].FindChild("ItemsHolder").childCount;

        //Disable all phases and Enable first phase
        for (int i = 0; i < gamePhases.Length; i++)
        {
            gamePhases[i].gameObject.SetActive(false);
        }
        gamePhases[0].gameObject.SetActive(true);

        //Item Initialize
        foreach (Transform child in gamePhases[0].FindChild("ItemsHolder"))
        {
            if (child.GetComponent<ItemDrag>() != null)
            {
                child.GetComponent<ItemDrag>().Initialize();
            }
         }
    }

    void Update()
    {

    }

    public void NextPhase()
    {
        // The departing phase is hidden only when it has an Animator; without one it stays active.
        // The clip name is built from the phase tag.
        if(gamePhases[currentPhase].GetComponent<Animator>() != null)
        {
            tempPhaseIndex = currentPhase;
            Invoke("DeactivatePhaseAfterAnimation", 0.8f);
            gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseDepartTo" + gamePhases[currentPhase].tag);
        }

        // On the last phase currentPhase is not advanced and the level is finished instead.
        if (currentPhase < gamePhases.Length - 1)
        {
            currentPhase++;
            itemsDoneInCurrentPhase = 0;
            itemsInCurrentPhase = gamePhases[currentPhase].FindChild("ItemsHolder").childCount;
            gamePhases[currentPhase].gameObject.SetActive(true);
            if (gamePhases[currentPhase].GetComponent<Animator>() != null)
            {
                gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFrom" + gamePhases[currentPhase].tag);
            }
            // Items are initialized only after the phase is activated.
            SetPhaseEnabled(currentPhase, true);
        }
        else
        {
            AllPhasesDone();
        }
    }

    private void DeactivatePhaseAfterAnimation()
    {
        gamePhases[tempPhaseIndex].gameObject.SetActive(false);
    }

    public void ItemDoneInPhase()
    {
        // When the done count reaches the phase's total, the phase change waits 0.5 seconds.
        itemsDoneInCurrentPhase++;
        if (itemsDoneInCurrentPhase >= itemsInCurrentPhase)
        {
            Invoke("NextPhase", 0.5f);
        }
    }

    /// <summary>
    /// The flag only reaches Effect_EnableDragableItem; ItemDrag.Initialize runs whatever its
    /// value.
    /// </summary>
    private void SetPhaseEnabled(int phaseIndex, bool enabled)
    {
        Debug.Log("Phase enabled: " + gamePhases[phaseIndex].name);

        foreach (Transform child in gamePhases[phaseIndex].FindChild("ItemsHolder"))
        {
            if (child.GetComponent<BasicEffects_Other>() != null)
            {
                child.GetComponent<BasicEffects_Other>().Effect_EnableDragableItem(enabled);
            }

            if (child.GetComponent<ItemDrag>() != null)
            {
                child.GetComponent<ItemDrag>().Initialize();
            }
        }
    }

    public void AllPhasesDone()
    {
        Debug.Log("All phases done");
        buttonNext.SetActive(true);
        sucsessParticles.SetActive(true);
        decorationsButtonsHolder.gameObject.SetActive(true);
        decorationsGlow.gameObject.SetActive(true);
        foreach (Transform child in decorationsHolder)
        {
            child.GetComponent<Button>().enabled = true;
        }

        // Counts this completion for the skip cycle checked in Start.
        GlobalVariables.gardenDecorationCounter++;
        SoundManager.Instance.Play_BigParticle();
    }

    /// <summary>
    /// Child 1 of child 0 of decorationsButtonsHolder is the parent of one panel per decoration
    /// group; only the panel at index stays visible.
    /// </summary>
    public void ShowItemsForDecorationGroup(int index)
    {
        foreach (Transform child in decorationsButtonsHolder.GetChild(1).GetChild(0))
        {
            child.gameObject.SetActive(false);
        }
        decorationsButtonsHolder.GetChild(1).GetChild(0).GetChild(index).gameObject.SetActive(true);
    }

    /// <summary>
    /// Copies the Image sprite from child 1 of item itemIndex in group groupIndex onto child
    /// groupIndex of decorationsHolder, and hides that item's LockedItem overlay when it has one.
    /// </summary>
    private void SetItemSprite(int groupIndex, int itemIndex)
    {
        if (decorationsButtonsHolder.GetChild(1).GetChild(0).GetChild(groupIndex).GetChild(itemIndex).Find("LockedItem") != null)
        {
            decorationsButtonsHolder.GetChild(1).GetChild(0).GetChild(groupIndex).GetChild(itemIndex).Find("LockedItem").gameObject.SetActive(false);
        }

        decorationsHolder.GetChild(groupIndex).GetComponent<Image>().sprite =  decorationsButtonsHolder.GetChild(1).GetChild(0).GetChild(groupIndex).GetChild(itemIndex).GetChild(1).GetComponent<Image>().sprite;
    }

    /// <summary>
    /// Every item in the group must have an ItemCheck child; all its marks are cleared, then only
    /// the chosen item's mark is shown.
    /// </summary>
    private void CheckMark(int groupIndex, int itemIndex)
    {
        foreach (Transform child in decorationsButtonsHolder.GetChild(1).GetChild(0).GetChild(groupIndex))
        {
            child.Find("ItemCheck").GetChild(0).gameObject.SetActive(false);
        }
        decorationsButtonsHolder.GetChild(1).GetChild(0).GetChild(groupIndex).GetChild(itemIndex).Find("ItemCheck").GetChild(0).gameObject.SetActive(true);
    }

    //FENCE
    public void ChangeFence(int index)
    {
        // Group indexes are fixed: 0 fence, 1 main decoration, 2 chair, 3 to 7 the five flower
        // slots, so the child order of both holders must match.
        SetItemSprite(0, index);
        CheckMark(0, index);
        GlobalVariables.fenceIndex = index;
    }

    //MAIN DECORATION
    public void ChangeMainDeco(int index)
    {
        SetItemSprite(1, index);
        CheckMark(1, index);
        GlobalVariables.mainDecoIndex = index;
    }

    //CHAIR
    public void ChangeChair(int index)
    {
        SetItemSprite(2, index);
        CheckMark(2, index);
        GlobalVariables.chairIndex = index;
    }

    //FLOWER 1
    public void ChangeFlower0(int index)
    {
        SetItemSprite(3, index);
        CheckMark(3, index);
        GlobalVariables.flower0Index = index;
    }

    //FLOWER 2
    public void ChangeFlower1(int index)
    {
        SetItemSprite(4, index);
        CheckMark(4, index);
        GlobalVariables.flower1Index = index;
    }

    //FLOWER 3
    public void ChangeFlower2(int index)
    {
        SetItemSprite(5, index);
        CheckMark(5, index);
        GlobalVariables.flower2Index = index;
    }


    //FLOWER 4
    public void ChangeFlower3(int index)
    {
        SetItemSprite(6, index);
        CheckMark(6, index);
        GlobalVariables.flower3Index = index;
    }

    //FLOWER 5
    public void ChangeFlower4(int index)
    {
        SetItemSprite(7, index);
        CheckMark(7, index);
        GlobalVariables.flower4Index = index;
    }

    

    /// <summary>
    /// Shows or hides the first child of each item in the first phase's ItemsHolder.
    /// </summary>
    public void TrashIndicators(bool b)
    {
        foreach (Transform child in gamePhases[0].Find("ItemsHolder"))
        {
            child.GetChild(0).gameObject.SetActive(b);
        }
    }
}
