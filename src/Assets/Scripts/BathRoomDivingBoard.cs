/*
 * Bends a diving board by scrubbing its animation from a downward drag, then lets it spring back
 * and reports whether the pull was strong enough to jump. A touch on the board starts a drag only
 * while isTotoOn is set and the board is at rest. Each frame the drag distance becomes a 0..1
 * percentage that poses "anim1". A release anywhere starts a timed return that shrinks the
 * percentage to zero. At the end, onDivingBoardWentBackEvent receives the pull depth and a jump
 * flag. accTimeGoingBack is the shared state: below zero means returning, zero or above means
 * idle.
 */
using UnityEngine;

public class BathRoomDivingBoard : MonoBehaviour {
	public BathRoomInputDetector InputDetector{
		get{
			return inputDetector;
		}
	}
	public Animation divingBoardAnimation;
	public Transform attachPoint;
	/// <summary>
	/// Seconds a full pull (percentage 1) takes to return; a pull of 0.6 returns in 0.06 s.
	/// </summary>
	private float goBackTime = 0.1f;
	/// <summary>
	/// Drag distance, in screen units, that counts as a full pull.
	/// </summary>
	private float maxLengthOnY = 200;

	private BathRoomInputDetector inputDetector;
	private float percentage;
	private float finalPercentage;
	/// <summary>
	/// Negative countdown while the board returns; it counts up to zero, and OnTouch accepts a new
	/// drag only once it is at or above zero.
	/// </summary>
	private float accTimeGoingBack;
	private Vector2 touchStartPosition;
	private bool touched;
	public delegate void DivingBoardEventHandler (bool toJump, float percentage);
	public event DivingBoardEventHandler onDivingBoardWentBackEvent;
	public event UnityInputDetectorBehaviour.TouchHandler onTouchedEvent;
	private bool isTotoOn;
	/// <summary>
	/// Simulates a release at a random depth without a drag; as 0.4..0.8 is above the 0.2
	/// threshold, FallBack ends with toJump true.
	/// </summary>
	public void PlayBoardBackAnimation(){
		percentage = Random.Range (0.4f, 0.8f);
		finalPercentage = percentage;
		accTimeGoingBack = -percentage * goBackTime;
	}


	public void SetTotoOn(bool isOn){
		isTotoOn = isOn;
		if (isOn) {
			PlaySwingAnimation();
		}
	}
	/// <summary>
	/// The swing starts two seconds later; OnTouch's CancelInvoke drops it if a drag begins first.
	/// </summary>
	public void PlaySwingAnimation(){
		Invoke("DelayPlaySwingAnimation", 2.0f);
	}
	private void Awake(){
		inputDetector = gameObject.GetComponent<BathRoomInputDetector>();
		if (inputDetector == null) {
			inputDetector = gameObject.AddComponent<BathRoomInputDetector>();
		}
		inputDetector.OnTouchEvent += OnTouch;
		// Registering with BathRoomMain lets a release off the board still end the drag; OnDestroy
		// removes the handler.
		BathRoomMain.Instance ().AddEventHandlerWhileReleaseTouchAnywhere (OnTouchReleaseAnyWhere);
	}

	// 点击池塘跳板的事件响应
	private void OnTouch(UnityInputDetectorTouch touch){
		if (onTouchedEvent != null) {
			onTouchedEvent(touch);
		}
		// The rest check keeps a drag from starting while the board is still returning.
		if (isTotoOn && accTimeGoingBack >=0.0f) {
			touched = true;
			touchStartPosition = touch.position;
			BathRoomMain.Instance().soundManager.PlayOneShot("dragdivingboard",1.0f);

			CancelInvoke();
		}
	}
	
	private void OnTouchReleaseAnyWhere(UnityInputDetectorTouch touch){  // 松开手指事件响应
        if (touched) {
            touched = false;
            // The return time scales with the last pull depth, and the depth is kept in
            // finalPercentage for the jump decision.
            accTimeGoingBack = -percentage * goBackTime;
            // A release with no downward drag gives 0 here; nudging it below zero lets FallBack
            // still run once and fire the event with toJump false.
            if (accTimeGoingBack >= 0.0f) {
                accTimeGoingBack = -0.0001f;
            }
            finalPercentage = percentage;
        }
	}
	
	private void HandleMove(Vector2 curPos){   // 拖动处理，通过数值控制跳板下去那点
		// Screen y grows upward, so a downward drag is positive and an upward one clamps to 0;
		// start 500, current 380 gives 120, so 0.6.
		float y = touchStartPosition.y - curPos.y;
		y = Mathf.Clamp (y, 0, maxLengthOnY);
		if (maxLengthOnY <= 0.0f) {
			maxLengthOnY = float.PositiveInfinity;
		}
		percentage = y / maxLengthOnY;
		PlayAnimation ();
	}


	private void DelayPlaySwingAnimation(){
		Debug.Log ("Play diving board swing animation!");
		if (isTotoOn) {
			divingBoardAnimation.Play ("slight_shaking");
		}
	}
	private void PlayAnimation(){
		if (!divingBoardAnimation.IsPlaying ("anim1")) {
			divingBoardAnimation.Play ("anim1");
		}
		divingBoardAnimation ["anim1"].enabled = true;
		divingBoardAnimation ["anim1"].weight = 1.0f;
		// Only the first half of the clip is used for bending: percentage 0.6 poses the clip at
		// 0.3.
		divingBoardAnimation ["anim1"].normalizedTime = percentage * 0.5f;
		// The pose is sampled and the state disabled again, so the clip never advances on its own
		// and only the percentage moves it.
		divingBoardAnimation.Sample();
		divingBoardAnimation ["anim1"].enabled = false;
	}
	private void FallBack(){  // 跳板回落
		if (accTimeGoingBack < 0.0f) {
			accTimeGoingBack += Time.deltaTime;
			// The countdown crossed zero this frame, so it is clamped to rest and the final depth
			// decides the jump.
			if (accTimeGoingBack >= 0.0f) {
				accTimeGoingBack = 0.0f;
				bool toJump = false;
				if(finalPercentage > 0.2f){
					divingBoardAnimation.CrossFade ("anim2");
					toJump = true;
				}
				if(onDivingBoardWentBackEvent != null){
					onDivingBoardWentBackEvent(toJump, finalPercentage);
				}
			}else{
				// Percentage falls linearly with the remaining time: -0.03 left of a 0.1 s scale
				// gives 0.3.
				percentage = -accTimeGoingBack / goBackTime;
				PlayAnimation();
			}
		}
	}
	
	private void TouchMoveAnywhere(){
		if (touched) {
			var pos = Vector3.zero;
			if(Application.isEditor){
				pos = Input.mousePosition;
			}else{
				// With no active touch, pos stays at the origin and is still passed on.
				if(Input.touchCount > 0){
					pos = Input.GetTouch(0).position;
				}
			}
			HandleMove (pos);
		}
	}


	// Update is called once per frame
	void Update () {
		// The return runs before drag handling within each frame.
		FallBack ();
		TouchMoveAnywhere ();
	}
	void OnDestroy(){
		BathRoomMain.Instance().RemoveEventHandlerWhileReleaseTouchAnywhere(OnTouchReleaseAnyWhere);
	}
}
