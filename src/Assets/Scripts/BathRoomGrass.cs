/*
 * Shakes a grass clump on tap. It plays the shake animation, a pooled pollen effect and a sound,
 * and turns its collider off. After the shake clip's length it crossfades back to idle and turns
 * the collider on again, so repeat taps are ignored until then.
 */
using UnityEngine;

public class BathRoomGrass : MonoBehaviour {
	public Animation grassAnimation;
	private BathRoomInputDetector inputDetector;
	[SerializeField] private string idleAnimName;
	[SerializeField] private string shakeAnimName;

	private void Awake(){
		inputDetector = gameObject.GetComponent<BathRoomInputDetector>();
		if (inputDetector == null) {
			inputDetector = gameObject.AddComponent<BathRoomInputDetector>();
		}
		inputDetector.OnTouchEvent += OnTouched;
	}

	private void OnTouched(UnityInputDetectorTouch touch){
		if (!grassAnimation.IsPlaying (shakeAnimName)) {
			grassAnimation.CrossFade (shakeAnimName);
			BathRoomMain.Instance ().effectsManager.PlayPoolingEffect (BathRoomEffectsType.PollenFloatingEffect, transform.position);
			BathRoomMain.Instance ().soundManager.PlayOneShot ("tapgrass", 1f);
			// The delay equals the shake clip's length, so idle resumes just as the shake ends.
			Invoke ("TurnBackToIdle", grassAnimation [shakeAnimName].clip.length);
			// 在完成动画之前，禁用碰撞
			this.collider.enabled = false;
		}
	}

	private void TurnBackToIdle(){
		grassAnimation.CrossFade (idleAnimName);
		// 重新启用碰撞
		this.collider.enabled = true;
	}
}
