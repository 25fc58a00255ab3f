/*
 * Drives single draggable items through simulated drag gestures and checks what happens with
 * baskets, timed targets, the done and reset cycle, and fade effects. Each test builds its objects
 * with GameTest's Basket and Item helpers or with TimedTarget, and wraps the item in Counted so
 * that every itemDone invocation bumps the shared done counter. It then drives begin, move, run
 * and end steps through EngineHost. Finally it asserts on the item's position, parent and flags
 * and on the counter. The counter starts at zero in every test because xUnit builds a new class
 * instance per test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// ItemDrag and the targets it is dropped on: the rules that every drag-and-drop level rests on.
/// </summary>
public class DragTests : GameTest
{
    /// <summary>
    /// Number of itemDone invocations seen by the listener that Counted attaches; tests compare it
    /// with 0, 1 or 2 to tell whether a drop finished the item and how many times.
    /// </summary>
    int done;

    /// <summary>
    /// The listener is attached before Initialize, so a finish raised during setup or at any later
    /// step is counted. A frame runs between the two calls, and the same item is returned so it can
    /// be built inline.
    /// </summary>
    ItemDrag Counted(ItemDrag item)
    {
        item.itemDone.AddListener(() => done++);
        EngineHost.Frame();
        item.Initialize();
        return item;
    }

    /// <summary>
    /// Builds a bare target with a 2D box collider, setting only its trigger kind and period. For
    /// example, an OnTriggerStay target with period 0.5 is checked at 0.4 and 0.6 seconds of
    /// hovering in the stay test.
    /// </summary>
    static TargetCondition_FinishAfterPeriodOfTime TimedTarget(Vector3 position, EEffectTriggerEnum trigger, float periodOfTime)
    {
        var target = Node(null, "Target", typeof(BoxCollider2D)).AddComponent<TargetCondition_FinishAfterPeriodOfTime>();
        target.transform.position = position;
        target.effectTriggerEnum = trigger;
        target.periodOfTime = periodOfTime;
        return target;
    }

    [Fact]
    public void An_item_dropped_on_its_basket_is_done_and_settles_in_a_free_slot()
    {
        BasketClass basket = Basket(null, "Basket", new Vector3(5, 0, 0));
        ItemDrag item = Counted(Item(null, "Item", Vector3.zero, basket));

        // The drop point is the basket's centre, inside its 2 by 2 collider. The one second of run
        // time lets the item settle before its slot is read.
        Drag(item.gameObject, new Vector3(5, 0, 0));
        EngineHost.Run(1);

        // The slot is read from the item's own BasicEffects_Other holder. The item must end up
        // parented to it, at its exact position, with the slot marked taken in the basket's map.
        Transform slot = item.GetComponent<BasicEffects_Other>().positionTransformHolder;
        Assert.Equal(1, done);
        Assert.False(item.isDraggable);
        Assert.Same(slot, item.transform.parent);
        Assert.Equal(slot.position, item.transform.position);
        Assert.True(basket.availableTargets[slot]);
    }

    [Fact]
    public void A_full_basket_shows_its_sign_takes_nothing_and_the_item_goes_back()
    {
        BasketClass basket = Basket(null, "Basket", new Vector3(5, 0, 0));
        ItemDrag item = Counted(Item(null, "Item", new Vector3(1, 1, 0), basket));
        // The keys are copied into a list first because writing to a Dictionary while enumerating
        // its Keys collection throws. Every slot is then marked taken before basketIsFull is
        // recomputed.
        foreach (Transform slot in new System.Collections.Generic.List<Transform>(basket.availableTargets.Keys))
        {
            basket.availableTargets[slot] = true;
        }
        basket.basketIsFull = basket.BasketFull();

        // The gesture is split up so the full sign can be checked while the item hovers over the
        // basket, before the drop. After the drop the sign must be hidden again, nothing counted
        // and the item back at (1, 1, 0).
        EngineHost.BeginDrag(item.gameObject, new Vector2(1, 1));
        EngineHost.DragTo(item.gameObject, new Vector2(5, 0));
        Assert.True(basket.transform.Find("BasketFull").gameObject.activeSelf);
        EngineHost.EndDrag(item.gameObject, new Vector2(5, 0));

        Assert.Equal(0, done);
        Assert.False(basket.transform.Find("BasketFull").gameObject.activeSelf);
        Assert.Equal(new Vector3(1, 1, 0), item.transform.position);
    }

    [Fact]
    public void A_stay_target_finishes_the_item_only_after_its_period()
    {
        // 0.4 seconds over the target is short of the 0.5 period, so done must still be 0. The
        // next 0.2 seconds brings the total to 0.6, and the drop then finishes the item where it
        // was released.
        TargetCondition_FinishAfterPeriodOfTime target = TimedTarget(new Vector3(3, 0, 0), EEffectTriggerEnum.OnTriggerStay, 0.5f);
        ItemDrag item = Counted(Item(null, "Item", Vector3.zero, target));

        EngineHost.BeginDrag(item.gameObject, Vector2.zero);
        EngineHost.DragTo(item.gameObject, new Vector2(3, 0));
        EngineHost.Run(0.4f);
        Assert.Equal(0, done);
        EngineHost.Run(0.2f);
        EngineHost.EndDrag(item.gameObject, new Vector2(3, 0));

        Assert.Equal(1, done);
        Assert.Equal(new Vector3(3, 0, 0), item.transform.position);
    }

    [Fact]
    public void An_enter_target_runs_once_on_coming_over_it_and_a_rub_target_on_every_move()
    {
        // Both targets use a 0.05 second period, but no run time passes between the moves below.
        // Five moves over the enter target at x = 3 must leave done at 0. Five moves over the rub
        // target at x = -3 must then bring done to exactly 1.
        TargetCondition_FinishAfterPeriodOfTime enter = TimedTarget(new Vector3(3, 0, 0), EEffectTriggerEnum.OnTriggerEnter, 0.05f);
        TargetCondition_FinishAfterPeriodOfTime rub = TimedTarget(new Vector3(-3, 0, 0), EEffectTriggerEnum.OnRub, 0.05f);
        ItemDrag item = Counted(Item(null, "Item", Vector3.zero, enter, rub));

        EngineHost.BeginDrag(item.gameObject, Vector2.zero);
        for (int i = 0; i < 5; i++)
        {
            EngineHost.DragTo(item.gameObject, new Vector2(3, i * 0.1f));
        }
        Assert.Equal(0, done);
        for (int i = 0; i < 5; i++)
        {
            EngineHost.DragTo(item.gameObject, new Vector2(-3, i * 0.1f));
        }
        EngineHost.EndDrag(item.gameObject, new Vector2(-3, 0.4f));

        Assert.Equal(1, done);
    }

    [Fact]
    public void An_off_target_drop_goes_back_and_an_item_that_is_not_draggable_stays_put()
    {
        TargetCondition_FinishAfterPeriodOfTime target = TimedTarget(new Vector3(3, 0, 0), EEffectTriggerEnum.OnTriggerEnter, 0);
        ItemDrag item = Counted(Item(null, "Item", Vector3.zero, target));

        // (8, 8) is far from the only target, so the drop misses and the item is expected back at
        // the origin.
        Drag(item.gameObject, new Vector3(8, 8, 0));
        Assert.Equal(Vector3.zero, item.transform.position);

        // Switching drag off must also disable the collider. The collider is turned back on by
        // hand so the next drag reaches the item; the item must still stay put and count nothing,
        // even when dropped right on the zero-period target.
        item.GetComponent<BasicEffects_Other>().Effect_EnableDragableItem(false);
        Assert.False(item.GetComponent<Collider2D>().enabled);
        item.GetComponent<Collider2D>().enabled = true;
        Drag(item.gameObject, new Vector3(3, 0, 0));

        Assert.Equal(Vector3.zero, item.transform.position);
        Assert.Equal(0, done);
    }

    [Fact]
    public void A_done_item_is_done_once_until_it_is_reset()
    {
        // There are no targets, so ItemDone is called directly. The second call must not count,
        // leaving done at 1. ItemReset makes the item draggable again, and the next ItemDone
        // counts once more, giving 2.
        ItemDrag item = Counted(Item(null, "Item", Vector3.zero));

        item.ItemDone();
        item.ItemDone();
        Assert.Equal(1, done);
        item.ItemReset();
        Assert.True(item.isDraggable);
        item.ItemDone();

        Assert.Equal(2, done);
    }

    [Fact]
    public void Effects_fade_an_item_out_and_softly_in()
    {
        ItemDrag item = Counted(Item(null, "Item", Vector3.zero));
        GameObject rotten = item.transform.Find("Rotten").gameObject;

        // Both effects last 0.2 seconds. At 0.1 seconds the item's alpha must be between 0.3 and
        // 0.7. After 0.3 seconds in total the item must be fully transparent, and the hidden
        // Rotten child active and fully opaque.
        item.GetComponent<BasicEffects_Other>().Effect_FadeOut(0.2f);
        rotten.GetComponent<BasicEffects_Other>().Effect_SoftAppear(0.2f);
        EngineHost.Run(0.1f);
        Assert.InRange(item.GetComponent<Image>().color.a, 0.3f, 0.7f);
        EngineHost.Run(0.2f);

        Assert.Equal(0f, item.GetComponent<Image>().color.a);
        Assert.True(rotten.activeSelf);
        Assert.Equal(1f, rotten.GetComponent<Image>().color.a);
    }
}
