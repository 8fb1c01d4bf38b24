/*
 * Restarts the hoop animation and plays a sound when a PlayRoomBall enters this trigger faster
 * than 0.5 units per second; slower balls and other colliders are ignored.
 */
using UnityEngine;

public class PlayRoomBasket : MonoBehaviour {
	[SerializeField] private Animation basketAnimation;
	[SerializeField] private string animName = "bBHoop";

	void OnTriggerEnter (Collider collider) {
		PlayRoomBall ball = collider.gameObject.GetComponent<PlayRoomBall>();
		if (ball != null) {
			if (ball.rigidbody.velocity.magnitude > 0.5f) {
				if (basketAnimation.IsPlaying(animName)) {
					basketAnimation.Stop ();      
				}
				basketAnimation.Play(animName);
				RoomActivityController.GetController().GetSoundManager().Play("balloutofbasket", 1.0f);
			}
		}
	}
}
