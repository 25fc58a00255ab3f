/*
 * Runs a three-step sorting level around the baskets under stand. Start shuffles basket positions,
 * gives each basket a produce type and starts a coroutine that spawns itemsPerBasket items per
 * type, placing each one in a basket of another type for the player to drag home. In the next
 * step, one placed item per basket turns rotten and must be dragged to phase 1's target. In the
 * last step, a fresh item is spawned for each free slot. ItemDoneInPhase counts completions from
 * each item's itemDone event and calls NextPhase when the count matches the phase total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class StandClassificationManager : MonoBehaviour
{
    public int rewardCoins;
    public GameObject sucsessParticles;

    [Header("Level configuration")]
    public GameObject itemPrefab;
    public int itemsPerBasket;
    public Transform[] gamePhases;
    public Transform stand;
    public FruitAndVegStruct[] fruitsAndVegs;


    private int currentPhase;
    private int itemsDoneInCurrentPhase;
    private int itemsInCurrentPhase;
    private int tempPhaseIndex;
    private int tmpRnd;
    private GameObject tmpItem;
    private WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    /// <summary>
    /// Filled from stand's children in order. Basket i keeps fruitsAndVegs[i] throughout, so
    /// fruitsAndVegs needs at least as many entries as there are baskets.
    /// </summary>
    private List<Transform> baskets = new List<Transform>();

    // Use this for initialization
    void Start()
    {
        foreach (Transform t in stand)
        {
            baskets.Add(t);
        }
        Debug.Log("Baskets count: " + baskets.Count);

        ShuffleBaskets();

        for (int i = 0; i < baskets.Count; i++)
        {
            baskets[i].GetComponent<BasketClass>().SetBasketItemsSprites(fruitsAndVegs[i]);
        }
        StartCoroutine(CInitializePhaseOne());
    }



    public void NextPhase()
    {
        currentPhase++;
        switch (currentPhase)
        {
            case 1:
                // Basket colliders stay off while rotten items are sorted; CInitializePhaseThree
                // turns them back on.
                foreach (Transform t in baskets)
                {
                    t.GetComponent<Collider2D>().enabled = false;
                }

                itemsDoneInCurrentPhase = 0;
                // One rotten item per basket is expected, matching RottenFruit, which turns at
                // most one item per basket.
                itemsInCurrentPhase = baskets.Count;
                Debug.Log("itemsincurfphasdphas " + itemsInCurrentPhase);

                RottenFruit();

                gamePhases[currentPhase].gameObject.SetActive(true);

                if (gamePhases[currentPhase].GetComponent<Animator>() != null)
                {
                    gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromRight");
                }
                break;

            case 2:
                itemsDoneInCurrentPhase = 0;
                // Starts at zero and is increased by CInitializePhaseThree for each item it
                // spawns.
                itemsInCurrentPhase = 0;
                StartCoroutine(CInitializePhaseThree());
                break;

            case 3:
                AllPhasesDone();
                break;

            default:
                break;
        }

    }




    public void ItemDoneInPhase()
    {
        itemsDoneInCurrentPhase++;
        Debug.Log("Items done: " + itemsDoneInCurrentPhase + " of: " + itemsInCurrentPhase);

        // Uses ==, so the count must land exactly on the phase total; NextPhase follows 0.2
        // seconds later.
        if (itemsDoneInCurrentPhase == itemsInCurrentPhase)
        {
            Invoke("NextPhase", 0.2f);
        }

    }

    private void SetPhaseEnabled(int phaseIndex, bool enabled)
    {
        Debug.Log("Phase enabled: " + gamePhases[phaseIndex].name);

        for (int i = 0; i < gamePhases[phaseIndex].childCount; i++)
        {
            if (gamePhases[phaseIndex].GetChild(i).GetComponent<BasicEffects_Other>() != null)
            {
                gamePhases[phaseIndex].GetChild(i).GetComponent<BasicEffects_Other>().Effect_EnableDragableItem(enabled);
            }
        }
    }

    public void AllPhasesDone()
    {
        Debug.Log("All phases done");
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowLevelCompletedPopUp(rewardCoins);
        sucsessParticles.SetActive(true);
        SoundManager.Instance.Play_BigParticle();
    }

    private void ShuffleBaskets()
    {
        // Swaps world positions, not list entries, so list order and each basket's produce type
        // stay fixed while the baskets move on screen. Each index i swaps with a random index from
        // i to the last, a Fisher–Yates pass over positions.
        for (int i = 0; i < baskets.Count; i++)
        {
            Transform tempBasket = baskets[i];
            Vector3 tempPosition = tempBasket.position;
            int randomIndex = Random.Range(i, baskets.Count);
            baskets[i].position = baskets[randomIndex].position;
            baskets[randomIndex].position = tempPosition;
        }
    }

    private IEnumerator CInitializePhaseOne()
    {
        // Spawns baskets.Count × itemsPerBasket items; for example, 3 baskets with 2 each give 6.
        // They must be the only children of ItemsHolder, because the loop below reads them back by
        // index.
        for (int i = 0; i < baskets.Count * itemsPerBasket; i++)
        {
            tmpItem = Instantiate(itemPrefab, gamePhases[0].Find("ItemsHolder"));
            tmpItem.name = "ItemFruit";
            tmpItem.transform.localScale = Vector3.one;
            tmpItem.GetComponent<ItemDrag>().itemDone.AddListener(ItemDoneInPhase);
        }
        // Waits a frame before the new items are read back and placed.
        yield return waitForEndOfFrame;

        for (int i = 0; i < baskets.Count; i++)
        {
            // The block starting at i·itemsPerBasket holds the items of type i; with 2 per basket,
            // basket 1 owns items 2 and 3.
            for (int j = (i * itemsPerBasket); j < (i * itemsPerBasket) + itemsPerBasket; j++)
            {
                tmpItem = gamePhases[0].Find("ItemsHolder").GetChild(j).gameObject;
                tmpRnd = Random.Range(0, baskets.Count);
                // An item must start in another basket that still has room. If the random pick
                // fails, the first other non-full basket is used; if none exists, the random pick
                // is kept.
                if (tmpRnd == i || baskets[tmpRnd].GetComponent<BasketClass>().basketIsFull)
                {
                    for (int k = 0; k < baskets.Count; k++)
                    {
                        if (k != i && !baskets[k].GetComponent<BasketClass>().basketIsFull)
                        {
                            tmpRnd = k;
                            break;
                        }
                    }
                }

                tmpItem.GetComponent<Image>().sprite = fruitsAndVegs[i].mainSprite;
                tmpItem.transform.Find("Rotten").GetComponent<Image>().sprite = fruitsAndVegs[i].rottenSprite;
                // The drop target is the item's own type's basket, while its start slot is in
                // basket tmpRnd.
                tmpItem.GetComponent<ItemDrag>().targets.Add(baskets[i].GetComponent<Collider2D>());
                baskets[tmpRnd].GetComponent<BasketClass>().SetItemStartPosition(tmpItem.transform);
            }
        }

        yield return waitForEndOfFrame;

        for (int i = 0; i < gamePhases[0].Find("ItemsHolder").childCount; i++)
        {
            gamePhases[0].Find("ItemsHolder").GetChild(i).GetComponent<ItemDrag>().Initialize();
        }

        yield return waitForEndOfFrame;

        itemsDoneInCurrentPhase = 0;
        // The phase total is the number of items spawned.
        itemsInCurrentPhase = gamePhases[0].Find("ItemsHolder").childCount;

        for (int i = 0; i < gamePhases.Length; i++)
        {
            gamePhases[i].gameObject.SetActive(false);
        }

        gamePhases[0].gameObject.SetActive(true);

        if (gamePhases[0].GetComponent<Animator>() != null)
        {
            gamePhases[0].GetComponent<Animator>().Play("PhaseArriveFromTop");
        }

        // Item colliders turn on half a second after phase 0 starts arriving.
        Invoke("EnableItemColliders", 0.5f);
    }

    private void EnableItemColliders()
    {
        // Treats the first child of phase 0 as its ItemsHolder.
        foreach (Transform t in gamePhases[0].GetChild(0))
        {
            t.GetComponent<Collider2D>().enabled = true;
        }
    }

    private void RottenFruit()
    {
        Transform tmpT;
        for (int i = 0; i < baskets.Count; i++)
        {
            // Slots are scanned from the last one down to index 1; j > 0 leaves slot 0 out. A slot
            // with two children holds, next to its TargetImage, an item reparented there by
            // BasketClass.CMoveTowards.
            for (int j = baskets[i].GetChild(0).childCount - 1; j > 0; j--)
            {
                if (baskets[i].GetChild(0).GetChild(j).childCount == 2)
                {
                    tmpT = baskets[i].GetChild(0).GetChild(j).GetChild(1);
                    // The item's first child softly appears while the item itself fades out.
                    tmpT.GetChild(0).GetComponent<BasicEffects_Other>().Effect_SoftAppear(0.02f);
                    tmpT.GetComponent<BasicEffects_Other>().Effect_FadeOut(0.02f);
                    tmpT.GetComponent<Image>().raycastTarget = true;
                    // From here the item counts only when dropped on phase 1's first child, and it
                    // returns to its start when dropped anywhere else.
                    tmpT.GetComponent<ItemDrag>().targets.Clear();
                    tmpT.GetComponent<ItemDrag>().targets.Add(gamePhases[1].GetChild(0).GetComponent<Collider2D>());
                    tmpT.GetComponent<ItemDrag>().Initialize();
                    tmpT.GetComponent<ItemDrag>().ItemReset();
                    tmpT.GetComponent<ItemDrag>().backToStartPosition = true;
                    // Moves the slot last among its siblings so the item draws above the other
                    // slots.
                    tmpT.parent.SetAsLastSibling();
                    break;
                }
            }
        }
    }

    private IEnumerator CInitializePhaseThree()
    {
        yield return waitForEndOfFrame;

        for (int i = 0; i < baskets.Count; i++)
        {
            // Every slot still free after phase one gets a new item of that basket's type, so this
            // phase's total is the number of free slots across all baskets. Slots of rotten items
            // stay marked taken and get no item.
            foreach (KeyValuePair<Transform, bool> entry in baskets[i].GetComponent<BasketClass>().availableTargets)
            {
                if (!entry.Value)
                {
                    tmpItem = Instantiate(itemPrefab, gamePhases[2].GetChild(0).Find("ItemsHolder"));
                    tmpItem.name = "ItemFruit";
                    // Placed at a random local position within 180 by 70 units.
                    tmpItem.transform.localPosition = new Vector2(UnityEngine.Random.Range(0f, 180f), UnityEngine.Random.Range(0f, 70f));
                    tmpItem.transform.localScale = Vector3.one;

                    tmpItem.GetComponent<Image>().sprite = fruitsAndVegs[i].mainSprite;
                    tmpItem.GetComponent<ItemDrag>().targets.Add(baskets[i].GetComponent<Collider2D>());
                    tmpItem.GetComponent<Collider2D>().enabled = true;
                    tmpItem.GetComponent<ItemDrag>().Initialize();
                    tmpItem.GetComponent<ItemDrag>().itemDone.AddListener(ItemDoneInPhase);

                    itemsInCurrentPhase++;
                }
            }
            baskets[i].GetComponent<Collider2D>().enabled = true;
        }



        yield return waitForEndOfFrame;

        // Phases 1 and 2 both need an Animator here, because these calls have no null checks.
        gamePhases[currentPhase - 1].GetComponent<Animator>().Play("PhaseDepartToRight");

        gamePhases[currentPhase].gameObject.SetActive(true);
        gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArriveFromLeft");
    }
}
