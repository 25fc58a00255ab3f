/*
 * Abstract drop target: subclasses decide what happens when an item reaches the target and raise
 * the shared UnityEvents for done, trigger enter and trigger exit.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class TargetConditionBase : MonoBehaviour {

	public EEffectTriggerEnum effectTriggerEnum; //Set on Start

	public UnityEvent event_TargetDone; //KONEC

	public UnityEvent event_TargetTriggerEnter; //POCETEK
	public UnityEvent event_TargetTriggerExit; //KONEC

	public bool countTarget = true;

	public abstract void TargetCondition(Transform item);
	public abstract void TargetReset();
	public abstract void TargetEffects_Start();
	public abstract void TargetEffects_Stop();

}
