/*
 * Raises OnBasketTrigger, passing itself, whenever any collider enters this trigger; enabling or
 * disabling its own collider is what turns that reporting on and off.
 */
using UnityEngine;

public class PlayRoomBasketTrigger : MonoBehaviour {
	
	public delegate void BasketTriggerEvent(PlayRoomBasketTrigger trigger);
	public event BasketTriggerEvent OnBasketTrigger;
	
	public void EnableTrigger () {
		this.collider.enabled = true;
	}
	
	public void DisableTrigger () {
		this.collider.enabled = false;
	}
	
	void OnTriggerEnter (Collider collider) {
		if (this.OnBasketTrigger != null) {
			this.OnBasketTrigger(this);
		}
	}
	
}
