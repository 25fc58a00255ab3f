/*
 * Runs a shelf sorting level. Awake picks numberOfSupplies random supply sprites, and Start spawns
 * one draggable box per sprite plus the first shelf set and its background element. Each box's
 * itemDone event calls NextShelf, which scrolls shelves and background left in CMoveShelfs and
 * then builds the next shelf set, or after the last box adds the closing background element. When
 * a scroll ends, the next box becomes draggable and the next targets are computed; after the last
 * scroll the completion pop-up, particles and sound are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShelfClassificationLevelManager : MonoBehaviour
{
    [Header("Animators")]
    public Animator wheelsAnimator;

    [Header("End Game")]
    public int rewardCoins;
    public GameObject sucsessParticles;

    [Header("Supplies")]
    public int numberOfSupplies;

    [Header("Instantiate Boxes")]
    public Transform supplyBoxesHolder;
    public GameObject supplyBoxPrefab;

    [Header("Instantiate Shelfs")]
    public Transform shelfsHolder;
    public GameObject shelfSetPrefab;
    [Range(100f, 1000f)]
    public float shelfSpeed = 320f;

    [Header("Instantiate Bg")]
    public Transform bgElementsHolder;
    public GameObject[] bgElementsPrefabs;
    public GameObject lastBgElementPrefab;

    public List<Sprite> supplies = new List<Sprite>();

    /// <summary>
    /// Boxes are kept in the same order as chosenSupplies, so index i is the box for shelf set i.
    /// </summary>
    private List<GameObject> chosenSuppliesObjects = new List<GameObject>();
    private List<Sprite> chosenSupplies = new List<Sprite>();

    private int currentShelf;
    private GameObject clone;
    private int tmpRnd, tmpRndShelf;

    /// <summary>
    /// Cumulative anchored X targets. Each UpdateTargetXPositions call moves them one shelf width
    /// plus spacing, and one background width, further to the left.
    /// </summary>
    private float shelfsTargetX = 0;
    private float bgTargetX = 0;
    private bool allShelfsDone = false;

    private WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
    private WaitForFixedUpdate waitForFixedUpdate = new WaitForFixedUpdate();
    #region Unity

    private void Awake()
    {
        currentShelf = 0;

        //prepare supply boxes
        for (int i = 0; i < numberOfSupplies; i++)
        {
            // Picks may repeat, so two boxes can carry the same supply.
            tmpRnd = Random.Range(0, supplies.Count);
            chosenSupplies.Add(supplies[tmpRnd]);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < chosenSupplies.Count; i++)
        {
            InstantiateSupplyBox(i);
        }

        InstantiateShelfs(0);

        // The first target can be set only now, because widths are read from the holders' first
        // children.
        UpdateTargetXPositions();
    }

    #endregion

    public void NextShelf()
    {
        // Stopping by name ends a scroll that is already running, and the new one starts from
        // wherever the holders are now.
        StopCoroutine("CMoveShelfs");
        StartCoroutine("CMoveShelfs");

        currentShelf++;

        DisableItemsFarFromCamera();

        if (currentShelf < numberOfSupplies)
        {
            InstantiateShelfs(currentShelf);
        }
        else
        {
            //All Shelfs Done
            AllShelfsDone();
        }
    }

    private void AllShelfsDone()
    {
        Debug.Log("All shelfs are done");
        // The flag is set before the scroll restarts, so the coroutine shows the completion pop-up
        // when it finishes.
        allShelfsDone = true;

        InstantiateLastElement();

        StopCoroutine("CMoveShelfs");
        StartCoroutine("CMoveShelfs");
    }

    private void InstantiateSupplyBox(int itemIndex)
    {
        clone = Instantiate(supplyBoxPrefab, supplyBoxesHolder);
        clone.name = "SupplyBox";
        // Random.Range with ints excludes the upper bound, so each box gets an X offset from -30
        // to 29.
        clone.transform.localPosition = new Vector2(Random.Range(-30, 30), 0f);
        clone.transform.localScale = Vector3.one;

        clone.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = chosenSupplies[itemIndex];
        // Each new box moves to the front of the sibling list, so box 0 ends up last and is drawn
        // on top of the pile.
        clone.transform.SetAsFirstSibling();

        //activate first
        if(itemIndex != 0)
        {
            // Only box 0 starts draggable; CMoveShelfs turns on each following box's dragging and
            // collider when a scroll ends.
            clone.GetComponent<ItemDrag>().isDraggable = false;
            clone.GetComponent<Collider2D>().enabled = false;
        }
        clone.GetComponent<ItemDrag>().Initialize();
        clone.GetComponent<ItemDrag>().itemDone.AddListener(NextShelf);

        chosenSuppliesObjects.Add(clone);
        clone = null;
    }

    private void InstantiateShelfs(int itemIndex)
    {
        clone = Instantiate(shelfSetPrefab, shelfsHolder);

        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = new Vector3(clone.transform.localPosition.x, clone.transform.localPosition.y, 0f);

        //Decide which shelf is the right one - the one where you need to put your supply
        tmpRndShelf = Random.Range(0, 3);

        //set up images for this shelf (we use black&white colliders and coloured (disabled) images):
        //first set this image
        clone.transform.GetChild(0).GetChild(tmpRndShelf).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = chosenSupplies[itemIndex]; //set image
        // tmpRndShelf is 0, 1 or 2, so a set needs at least three shelves. Each shelf's slots sit
        // under its second child, and each slot's own second child shows the supply.
        foreach (Transform child in clone.transform.GetChild(0).GetChild(tmpRndShelf).GetChild(1)) //set sprites to black&white colliders as well
        {
            child.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = chosenSupplies[itemIndex];
        }

        //set up rest of colliders images' sprites
        for (int a = 0; a < clone.transform.GetChild(0).childCount; a++)
        {
            if (a != tmpRndShelf)
            {
                // Rerolls until the sprite differs from the correct one; the other shelves may
                // still share a sprite with each other.
                do
                {
                    tmpRnd = Random.Range(0, supplies.Count);
                }
                while (chosenSupplies[itemIndex] == supplies[tmpRnd]);

                clone.transform.GetChild(0).GetChild(a).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = supplies[tmpRnd];
                foreach (Transform child in clone.transform.GetChild(0).GetChild(a).GetChild(1))
                {
                    child.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = supplies[tmpRnd];
                }
            }
        }

        //set enabled/disabled colliders/cols
        for (int a = 0; a < clone.transform.GetChild(0).childCount; a++)
        { 
            if (a != tmpRndShelf)
            {
                foreach (Transform child in clone.transform.GetChild(0).GetChild(a).GetChild(1))
                {
                    child.GetComponent<Collider2D>().enabled = false;
                }
            }
            
            foreach (Transform child in clone.transform.GetChild(0).GetChild(a).GetChild(1))
            {
                // About half of the slots become empty spots with hidden images, and on the
                // correct shelf these keep their colliders and become this box's drop targets. The
                // other slots keep their images and lose their colliders.
                if (Random.Range(0f, 100f) > 50)
                {
                    child.GetComponent<UnityEngine.UI.Image>().enabled = false;
                    child.GetChild(1).GetComponent<UnityEngine.UI.Image>().enabled = false;

                    if(a == tmpRndShelf)
                    {
                        chosenSuppliesObjects[itemIndex].GetComponent<ItemDrag>().targets.Add(child.GetComponent<Collider2D>());
                    }
                }
                else
                {
                    child.GetComponent<Collider2D>().enabled = false;                    
                }
            }

            if (a == tmpRndShelf)
            {
                // If no slot on the correct shelf came out empty, the second slot is forced empty
                // and registered as the target, so the box has somewhere to go.
                if (chosenSuppliesObjects[itemIndex].GetComponent<ItemDrag>().targets.Count == 0)
                {
                    clone.transform.GetChild(0).GetChild(a).GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Image>().enabled = false;
                    clone.transform.GetChild(0).GetChild(a).GetChild(1).GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Image>().enabled = false;

                    clone.transform.GetChild(0).GetChild(a).GetChild(1).GetChild(1).GetComponent<Collider2D>().enabled = true;
                    chosenSuppliesObjects[itemIndex].GetComponent<ItemDrag>().targets.Add(clone.transform.GetChild(0).GetChild(a).GetChild(1).GetChild(1).GetComponent<Collider2D>());
                }
            }
        }

        //instantiate 2 props randomly per shelf
        for (int i = 0;i < 2;i++)
        {
            // The same prop index can be drawn twice, so one or two props may show.
            clone.transform.GetChild(1).GetChild(Random.Range(0, clone.transform.GetChild(1).childCount)).gameObject.SetActive(true);
        }

        clone = null;

        //background elements
        clone = Instantiate(bgElementsPrefabs[Random.Range(0, bgElementsPrefabs.Length)], bgElementsHolder);

        // childCount includes the new element, so the third, sixth and every further third child
        // is mirrored on X.
        if (bgElementsHolder.childCount % 3 == 0)
        {
            clone.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            clone.transform.localScale = Vector3.one;
        }

        clone = null;
    }

    private void InstantiateLastElement()
    {
        clone = Instantiate(lastBgElementPrefab, bgElementsHolder);
        clone.transform.localScale = Vector3.one;

        clone = null;
    }

    private void UpdateTargetXPositions()
    {
        float shelfSpacing = shelfsHolder.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().spacing;
        // Widths come from each holder's first child, so every shelf set and background element is
        // treated as that width; an empty holder adds nothing.
        float shelfWidth = shelfsHolder.childCount == 0 ? 0 : shelfsHolder.GetChild(0).GetComponent<RectTransform>().rect.width;

        // Example: a 400-wide shelf with 20 spacing moves the target from 0 to -420, then to -840
        // on the next call.
        shelfsTargetX -= shelfWidth + shelfSpacing;


        float bgWidth = bgElementsHolder.childCount == 0 ? 0 : bgElementsHolder.GetChild(0).GetComponent<RectTransform>().rect.width;

        bgTargetX -= bgWidth;
    }

    /// <summary>
    /// Slides both holders left to their targets after a half-second pause, with the wheels
    /// animating while they move.
    /// </summary>
    private IEnumerator CMoveShelfs()
    {
        Vector2 shelfsAnchoredPos = shelfsHolder.GetComponent<RectTransform>().anchoredPosition;
        Vector2 bgAnchoredPos = bgElementsHolder.GetComponent<RectTransform>().anchoredPosition;

        Vector2 targetShelf = new Vector2(shelfsTargetX, shelfsAnchoredPos.y);
        Vector2 targetBg = new Vector2(bgTargetX, bgAnchoredPos.y);
        
        yield return new WaitForSeconds(0.5f);

        wheelsAnimator.Play("InitializeWheels");

        // shelfsTargetX changes only after this loop, so the loop ends once the shelves reach the
        // target set before the scroll began.
        while (shelfsAnchoredPos.x > shelfsTargetX)
        {
            shelfsAnchoredPos = Vector2.MoveTowards(shelfsAnchoredPos, targetShelf, shelfSpeed * Time.deltaTime);
            // The background step is scaled by bgTargetX / shelfsTargetX, so with constant widths
            // both layers arrive together. Example: a shelf target of -420 and a background target
            // of -600 at speed 320 give the background 320 × 600 / 420 ≈ 457 units per second.
            bgAnchoredPos = Vector2.MoveTowards(bgAnchoredPos, targetBg, shelfSpeed * bgTargetX * Time.deltaTime / shelfsTargetX);

            shelfsHolder.GetComponent<RectTransform>().anchoredPosition = shelfsAnchoredPos;
            bgElementsHolder.GetComponent<RectTransform>().anchoredPosition = bgAnchoredPos;

            yield return waitForEndOfFrame;
        }

        // After the last box, currentShelf equals numberOfSupplies and no box is left to enable.
        if (currentShelf != numberOfSupplies)
        {
            chosenSuppliesObjects[currentShelf].GetComponent<ItemDrag>().isDraggable = true;
            chosenSuppliesObjects[currentShelf].GetComponent<Collider2D>().enabled = true;
        }

        UpdateTargetXPositions();

        if (allShelfsDone)
        {
            GameObject.Find("Canvas").GetComponent<MenuManager>().ShowLevelCompletedPopUp(rewardCoins);

            sucsessParticles.SetActive(true);
            SoundManager.Instance.Play_BigParticle();

        }

        wheelsAnimator.Play("StopWheels");
    }

    /// <summary>
    /// Hides the first two children of the shelf set, and the first child of the background
    /// element, two positions behind currentShelf. Example: at currentShelf 3, set 1 and background
    /// element 1 are hidden. Background indices follow shelf indices because each shelf set adds
    /// one background element.
    /// </summary>
    private void DisableItemsFarFromCamera()
    {
        if (currentShelf > 1)
        {
            shelfsHolder.GetChild(currentShelf - 2).GetChild(0).gameObject.SetActive(false);
            shelfsHolder.GetChild(currentShelf - 2).GetChild(1).gameObject.SetActive(false);

            bgElementsHolder.GetChild(currentShelf - 2).GetChild(0).gameObject.SetActive(false);
        }
    }
}
