/*
 * Trash target that discards a dropped item. It stops dragging, keeps the item from returning to
 * its start position, and fades the item and its first child out. If the item sat in a basket
 * slot, it clears that slot's entry in the basket and recomputes the basket's full flag. It then
 * raises event_TargetDone and plays the completion sound when a SoundManager exists.
 */
using UnityEngine;
using UnityEngine.Events;

public class TargetCondition_Trash : TargetConditionBase {

	public UnityEvent event_targetCondition;

	/// <summary>
	/// Slot holder of the most recently trashed item, kept between calls.
	/// </summary>
	Transform tmpItemPositionTransformHolder;

	void Start () {
		effectTriggerEnum = EEffectTriggerEnum.OnTriggerEnter;
	}

	/// <summary>
	/// Ne le en item fading-out
	/// </summary>
	/// <param name="item">Item.</param>
	public override void TargetCondition(Transform item) {

		item.GetComponent<ItemDrag> ().isDraggable = false; 
		item.GetComponent<ItemDrag> ().backToStartPosition = false;
		item.GetComponent<BasicEffects_Other> ().Effect_FadeOut (0.2f);
		// Expects the item's first child to carry BasicEffects_Other as well.
		item.GetChild (0).GetComponent<BasicEffects_Other> ().Effect_FadeOut (0.2f);

		if (item.GetComponent<BasicEffects_Other> ().positionTransformHolder != null) {
		
			tmpItemPositionTransformHolder = item.GetComponent<BasicEffects_Other> ().positionTransformHolder;

			// The slot's grandparent holds the BasketClass. The slot is set to false in
			// availableTargets, and BasketFull() then recalculates basketIsFull.
			tmpItemPositionTransformHolder.parent.parent.GetComponent<BasketClass>().availableTargets[tmpItemPositionTransformHolder] = false;
			tmpItemPositionTransformHolder.parent.parent.GetComponent<BasketClass>().basketIsFull = tmpItemPositionTransformHolder.parent.parent.GetComponent<BasketClass>().BasketFull();

			Debug.Log("Item in trash, basket full: " + tmpItemPositionTransformHolder.parent.parent.GetComponent<BasketClass> ().basketIsFull);

		}

		event_TargetDone.Invoke ();

		if (SoundManager.Instance != null) {
			SoundManager.Instance.Play_Complete();
		}

	}
	public override void TargetEffects_Start() {
		Debug.Log ("TargetEffects_Start");
		event_TargetTriggerEnter.Invoke ();
	}
	public override void TargetEffects_Stop() {
		Debug.Log ("TargetEffects_Stop");
		event_TargetTriggerExit.Invoke ();
		// Expects a child named BasketFull under this trash object as well.
		transform.Find ("BasketFull").gameObject.SetActive (false);
	}
	public override void TargetReset() {

		GetComponent<Collider2D> ().enabled = true;

	}

}
