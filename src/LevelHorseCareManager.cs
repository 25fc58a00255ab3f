/*
 * Runs a horse care level as a row of phases shown one at a time. Start spawns a random horse,
 * hides every phase but the first and prepares its draggable item. NextPhase slides the current
 * phase out, schedules its deactivation, then shows and enables the next phase. After the last
 * phase it turns on the Next button, the success particles and a sound.
 */
using UnityEngine;

public class LevelHorseCareManager : MonoBehaviour
{
    public Transform characterHolder;
    public GameObject buttonNext;
    public GameObject sucsessParticles;

    [Header("Level configuration")]
    public Transform[] gamePhases;

    [Space(5)]
    public GameObject[] horses;

    int currentPhase;
    int itemsDoneInCurrentPhase = 0;
    int itemsInCurrentPhase;
    int tempPhaseIndex;
    
    Coroutine currentCoroutine;
    // Start is called before the first frame update
    void Start()
    {
        // The index is kept in GlobalVariables, where DressUpLogic reads it to spawn from its own
        // horses array, so both arrays need the same horses in the same order.
        GlobalVariables.instantiatedHorseIndex = Random.Range(0, horses.Length);
        instantiateHorse(GlobalVariables.instantiatedHorseIndex);

        buttonNext.SetActive(false);

        //Deactivate all phases and activate 1st one
        for (int i = 0; i < gamePhases.Length; i++)
        {
            gamePhases[i].gameObject.SetActive(false);
        }

        gamePhases[0].gameObject.SetActive(true);

        if (gamePhases[0].GetComponent<Animator>() != null)
        {
            gamePhases[0].GetComponent<Animator>().Play("PhaseArriveFromLeft");
        }

        //set items in 1st phase to enabled
        if (gamePhases[0].GetChild(1).GetComponent<ItemDrag>() != null)
        {
            // Only the second child of the first phase is prepared here; later phases go through
            // SetPhaseEnabled instead.
            gamePhases[0].GetChild(1).GetComponent<ItemDrag>().Initialize();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void NextPhase()
    {
        //animacja wyjscia
        if (gamePhases[currentPhase].GetComponent<Animator>() != null)
        {
            // The index is kept separately because currentPhase moves on below, before the delayed
            // DeactivatePhaseAfterAnimation runs.
            tempPhaseIndex = currentPhase;

            Invoke("DeactivatePhaseAfterAnimation", gamePhases[currentPhase].GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);

            gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseDepartToLeft");
        }

        // On the last phase currentPhase stays put, so the outgoing phase still departs and
        // AllPhasesDone follows.
        if (currentPhase < gamePhases.Length - 1)
        {
            currentPhase += 1;
            itemsDoneInCurrentPhase = 0;
            gamePhases[currentPhase].gameObject.SetActive(true);

            if (gamePhases[currentPhase].GetComponent<Animator>() != null)
            {
                gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromLeft");
            }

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

    /// <summary>
    /// For each child of the phase, sets dragging through BasicEffects_Other where present and
    /// calls Initialize on any ItemDrag.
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
        buttonNext.SetActive(true);

        sucsessParticles.SetActive(true);
        SoundManager.Instance.Play_BigParticle();

    }

    /// <summary>
    /// Places the horse as the first child of characterHolder, so its other children draw on top,
    /// with scale 1 and position zero.
    /// </summary>
    public void instantiateHorse(int index)
    {
        GameObject clone = Instantiate(horses[index], characterHolder);
        clone.transform.SetAsFirstSibling();
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector2.zero;
    }
}
