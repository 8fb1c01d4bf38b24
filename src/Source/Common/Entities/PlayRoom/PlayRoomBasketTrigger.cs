using UnityEngine;

public class PlayRoomBasketTrigger : MonoBehaviour {
	
	public delegate void BaksetTriggerEvent(PlayRoomBasketTrigger trigger);
	public event BaksetTriggerEvent OnBasketTrigger;
	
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
