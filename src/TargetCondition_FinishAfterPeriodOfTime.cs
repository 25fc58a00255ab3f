/*
 * Adds the frame time to a running total on each condition check and raises the done event once,
 * when the total reaches periodOfTime; entering and leaving only raise their events. Time builds
 * up across separate visits, and only TargetReset clears it: with periodOfTime 2 at 60 frames a
 * second, done comes after about 120 checks.
 */
using UnityEngine;

/// <summary>
/// Done once the item has stayed on the target for periodOfTime seconds.
/// </summary>
public class TargetCondition_FinishAfterPeriodOfTime : TargetConditionBase
{
    public float periodOfTime;

    private float timeStayed;
    private bool targetDone;

    public override void TargetCondition(Transform item)
    {
        if (targetDone)
        {
            return;
        }

        timeStayed += Time.deltaTime;
        if (timeStayed >= periodOfTime)
        {
            targetDone = true;
            event_TargetDone.Invoke();
        }
    }

    public override void TargetEffects_Start()
    {
        event_TargetTriggerEnter.Invoke();
    }

    public override void TargetEffects_Stop()
    {
        event_TargetTriggerExit.Invoke();
    }

    public override void TargetReset()
    {
        timeStayed = 0f;
        targetDone = false;
        // TargetReset also needs a Collider2D on this object.
        GetComponent<Collider2D>().enabled = true;
    }
}
