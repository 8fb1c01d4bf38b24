/*
 * Restarts the mushroom animation and schedules its sound four times within 1.7 s.
 */
using UnityEngine;

public class BathRoomMushroom : MonoBehaviour {
	public Animation targetAnimation;
	public Transform startPoint;
	public Transform endPoint;

	public void PlayAnimation() {
		targetAnimation.Stop("mushroom");
		targetAnimation.Play("mushroom");

		// Sounds still pending from an earlier call are cancelled, so quick replays do not stack.
		CancelInvoke();
		Invoke("PlaySound", 0.3f);
		Invoke("PlaySound", 1f);
		Invoke("PlaySound", 1.3f);
		Invoke("PlaySound", 1.7f);
	}

	private void PlaySound() {
		BathRoomMain.Instance().soundManager.PlayOneShot("mushroom", 1f);
	}
}
