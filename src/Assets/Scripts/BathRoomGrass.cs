using UnityEngine;

public class BathRoomGrass : MonoBehaviour {
	public Animation grassAnimation;
	private BathRoomInputDetector inputDectector;
	[SerializeField] private string idleAnimName;
	[SerializeField] private string shakeAnimName;

	private void Awake(){
		inputDectector = gameObject.GetComponent<BathRoomInputDetector>();
		if (inputDectector == null) {
			inputDectector = gameObject.AddComponent<BathRoomInputDetector>();
		}
		inputDectector.OnTouchEvent += OnTouched;
	}

	private void OnTouched(UnityInputDetectorTouch touch){
		if (!grassAnimation.IsPlaying (shakeAnimName)) {
			grassAnimation.CrossFade (shakeAnimName);
			BathRoomMain.Instance ().effectsManager.PlayPoolingEffect (BathRoomEffectsType.PollenFloatingEffect, transform.position);
			BathRoomMain.Instance ().soundManager.PlayOneShot ("tapgrass", 1f);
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
