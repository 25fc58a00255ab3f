/*
 * Moves an item to follow the pointer while dragging, finds the first listed target collider under
 * it, and starts or stops that target's effects as the item enters or leaves. Each target's
 * trigger mode chooses when its condition runs: once on entering, on each drag event, or each
 * frame while dragging. CheckTarget listens to the target's done event around one condition call;
 * a counted target that reports done makes the item done once, until ItemReset. Initialize must be
 * called first, so the return position is known.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// An item the player drags onto its targets. Each target's TargetConditionBase says when its
/// condition runs; a counted target that is done makes the item done.
/// </summary>
public class ItemDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public List<Collider2D> targets = new List<Collider2D>();
    public bool isDraggable = true;
    public bool backToStartPosition = true;
    public UnityEvent itemDone = new UnityEvent();

    private Vector3 startPosition;
    private TargetConditionBase currentTarget;
    private bool done;

    public void Initialize()
    {
        // Without this call an item dropped with backToStartPosition goes back to the zero
        // position.
        startPosition = transform.position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Begin acts as one drag step, so the item jumps to the pointer and enters a target at
        // once.
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDraggable)
        {
            return;
        }

        // The pointer's x and y go straight into the position; z keeps its value.
        transform.position = new Vector3(eventData.position.x, eventData.position.y, transform.position.z);

        TargetConditionBase target = TargetUnderItem();
        // Enter effects start and stop only when the target under the item changes; OnRub targets
        // are checked on every drag event.
        if (target != currentTarget)
        {
            if (currentTarget != null)
            {
                currentTarget.TargetEffects_Stop();
            }
            currentTarget = target;
            if (target != null)
            {
                target.TargetEffects_Start();
                if (target.effectTriggerEnum == EEffectTriggerEnum.OnTriggerEnter)
                {
                    CheckTarget(target);
                }
            }
        }
        if (target != null && target.effectTriggerEnum == EEffectTriggerEnum.OnRub)
        {
            CheckTarget(target);
        }
    }

    void Update()
    {
        // OnTriggerStay targets are checked once per frame while the item stays on them.
        if (isDraggable && currentTarget != null && currentTarget.effectTriggerEnum == EEffectTriggerEnum.OnTriggerStay)
        {
            CheckTarget(currentTarget);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (currentTarget != null)
        {
            currentTarget.TargetEffects_Stop();
            currentTarget = null;
        }

        // An item that is no longer draggable, such as a done one, stays where it was dropped.
        if (isDraggable && backToStartPosition)
        {
            transform.position = startPosition;
        }
    }

    public void ItemDone()
    {
        // Repeated calls raise itemDone only once until ItemReset.
        if (done)
        {
            return;
        }

        done = true;
        isDraggable = false;
        itemDone.Invoke();
    }

    public void ItemReset()
    {
        done = false;
        isDraggable = true;
    }

    TargetConditionBase TargetUnderItem()
    {
        foreach (Collider2D target in targets)
        {
            // Disabled or inactive colliders are skipped; the first match in list order wins.
            if (target != null && target.enabled && target.gameObject.activeInHierarchy && target.OverlapPoint(transform.position))
            {
                return target.GetComponent<TargetConditionBase>();
            }
        }
        return null;
    }

    void CheckTarget(TargetConditionBase target)
    {
        bool targetDone = false;
        // The listener is attached only for this one call, so a done event from anything else is
        // not counted.
        UnityAction markDone = () => targetDone = true;

        target.event_TargetDone.AddListener(markDone);
        target.TargetCondition(transform);
        target.event_TargetDone.RemoveListener(markDone);

        // A target that is done but not counted leaves the item going.
        if (targetDone && target.countTarget)
        {
            ItemDone();
        }
    }
}
