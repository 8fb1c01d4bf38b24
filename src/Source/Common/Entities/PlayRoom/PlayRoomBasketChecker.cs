/*
 * Detects a ball passing down through a basket: a hit on the upper trigger arms the check, and a
 * later hit on the lower trigger raises OnBallPassBasket, disables both triggers and plays a
 * sound. A lower hit before any upper hit disables both triggers instead. The triggers start
 * disabled, so InitializeChecker must be called before any pass can be counted.
 */
using UnityEngine;

public class PlayRoomBasketChecker : MonoBehaviour {
	public delegate void BasketCheckerEvent();
	public event BasketCheckerEvent OnBallPassBasket;
	
	/// <summary>
	/// Set by an upper hit and cleared only by InitializeChecker, so DisableChecker alone does not
	/// rearm the check.
	/// </summary>
	bool upperTriggered = false;
	
	[SerializeField]
	PlayRoomBasketTrigger upperTrigger;
	
	[SerializeField]
	PlayRoomBasketTrigger lowerTrigger;
	
	void Start () {
		this.upperTrigger.OnBasketTrigger += OnBasketTriggerEnter;
		this.lowerTrigger.OnBasketTrigger += OnBasketTriggerEnter;
		this.DisableChecker();
	}
	
	void OnBasketTriggerEnter(PlayRoomBasketTrigger trigger) {
		// Once armed, further upper hits are ignored and only the lower trigger matters.
		if (this.upperTriggered) {
			if (trigger == this.lowerTrigger) {
				this.BallPassBasket();
			}
		} else {
			if (trigger == this.upperTrigger) {
				this.upperTriggered = true;
			} else {
				// A ball entering from below is rejected by shutting off both triggers until the
				// next InitializeChecker.
				this.DisableChecker();
			}
		}
	}
	
	public void InitializeChecker () {
		this.upperTrigger.EnableTrigger();
		this.lowerTrigger.EnableTrigger();
		this.upperTriggered = false;
	}
	
	public void DisableChecker () {
		this.upperTrigger.DisableTrigger();
		this.lowerTrigger.DisableTrigger();
	}
	
	void BallPassBasket () {
		if (this.OnBallPassBasket != null) {
			this.OnBallPassBasket();
		}
		
		this.DisableChecker();
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("ballpassbasket", 1.0f);
	}
}
