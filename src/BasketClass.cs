/*
 * Manages one basket's randomly chosen set of item slots, each flagged free or taken in
 * availableTargets. Awake picks the slots. SetItemStartPosition drops an item into a slot at once.
 * MoveItemToPlaceInBasket first releases the item's previous slot in whichever basket owns it,
 * then glides the item over and reparents it. Both record the slot in the item's
 * BasicEffects_Other.positionTransformHolder and refresh basketIsFull, which
 * StandClassificationManager reads to avoid full baskets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BasketClass : MonoBehaviour
{
    public bool basketIsFull;
    public Transform targetsHolder;

    /// <summary>
    /// Keys are slots under targetsHolder; false means free, true means taken. Slots are chosen
    /// with ElementAt, so an index here is a position in the dictionary's enumeration order.
    /// </summary>
    public Dictionary<Transform, bool> availableTargets = new Dictionary<Transform, bool>();

    private int tmpRnd;
    private int tmpRndTrgt;
    private Transform tmpItemPositionTransformHolder;

    private WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
    private WaitForFixedUpdate waitForFixedUpdate = new WaitForFixedUpdate();

    void Awake()
    {
        if (targetsHolder == null)
        {
            targetsHolder = transform.Find("TargetsHolder");
        }

        // The int form of Random.Range(4, 6) returns 4 or 5, and it is rolled again at every
        // check. Iterations 0–3 always run; a fifth runs only if that check rolls 5. So 4 or 5
        // slots are picked, and the do-while, which only ends on an unused child, needs
        // targetsHolder to have at least that many children.
        for (int i = 0; i < Random.Range(4, 6); i++)
        {
            do
            {
                tmpRnd = Random.Range(0, targetsHolder.childCount);
            }while (availableTargets.ContainsKey(targetsHolder.GetChild(tmpRnd)));

            availableTargets.Add(targetsHolder.GetChild(tmpRnd), false);

            // Picked slots hide their TargetImage; slots left out keep it.
            targetsHolder.GetChild(tmpRnd).Find("TargetImage").gameObject.SetActive(false);
        }
    }

    public void MoveItemToPlaceInBasket(Transform t)
    {
        t.GetComponent<ItemDrag>().backToStartPosition = false;
        t.GetComponent<ItemDrag>().isDraggable = false;
        // A random slot is tried first. If it is taken, the loop below switches to the first free
        // slot in enumeration order; if none is free, the random taken slot is kept.
        tmpRndTrgt = Random.Range(0, availableTargets.Count);

        int i = 0;
        if (availableTargets[availableTargets.ElementAt(tmpRndTrgt).Key])
        {
            foreach (KeyValuePair<Transform, bool> entry in availableTargets)
            {
                if (!entry.Value)
                {
                    tmpRndTrgt = i;
                    break;
                } else
                {
                    i++;
                }
            }
        }

        // The item's earlier slot, if it has one, is freed in the basket that owns it, reached as
        // slot → TargetsHolder → basket, and that basket's full flag is recomputed.
        if (t.GetComponent<BasicEffects_Other>().positionTransformHolder != null)
        {
            tmpItemPositionTransformHolder = t.GetComponent<BasicEffects_Other>().positionTransformHolder;
            tmpItemPositionTransformHolder.parent.parent.GetComponent<BasketClass>().availableTargets[tmpItemPositionTransformHolder] = false;
            tmpItemPositionTransformHolder.parent.parent.GetComponent<BasketClass>().basketIsFull = tmpItemPositionTransformHolder.parent.parent.GetComponent<BasketClass>().BasketFull();
            Debug.Log("Space is now free, basket full: " + tmpItemPositionTransformHolder.parent.parent.GetComponent<BasketClass>().basketIsFull);
        }

        availableTargets[availableTargets.ElementAt(tmpRndTrgt).Key] = true;
        t.GetComponent<BasicEffects_Other>().positionTransformHolder = availableTargets.ElementAt(tmpRndTrgt).Key;
        basketIsFull = BasketFull();

        // The item becomes a child of the slot only when the coroutine finishes;
        // StandClassificationManager.RottenFruit finds placed items through that parenting.
        StartCoroutine(CMoveTowards(t, availableTargets.ElementAt(tmpRndTrgt).Key));
    }

    IEnumerator CMoveTowards(Transform item, Transform target)
    {
        yield return waitForEndOfFrame;
       
        // Moves 0.2 units per physics step until within 0.1, then snaps exactly. For example, a
        // 1-unit gap closes in five steps.
        while(Vector3.Distance(item.position, target.position) > 0.1f)
        {
            item.position = Vector3.MoveTowards(item.position, target.position, 0.2f);
            yield return waitForFixedUpdate;
        }
        item.position = target.position;
        item.SetParent(target);
    }

    public void SetItemStartPosition(Transform t)
    {
        // Uses the same slot choice as MoveItemToPlaceInBasket, but frees no previous slot, runs
        // no animation and does not reparent the item.
        tmpRndTrgt = Random.Range(0, availableTargets.Count);

        int i = 0;
        if (availableTargets[availableTargets.ElementAt(tmpRndTrgt).Key])
        {
            foreach (KeyValuePair<Transform, bool> entry in availableTargets)
            {
                if (!entry.Value)
                {
                    tmpRndTrgt = i;
                    break;
                }
                else
                {
                    i++;
                }
            }
        }

        availableTargets[availableTargets.ElementAt(tmpRndTrgt).Key] = true;
        basketIsFull = BasketFull();
        // The target is the slot's world position plus the world position of the item's
        // grandparent.
        t.position = availableTargets.ElementAt(tmpRndTrgt).Key.position + t.parent.parent.position;
        t.GetComponent<BasicEffects_Other>().positionTransformHolder = availableTargets.ElementAt(tmpRndTrgt).Key;
    }

    /// <summary>
    /// Returns true when every slot is taken, and also when no slot was picked.
    /// </summary>
    public bool BasketFull()
    {
        foreach (KeyValuePair<Transform, bool> entry in availableTargets)
        {
            if (!entry.Value)
            {
                return false;
            }
        }
        return true;
    }

    public void SetBasketItemsSprites(FruitAndVegStruct sprites)
    {
        transform.Find("BasketFull").GetComponent<Image>().sprite = sprites.indicatorBgSprite;
        transform.Find("Indicator").GetComponent<Image>().sprite = sprites.indicatorBgSprite;
        transform.Find("Indicator").GetChild(0).GetComponent<Image>().sprite = sprites.labelSprite;

        // Every child of targetsHolder gets the sprite, including slots Awake did not pick.
        foreach (Transform t in targetsHolder)
        {
            t.Find("TargetImage").GetComponent<Image>().sprite = sprites.mainSprite;
        }
    }
}
