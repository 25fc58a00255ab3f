/*
 * Basket target that takes a dropped item only while the sibling BasketClass does not report
 * basketIsFull; otherwise it shows the BasketFull child, which TargetEffects_Stop hides again.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(BasketClass))]
public class TargetCondition_Basket : TargetConditionBase {

	public UnityEvent event_targetCondition;

	void Start () {
		// Start assigns this, so any value set in the Inspector is replaced.
		effectTriggerEnum = EEffectTriggerEnum.OnTriggerEnter;
	}

	/// <summary>
	/// Kliče BasketClass.MoveItemToPlaceInBasket in klice event_TargetDone
	/// </summary>
	/// <param name="item">Item.</param>
	public override void TargetCondition(Transform item) {

		// basketIsFull is read as stored and is not recomputed here.
		if (transform.GetComponent<BasketClass>().basketIsFull) {

			transform.Find ("BasketFull").gameObject.SetActive (true);

		} else {

			Debug.Log ("Item name " + item.name);
			transform.GetComponent<BasketClass> ().MoveItemToPlaceInBasket (item);

			event_TargetDone.Invoke ();

			if (SoundManager.Instance != null) {
				SoundManager.Instance.Play_Complete();
			}
		}
	}
	public override void TargetEffects_Start() {
		Debug.Log ("TargetEffects_Start");
		event_TargetTriggerEnter.Invoke ();
	}
	public override void TargetEffects_Stop() {
		Debug.Log ("TargetEffects_Stop");
		event_TargetTriggerExit.Invoke ();
		transform.Find ("BasketFull").gameObject.SetActive (false);
	}
	public override void TargetReset() {

		// Turns the collider back on so the basket can receive triggers again.
		GetComponent<Collider2D> ().enabled = true;

	}

}
